/*
 * Runs a station setup form that reads a field station's configuration on a background thread,
 * shows it for editing, writes an edited configuration back to the station and records it in the
 * local database. A click on Read or Write starts a thread on the shared StationDataWorker. The
 * worker reports progress through its Updated event, which is marshalled to the UI thread. When
 * progress reaches 90, finishedRead or finishedWrite runs for the task in progress, and the task
 * state then returns to none. Sensor checkboxes carry channel numbers in their Tag, which
 * PopulateToForm matches against a station's channel list and PopulateFromForm expands back into a
 * channel array. In radio mode the station is picked from a database list and keyed by radio ID;
 * in direct mode it is keyed by station number.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;

namespace CyveVo.FieldStation
{
    public partial class StationDetails : Form
    {       
        /// <summary>
        /// Read only in TCP/IP mode, for the NetworkCode that selects which network settings and
        /// station list to load.
        /// </summary>
        private RegistryManager _reg = new RegistryManager();
        
        /// <summary>
        /// _taskInProgress holds one of these values. Each button handler returns early while the
        /// other task is running, so a read and a write never start together.
        /// </summary>
        private const int NONE_IN_PROGRESS = 0;
        private const int READ_IN_PROGRESS = 1;
        private const int WRITE_IN_PROGRESS = 2;

        /// <summary>
        /// The button's current text doubles as its state. Each click handler compares it with the
        /// CANCEL text to decide between starting a task and cancelling one, so text and
        /// _taskInProgress must be changed together.
        /// </summary>
        private const string read_btn_READ = "Read from Station";
        private const string read_btn_CANCEL = "Cancel Read";
        private const string write_btn_WRITE = "Write to Station and Start Logging";
        private const string write_btn_CANCEL = "Cancel Write";
     
        /// <summary>
        /// These indices follow the order of the "None", "Pulse", "State" items in every
        /// cmbInputNSensor list. Reordering those items breaks the mapping in the
        /// SelectedIndexChanged handlers and in PopulateToForm.
        /// </summary>
        private const int SENSOR_NONE = 0;
        private const int SENSOR_PULSE = 1;
        private const int SENSOR_STATE = 2;

        /// <summary>
        /// Each entry is a string array from the database. Index 0 is returned as the radio ID,
        /// index 1 is shown in cmbStation when it is not empty, and index 2 is parsed as an integer
        /// by SelectedStationID.
        /// </summary>
        private ArrayList _stationsList = new ArrayList();
        /// <summary>
        /// Does the station I/O on a worker thread and raises Updated with progress values. The
        /// designer's Dispose disposes it after the form's components.
        /// </summary>
        private StationDataWorker _stationManager;

        private string _baudrate = "";
        
        /// <summary>
        /// Fills both network combos. cmbNetworkID2 also gets a blank first item, so its Text can
        /// be empty.
        /// </summary>
        private string[] _networkIDs = new string[]{"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O","P","Q","R","S","T","U","V","W","X","Y","Z"};
        /// <summary>
        /// PopulateToForm selects by LoggingInterval.ToString(). A station interval missing from
        /// this list leaves nothing selected and is reported as no longer valid.
        /// </summary>
        private string[] _logInterval = new string[] { "5", "15", "60", "180" };
        /// <summary>
        /// Index 2 is the one type entered as a decimal and stored multiplied by 1000. Indices 0
        /// and 1 are whole numbers. PulseInputVol_Value, ValidatePulseInput and the KeyDown filters
        /// all branch on index 2.
        /// </summary>
        private string[] _pulseType = new string[] { "Litres", "cu m", "Rain Gauge" };

        DataBlock_FieldStation _stationDetails;
        CyveVo.Library.DatabaseControl _database;
        bool _isRadioForm;
        string _radioID;
        int _taskInProgress;
        /// <summary>
        /// The radio ID a write was started with. finishedWrite copies it onto the worker's
        /// returned block before the database lookup, so the record is matched by that ID.
        /// </summary>
        string _cacheRadioID;
        /// <summary>
        /// Set by btn_Write_Click. finishedWrite clears the form and resets the progress bar only
        /// when this is true.
        /// </summary>
        bool _formValidated;
        private QuickUtilities Utilities = new QuickUtilities();
        /// <summary>
        /// The current worker thread. Each click aborts any previous one before starting or
        /// cancelling.
        /// </summary>
        System.Threading.Thread _oThread;
        private bool _isTCP_IPMode;
        private NetworkSettings _networkSettings;
        /// <summary>
        /// Passed with the station's minor version to frmMain.useCRCcomsMode to choose the CRC
        /// setting for each read or write.
        /// </summary>
        private bool _useCRC;

        /// <summary>
        /// The flags are stored before InitForm because InitForm reads them to build the worker and
        /// choose the layout.
        /// </summary>
        public StationDetails(bool IsRadioForm, bool IsTCP_IP, bool useCRC, string baudrate)
        {
            _isRadioForm = IsRadioForm;
            _isTCP_IPMode = IsTCP_IP;
            _useCRC = useCRC;
            _baudrate = baudrate;

            InitForm();
        }

        /// <summary>
        /// Order matters here. InitializeComponent creates the controls that ClearForm resets, and
        /// the worker must exist before TCP/IP network settings are assigned to it. If NetworkCode
        /// does not parse, the message is shown but TryParse has set iNetCode to 0, and the
        /// settings lookup still runs with 0.
        /// </summary>
        private void InitForm()
        {
            InitializeComponent();
            ClearForm();

            _stationManager = new StationDataWorker(_isRadioForm, _baudrate);
            _database = new CyveVo.Library.DatabaseControl();

            if (_isTCP_IPMode)
            {
                int iNetCode;
                bool bParse = Int32.TryParse(_reg.NetworkCode, out iNetCode);

                if (!bParse)
                {
                    System.Windows.Forms.MessageBox.Show("You are in TCP/IP mode and need both the IP address and a port number to continue\r\n" +
                                                            "Please set up using the IP End Point button", "Information"
                                                            , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                _networkSettings = _database.Read_NetworkSettings(iNetCode);
                _stationManager.NetworkSetting = _networkSettings;
            }
            
            // Comes after the TCP/IP block because GetAvailableActiveStations filters by
            // _networkSettings in that mode.
            if (_isRadioForm)
            {
                GetAvailableActiveStations();
            }

            _stationManager.Updated += new Progress(_stationManager_Updated);

            cmbNetworkID.Items.AddRange(_networkIDs);
            cmbNetworkID2.Items.Add(""); // no network 2 is possible
            cmbNetworkID2.Items.AddRange(_networkIDs);
            cmbLoggingInterval.Items.AddRange(_logInterval);

            // Station numbers 1 to 99 are stored as strings. PopulateToForm selects by
            // StationNumber.ToString(), so a number outside this range, such as 513, leaves no
            // selection.
            for (int i = 1; i < 100; i++)
            {
                cmbStationNumber.Items.Add(i.ToString());
            }

            cmbPulseInput1Type.Items.AddRange(_pulseType);
            cmbPulseInput2Type.Items.AddRange(_pulseType);

            // These stay disabled until their checkbox is ticked; the CheckedChanged handlers
            // enable them.
            txtInput1Vol.Enabled = false;
            txtInput2Vol.Enabled = false;
            cmbPulseInput1Type.Enabled = false;
            cmbPulseInput2Type.Enabled = false;
            txtAnalogZero.Enabled = false;
            txtAnalogMax.Enabled = false;
            txtWellSensorDepth.Enabled = false;

            // Moving from -1 to 0 fires SelectedIndexChanged. For input 1 this unticks checkBox8,
            // which the designer creates ticked, so checkBox8_CheckedChanged clears and disables
            // the pulse 1 fields.
            cmbInput1Sensor.SelectedIndex = 0;
            cmbInput2Sensor.SelectedIndex = 0;
            cmbInput3Sensor.SelectedIndex = 0;
            cmbInput4Sensor.SelectedIndex = 0;

            // The form starts in the layout for stations before version 7. PopulateToForm switches
            // to the other layout after a read when the version is 7 or higher.
            setFormVersionPriorToRev7Helper();

            // In direct mode the station is not chosen from a list, so the picker is hidden.
            if (!_isRadioForm)
            {
                lblStation.Visible = false;
                cmbStation.Visible = false;
            }

            _taskInProgress = NONE_IN_PROGRESS;

            if (_oThread != null)
            {
                _oThread.Abort();
            }
        }

        private void _stationManager_Completed()
        {
        }

        /// <summary>
        /// Raised on the worker thread. BeginInvoke posts the update to the UI thread without
        /// waiting, and a call already on the UI thread updates the bar directly.
        /// </summary>
        private void _stationManager_Updated(object sender, int value)
        {
            if (progressBar.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate
                {
                    updateProgressBar(value);
                }));
            }
            else
            {
                updateProgressBar(value);
            }
        }

        /// <summary>
        /// Values above 100 are clamped; negative values are not. Reaching exactly 90 runs the
        /// completion handler for the current task. That handler calls back in with 95, 100 or 0,
        /// which cannot retrigger completion. The task is reset to none only after the handler
        /// returns.
        /// </summary>
        private void updateProgressBar(int value)
        {
            if (value > 100)
            {
                value = 100;
            }
            progressBar.Value = value;
            progressBar.Refresh();

            if (progressBar.Value == 90 && _taskInProgress == READ_IN_PROGRESS)
            {
                finishedRead();
                _taskInProgress = NONE_IN_PROGRESS;
            }
            else if ( progressBar.Value == 90 && _taskInProgress == WRITE_IN_PROGRESS)
            {
                finishedWrite();
                _taskInProgress = NONE_IN_PROGRESS;
            }
        }

        /// <summary>
        /// In TCP/IP mode only stations on the configured network code are listed. An empty list
        /// throws before Items.Clear, and the catch shows a warning, so the combo keeps its
        /// previous items.
        /// </summary>
        private void GetAvailableActiveStations()
        {
            try
            {
                if ( _isTCP_IPMode )
                {
                    _stationsList = _database.Read_RadioIDs(_networkSettings.NetworkCodeNumber);
                }
                else
                {
                    _stationsList = _database.Read_RadioIDs();
                }

                if (_stationsList.Count == 0)
                {
                    throw new Exception("No stations in station database – use Find New Stations");
                }

                cmbStation.Items.Clear();
                // A station with a name is listed by its name, otherwise by its radio ID.
                // SelectedRadioID reverses this by matching either field.
                foreach (string[] strArray in _stationsList)
                {
                    if (strArray[1] == "")
                    {
                        cmbStation.Items.Add(strArray[0]);
                    }
                    else
                    {
                        cmbStation.Items.Add(strArray[1]);
                    }
                }
                cmbStation.SelectedValue = cmbStation.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Getting available active stations problem\r\n" + ex.Message, "Warning"
                                                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Runs on the UI thread when write progress hits 90. On success, a positive database ID
        /// updates the existing record and any other value creates a new one. The finally block
        /// always restores the button text. The form is cleared and the station list reloaded only
        /// when validation passed and the write and save both succeeded.
        /// </summary>
        private void finishedWrite()
        {
            bool bWriteSuccess = false;

            try
            {
                updateProgressBar(95);

                if (_stationManager.WriteSuccessful)
                {
                    int iDatabaseID = -1;
                    _stationDetails = _stationManager.FieldStation;
                    // The worker's block takes the radio ID cached at click time before it is used
                    // as the database key.
                    _stationDetails.RadioID = _cacheRadioID;

                    iDatabaseID = GetStationDatabaseID(ref _stationDetails);

                    if (iDatabaseID > 0)
                    {
                        _database.UpdateFieldStation_AllDetails(_stationDetails, iDatabaseID);
                    }
                    else
                    {
                        _database.Create_ActiveFieldStation_AllDetails(_stationDetails);
                    }

                    updateProgressBar(100);
                    bWriteSuccess = true;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(_stationManager._errorMessage + "  Unable to write to station", "Problem", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Station Data Write Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bWriteSuccess = false;
            }
            finally
            {
                if (_formValidated)
                {
                    if (bWriteSuccess)
                    {
                        ClearForm();

                        if (_isRadioForm)
                        {
                            GetAvailableActiveStations();
                        }
                    }

                    updateProgressBar(0);
                }

                btn_Write.Text = write_btn_WRITE;
            }
        }

        /// <summary>
        /// A click while a read runs does nothing. Otherwise, if the button shows the cancel text,
        /// the click only sets the worker's stop flag. Otherwise it validates, builds the block and
        /// starts the write thread. PopulateFromForm can return false, for a dual network on older
        /// firmware, or throw, when the version is unknown. Both cases leave the thread unstarted
        /// and the task state at none.
        /// </summary>
        private void btn_Write_Click(object sender, EventArgs e)
        {
            if (_taskInProgress == READ_IN_PROGRESS)
            {
                return;
            }

            _formValidated = false;
            _cacheRadioID = string.Empty;
            updateProgressBar(10);

            if (_oThread != null)
            {
                _oThread.Abort();
            }
            if (btn_Write.Text == write_btn_CANCEL)
            {
                _stationManager._stopProcessing = true;
            }
            else
            {
                // The thread is created before validation but started only if ValidateForm and
                // PopulateFromForm both succeed.
                _oThread = new System.Threading.Thread(_stationManager.WriteToCyveVoThread);
                
                try
                {
                    _formValidated = ValidateForm();

                    if (_formValidated)
                    {
                        DataBlock_FieldStation fieldStation = new DataBlock_FieldStation();

                        if (PopulateFromForm(ref fieldStation))
                        {
                            _cacheRadioID = fieldStation.RadioID;

                            struct_writeinfothread writeInfo = new struct_writeinfothread();
                            writeInfo.wit_datablock = fieldStation;

                            // With no known station version, CRC is off. Otherwise the minor
                            // version and the form's CRC setting decide it.
                            if (fieldStation.StationVersion == "")
                                writeInfo.wif_useCRC = false;
                            else
                                writeInfo.wif_useCRC = frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRC);

                            if (cbSecondaryroute.Checked)
                            {
                                writeInfo.wif_useSecondaryRoute = true;
                            }
                            else
                            {
                                writeInfo.wif_useSecondaryRoute = false;
                            }

                            // writeInfo is the thread's start argument. The button text and task
                            // state change only after the thread has started, so a failed start
                            // leaves the form ready for another click.
                            _oThread.Start(writeInfo);

                            btn_Write.Text = write_btn_CANCEL;
                            _taskInProgress = WRITE_IN_PROGRESS;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Station Data Write Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    if (_oThread != null)
                    {
                        _oThread.Abort();
                    }
                }
            }
        }

        private void btn_ClearForm_Click(object sender, EventArgs e)
        {
            ClearForm();
        }

        /// <summary>
        /// Runs on the UI thread when read progress hits 90. Station number 513 is treated as not
        /// yet configured. Such a station, or a blank radio ID in radio mode, is shown but not
        /// saved. A new record is created and then looked up again so StationDatabaseID holds its
        /// ID before PopulateToForm reads the stored details.
        /// </summary>
        private void finishedRead()
        {
            bool bFirstTimeConfiging = false;
            int iDatabaseID = -1;

            if (_stationManager.ReadSuccessful)
            {
                DataBlock_FieldStation fieldStation = _stationManager.FieldStation;
                // The IP address and port come from the worker rather than from the block it
                // returned, and are copied on before the block is stored.
                fieldStation.IPAddress = _stationManager.Station_IPAddress;
                fieldStation.PortNumber = _stationManager.Station_PortNumber;

                if (fieldStation.StationNumber == 513)
                {
                    bFirstTimeConfiging = true;
                }

                iDatabaseID = GetStationDatabaseID(ref fieldStation);

                if (DoDatabaseEntry(ref fieldStation))
                {
                    if (iDatabaseID > 0)
                    {
                        // ConfigVersion above 3 carries a second network ID, so the update that
                        // stores it is used.
                        if (fieldStation.ConfigVersion > 3)  //	Dual network
                        {
                            _database.Update_FieldStation_Config4(fieldStation, iDatabaseID);
                        }
                        else
                        {
                            _database.Update_FieldStation(fieldStation, iDatabaseID);
                        }
                    }
                    else
                    {
                        _database.Create_ActiveFieldStation(fieldStation);
                        iDatabaseID = GetStationDatabaseID(ref fieldStation);
                    }

                    fieldStation.StationDatabaseID = iDatabaseID;
                }

                PopulateToForm(fieldStation);

                // The station is still shown, but the user is warned about the blank radio ID it
                // returned.
                if (_isRadioForm && fieldStation.RadioID == CONSTANTS.BLANK_RADIO_ID)
                {
                    System.Windows.Forms.MessageBox.Show("The station has returned a zero Radio ID", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(_stationManager._errorMessage + "  Unable to retrieve station details", "Problem", MessageBoxButtons.OK);
            }

            // 100 is not 90, so this does not trigger finishedRead again.
            updateProgressBar(100);

            btn_Read.Text = read_btn_READ;

            if (bFirstTimeConfiging)
            {
                MessageBox.Show("This Station has not been configured\r\nYOU MUST WRITE a new configuration", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A click while a write runs does nothing. Otherwise, if the button shows the cancel text,
        /// the click only sets the worker's stop flag. Otherwise, in radio mode, a station must be
        /// selected and must map to a radio ID. The station's stored version then decides CRC, and
        /// the read thread starts with a three-string argument.
        /// </summary>
        private void btn_Read_Click(object sender, EventArgs e)
        {
            if (_taskInProgress == WRITE_IN_PROGRESS)
            {
                return;
            }

            bool bFirstTimeConfiging = false;
            int iIndex = cmbStation.SelectedIndex;
            string sStationRadioID = "";

            if (_oThread != null)
            {
                _oThread.Abort();
            }

            if (btn_Read.Text == read_btn_CANCEL)
            {
                _stationManager._stopProcessing = true;
            }
            else
            {
                _oThread = new System.Threading.Thread(_stationManager.ReadAllFieldStationDetailsThread);

                try
                {
                    if (_isRadioForm)
                    {
                        if ( cmbStation.SelectedItem == null || cmbStation.SelectedIndex == - 1)
                        {
                            System.Windows.Forms.MessageBox.Show("Please choose a Station to Read", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClearForm();
                            return;
                        }

                        // The radio ID must be resolved before ClearForm runs, because ClearForm
                        // sets cmbStation.SelectedIndex to -1 and SelectedRadioID reads
                        // cmbStation.SelectedItem.
                        sStationRadioID = SelectedRadioID(cmbStation.SelectedItem.ToString());

                        if (sStationRadioID.Length == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("Unable to find a valid Radio Id to send to the Station?", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClearForm();
                            return;
                        }
                    }

                    ClearForm();
                    updateProgressBar(10);

                    // The argument layout is [0] radio ID, which is empty in direct mode; [1] the
                    // CRC flag; and [2] the secondary route flag. Both flags are passed as
                    // bool.ToString() text, "True" or "False".
                    string[] readArgs = new string[3];
                    DataBlock_FieldStation stationInfo = new DataBlock_FieldStation();
                    
                    readArgs[0] = sStationRadioID;
                    // The version comes from the database, not from the station, so a station
                    // unknown to the database reads without CRC.
                    stationInfo.StationVersion = _database.Read_FieldStation_Version(sStationRadioID);

                    if (stationInfo.StationVersion == "")
                        readArgs[1] = false.ToString();
                    else
                        readArgs[1] = frmMain.useCRCcomsMode(stationInfo.StationMinorVersion, _useCRC).ToString();

                    if (cbSecondaryroute.Checked)
                    {
                        readArgs[2] = true.ToString();
                    }
                    else
                    {
                        readArgs[2] = false.ToString();
                    }

                    _oThread.Start(readArgs);

                    _radioID = sStationRadioID;
                    _taskInProgress = READ_IN_PROGRESS;
                    btn_Read.Text = read_btn_CANCEL;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Station Data Read Error", MessageBoxButtons.OK);

                    if (_oThread != null)
                    {
                        _oThread.Abort();
                    }

                    updateProgressBar(0);
                }
            }

            // Restores the selection that ClearForm removed, so the station stays picked during
            // and after the read.
            cmbStation.SelectedIndex = iIndex;

            if (bFirstTimeConfiging)
            {
                MessageBox.Show("This Station has not been configured\r\nYOU MUST WRITE a new configuration", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Radio mode looks up by radio ID and direct mode by station number. Callers treat a
        /// result above 0 as an existing record.
        /// </summary>
        private int GetStationDatabaseID(ref DataBlock_FieldStation st)
        {
            int iDatabaseID = -1;

            if (_isRadioForm)
            {
                iDatabaseID = _database.Read_IsRadioIDAvaliable(st.RadioID);
            }
            else
            {
                iDatabaseID = _database.Read_IsStatioNumberAvaliable(st.StationNumber);
            }

            return iDatabaseID;
        }

        /// <summary>
        /// Blocks a database entry for station number 513 and, in radio mode, for a blank radio ID.
        /// Either condition alone is enough.
        /// </summary>
        private bool DoDatabaseEntry(ref DataBlock_FieldStation st)
        {
            bool bEnter = true;

            if (st.StationNumber == 513 )
            {
                bEnter = false;
            }
            if (_isRadioForm && st.RadioID == CONSTANTS.BLANK_RADIO_ID)
            {
                bEnter = false;
            }

            return bEnter;
        }

        /// <summary>
        /// Matches the combo's selected item against index 0 or index 1 of each entry and returns
        /// index 0 of the first match, or "" if none matches. For example, an entry ["R1", "Pump",
        /// "7"] is listed as "Pump", and selecting "Pump" returns "R1". cmbStation.SelectedItem
        /// must not be null.
        /// </summary>
        private string SelectedRadioID(string comboText)
        {
            string selectedRadioID = "";

            foreach (string[] strArray in _stationsList)
            {
                if (strArray[0].Equals(cmbStation.SelectedItem.ToString()) ||
                                strArray[1].Equals(cmbStation.SelectedItem.ToString()))
                {
                    selectedRadioID = strArray[0];
                    break;
                }
            }

            return selectedRadioID;
        }

        /// <summary>
        /// Finds the first entry matching the selected item, as SelectedRadioID does, and parses
        /// index 2 of that entry. Both "no match" and "not a number" give -1.
        /// </summary>
        private int SelectedStationID(string comboText)
        {
            int selectedStationID = -1;
            bool bSuccess;

            foreach (string[] strArray in _stationsList)
            {
                if (strArray[0].Equals(cmbStation.SelectedItem.ToString()) || 
                        strArray[1].Equals(cmbStation.SelectedItem.ToString()))
                {
                    bSuccess = Int32.TryParse(strArray[2], out selectedStationID);

                    if (bSuccess)
                    {
                        break;
                    }
                    else
                    {
                        selectedStationID = -1;
                        break;
                    }
                }
            }

            return selectedStationID;
        }

        /// <summary>
        /// Unticking each checkbox fires its CheckedChanged handler, which clears and disables the
        /// dependent text boxes. The analog and depth boxes are cleared only through those
        /// handlers, when checkBox2, checkBox3 or checkBox5 changes from ticked. The
        /// cmbInputNSensor selections are not reset here.
        /// </summary>
        private void ClearForm()
        {
            updateProgressBar(0);
            SetNetworkIDControls(false);
            cmbNetworkID.SelectedIndex = -1;
            cmbNetworkID2.SelectedIndex = -1;
            cmbStation.SelectedIndex = -1;
            cmbLoggingInterval.SelectedIndex = -1;
            cmbPulseInput1Type.SelectedIndex = -1;
            cmbPulseInput2Type.SelectedIndex = -1;
            cmbStationNumber.SelectedIndex = -1;
            
            lblBatteryVoltageValue.Text = "00.00";
            lblDateTimeValue.Text = "";
            lblRadioIDValue.Text = "";
            lblDateTimeValue.Text = "";
            lblVersionValue.Text = "";
            lblLoggingValue.Text = "";
            lblAquaflexSerial1Value.Text = "";
            lblAquaflexSerial2Value.Text = "";
            lblRadioFirmwareVersionValue.Text = "";

            txtInput1Vol.Text = "";
            txtInput2Vol.Text = "";
            txtStationName.Text = "";

            // Matching the type name picks up every checkbox in the group, including hidden ones.
            foreach (Control gp in grpChannels.Controls)
            {
                if (gp.GetType().Name == "CheckBox")
                {
                    CheckBox cb = (CheckBox)gp;
                    cb.CheckState = CheckState.Unchecked;
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// Collects every problem into one message and shows it once. In radio mode, either a
        /// resolvable selection or a radio ID shown from an earlier read is enough. The pulse
        /// checks add messages without setting isOk; isOk is then cleared if any message has been
        /// collected so far.
        /// </summary>
        private bool ValidateForm()
        {
            string errorState = "";
            bool isOk = true;
            string selectedRadioID = "";
            if (_isRadioForm)
            {
                if (cmbStation.SelectedItem != null)
                {
                    selectedRadioID = SelectedRadioID(cmbStation.SelectedItem.ToString());
                }

                if (selectedRadioID.Length == 0 && lblRadioIDValue.Text.Length == 0)
                {
                    errorState += "Unable to reconcile the Radio ID for the Station\r\n";
                    isOk = false;
                }
            }

            if (txtStationName.Text.Length == 0)
            {
                errorState += "Please provide a Station friendly name\r\n";
                isOk = false;
            }

            if (cmbLoggingInterval.SelectedIndex == -1)
            {
                errorState += "Please provide a Logging Interval\r\n";
                isOk = false;
            }
            if (cmbStationNumber.SelectedIndex == -1)
            {
                errorState += "Please provide a Station Number\n";
                isOk = false;
            }
            if (cmbNetworkID.SelectedIndex == -1)
            {
                errorState += "Please provide a Network ID\n";
                isOk = false;
            }
  
            if (checkBox2.Checked)
            {
                if (txtAnalogZero.Text.Length == 0)
                {
                    errorState += "Please provide a Analog Zero value\n";
                    isOk = false;
                }
                else
                {
                    float tempAnalogZero;
                    bool isSuccess = float.TryParse(txtAnalogZero.Text, out tempAnalogZero);
                    if (!isSuccess)
                    {
                        errorState += "Please provide a Analog Zero numeric value\n";
                        isOk = false;
                    }
                }
                
                if (txtAnalogMax.Text.Length == 0)
                {
                    errorState += "Please provide a Analog Max value\n";
                    isOk = false;
                }
                else
                {
                    float tempAnalogMax;
                    bool isSuccess = float.TryParse(txtAnalogMax.Text, out tempAnalogMax);
                    if (!isSuccess)
                    {
                        errorState += "Please provide a Analog Max numeric value\n";
                        isOk = false;
                    }
                }
            }

            if (checkBox5.Checked)
            {
                if (txtWellSensorDepth.Text.Length == 0)
                {
                    errorState += "Please provide a Well Sensor Depth value\n";
                    isOk = false;
                }
                else
                {
                    float tempWellSensorDepth;
                    bool isSuccess = float.TryParse(txtWellSensorDepth.Text, out tempWellSensorDepth);
                    if (!isSuccess)
                    {
                        errorState += "Please provide a Well Sensor Depth numeric value\n";
                        isOk = false;
                    }

                    // When parsing fails, TryParse sets tempWellSensorDepth to 0, so only the
                    // numeric message is added, not the positive one.
                    if (tempWellSensorDepth < 0)
                    {
                        errorState += "Please provide a positive Well Sensor Depth value\n";
                        isOk = false;
                    }
                }
            }
       
            // pulse 1
            if (checkBox8.Checked)
            {
                if (cmbPulseInput1Type.SelectedIndex == -1)
                {
                    errorState += "Please provide a Pulse Input 1 Type\n";
                }
                if (cmbPulseInput1Type.SelectedIndex == 0 || cmbPulseInput1Type.SelectedIndex == 1)
                {
                    int intVol;
                    var isSuccess = Int32.TryParse(txtInput1Vol.Text, out intVol);

                    if (!isSuccess)
                    {
                        errorState += "Please provide a Pulse Input 1 number\n";
                    }
                }

                if (cmbPulseInput1Type.SelectedIndex == 2)
                {
                    double doubleVol;
                    var isSuccess = Double.TryParse(txtInput1Vol.Text, out doubleVol);

                    if (!isSuccess)
                    {
                        errorState += "Please provide a Pulse Input 1 number\n";
                    }
                }

                if (errorState.Length > 0)
                {
                    isOk = false;
                }
            }

            //pulse 2
            if (checkBox9.Checked)
            {
                if (cmbPulseInput2Type.SelectedIndex == -1)
                {
                    errorState += "Please provide a Pulse Input 2 Type\n";
                }
                if (cmbPulseInput2Type.SelectedIndex == 0 || cmbPulseInput2Type.SelectedIndex == 1)
                {
                    int intVol;
                    var isSuccess = Int32.TryParse(txtInput2Vol.Text, out intVol);

                    if (!isSuccess)
                    {
                        errorState += "Please provide a Pulse Input 2 number\n";
                    }
                }
                if (cmbPulseInput2Type.SelectedIndex == 2)
                {
                    double doubleVol;
                    var isSuccess = Double.TryParse(txtInput2Vol.Text, out doubleVol);

                    if (!isSuccess)
                    {
                        errorState += "Please provide a Pulse Input 2 number\n";
                    }
                }

                if (errorState.Length > 0)
                {
                    isOk = false;
                }
            }

            // Counts ticked boxes in grpChannels, hidden ones included, so a pulse or state input
            // chosen through a sensor combo counts as a sensor.
            int channelCountTotal = 0;
            
            foreach (Control gp in grpChannels.Controls)
            {
                if (gp.GetType().Name == "CheckBox")
                {
                    CheckBox cb = (CheckBox)gp;
                    if (cb.CheckState == CheckState.Checked)
                    {
                        channelCountTotal += 1;
                    }
                }
            }

            if ( channelCountTotal == 0 )
            {
                errorState += "Please choose at least 1 Sensor to continue";
                isOk = false;
            }

            // Returns the bar to 0 from the 10 set by the write click. 0 is not 90, so no
            // completion handler runs.
            updateProgressBar(0);

            if (!isOk)
            {
                System.Windows.Forms.MessageBox.Show(errorState, "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return isOk;
        }

        /// <summary>
        /// Combines the live read with the stored database record found by StationDatabaseID. Name,
        /// pulse settings, analog range, well depth and radio firmware come from the stored record.
        /// Interval, network IDs, station number, time, radio ID, serial numbers and channels come
        /// from the station. For station 513 all of that is skipped, but the layout, sensor combos,
        /// battery, logging and version are still set.
        /// </summary>
        private void PopulateToForm(DataBlock_FieldStation stationDetails)
        {
            CyveVo.Library.DatabaseControl dbc = new CyveVo.Library.DatabaseControl();
            DataBlock_FieldStation storedDetails = dbc.Read_AllStationDetails(stationDetails.StationDatabaseID);
            bool bGoodData = true;
            string errorState = "Problems encounted with the Station details received\r\n";

            if (stationDetails.StationNumber != 513)
            {
                // Assigning an item that is not in the list leaves SelectedItem null, which is how
                // an interval this form no longer offers is detected.
                cmbLoggingInterval.SelectedItem = stationDetails.LoggingInterval.ToString();
                if (cmbLoggingInterval.SelectedItem == null)
                {
                    bGoodData = false;
                    errorState += "Logging Interval\n" + stationDetails.LoggingInterval.ToString() + " minutes is no longer valid\r\n";
                }

                txtStationName.Text = Utilities.EmptyString(storedDetails.StationName);
                // The stored type must be -1, 0, 1 or 2. Any other value makes SelectedIndex
                // throw.
                cmbPulseInput1Type.SelectedIndex = storedDetails.PulseInput1Type;
                cmbPulseInput2Type.SelectedIndex = storedDetails.PulseInput2Type;
                // Turns the stored integer back into text. For type 2, a stored 250 is shown as
                // 0.25.
                txtInput1Vol.Text = PulseInputVol_Value(storedDetails.PulseInput1Type, storedDetails.PulseInput1Vol);
                txtInput2Vol.Text = PulseInputVol_Value(storedDetails.PulseInput2Type, storedDetails.PulseInput2Vol);
                txtAnalogZero.Text = storedDetails.AnalogZero.ToString();
                txtAnalogMax.Text = storedDetails.AnalogMax.ToString();
                txtWellSensorDepth.Text = storedDetails.WellSensorDepth.ToString();
                cmbNetworkID.SelectedItem = stationDetails.NetworkID;
                // Only a block with a config version above 3 carries a second network, so the
                // second combo is shown only then.
                if (stationDetails.ConfigVersion > 3)  //	Dual network
                {
                    SetNetworkIDControls(true);
                    cmbNetworkID2.SelectedItem = stationDetails.NetworkID2;
                }
                else
                {
                    SetNetworkIDControls(false);
                }

                // A named station is listed by name: keep its selection, as .NET does (Mono clears it).
                if (cmbStation.Items.Contains(stationDetails.RadioID))
                    cmbStation.SelectedItem = stationDetails.RadioID;
                cmbStationNumber.SelectedItem = stationDetails.StationNumber.ToString();

                DateTime dt;
                try
                {
                    // Convert.ToDateTime parses with the current culture. When it fails, the raw
                    // StationTime text is shown instead and the problem is added to the message.
                    if (stationDetails.StationTime_Formatted.Length > 0)
                    {
                        dt = Convert.ToDateTime(stationDetails.StationTime_Formatted);
                        // "{0:f}" shows the full date with the short time.
                        lblDateTimeValue.Text = String.Format("{0:f}", dt);
                    }
                    else
                    {
                        lblDateTimeValue.Text = "";
                        bGoodData = false;
                        errorState += "Cyvevo did not recognise the Time/Date format\r\nTime and Date: not displayed";
                    }
                }
                catch (Exception)
                {
                    lblDateTimeValue.Text = stationDetails.StationTime;
                    bGoodData = false;
                    errorState += "Cyvevo did not recognise the Time/Date format\r\nTime and Date: not displayed";
                }

                lblRadioIDValue.Text = stationDetails.RadioID;
                lblAquaflexSerial1Value.Text = stationDetails.AquaflexSN1.ToString();
                lblAquaflexSerial2Value.Text = stationDetails.AquaflexSN2.ToString();

                if (storedDetails.RadioFirmwareVersion != null)
                {
                    lblRadioFirmwareVersionValue.Text = storedDetails.RadioFirmwareVersion;
                }
                else
                {
                    lblRadioFirmwareVersionValue.Text = "Unknown";
                }

                CheckBox cb;
                // Each positive channel ticks every checkbox whose Tag equals it. For channels
                // {1,2,3,7}, the boxes tagged 1 and 7 are ticked; 2 and 3 match no box, because
                // PopulateFromForm expands Tag 1 into 1, 2 and 3. Ticking a box also runs its
                // CheckedChanged handler.
                foreach (int channel in stationDetails.Channels)
                {
                    if (channel > 0)
                    {
                        foreach (Control gp in grpChannels.Controls)
                        {
                            if (gp.GetType().Name == "CheckBox")
                            {
                                cb = (CheckBox)gp;

                                if (Convert.ToInt32(cb.Tag) == channel)
                                {
                                    cb.CheckState = CheckState.Checked;
                                }
                            }
                        }
                    }
                }
                if (!bGoodData)
                {
                    System.Windows.Forms.MessageBox.Show(errorState, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // The integer part of StationVersion picks the layout, so "7.30" gives 7.
            // StationVersion must parse as a number in the current culture.
            if ( (int)Convert.ToDouble(stationDetails.StationVersion) >= 7)
            {
                setFormVersionForRev7PlusHelper();
            }
            else
            {
                setFormVersionPriorToRev7Helper();
            }

            // Pulse wins over state. Setting SelectedIndex fires SelectedIndexChanged, which sets
            // both checkboxes to match the combo, so if both had been ticked, the state box ends
            // up unticked.
            if (checkBox8.Checked)
                cmbInput1Sensor.SelectedIndex = SENSOR_PULSE;
            else if (checkBox10.Checked)
                cmbInput1Sensor.SelectedIndex = SENSOR_STATE;
            else
                cmbInput1Sensor.SelectedIndex = SENSOR_NONE;

            if (checkBox9.Checked)
                cmbInput2Sensor.SelectedIndex = SENSOR_PULSE;
            else if (checkBox11.Checked)
                cmbInput2Sensor.SelectedIndex = SENSOR_STATE;
            else
                cmbInput2Sensor.SelectedIndex = SENSOR_NONE;

            if (checkBox13.Checked)
                cmbInput3Sensor.SelectedIndex = SENSOR_PULSE;
            else if (checkBox6.Checked)
                cmbInput3Sensor.SelectedIndex = SENSOR_STATE;
            else
                cmbInput3Sensor.SelectedIndex = SENSOR_NONE;

            if (checkBox12.Checked)
                cmbInput4Sensor.SelectedIndex = SENSOR_PULSE;
            else if (checkBox14.Checked)
                cmbInput4Sensor.SelectedIndex = SENSOR_STATE;
            else
                cmbInput4Sensor.SelectedIndex = SENSOR_NONE;

            lblBatteryVoltageValue.Text = stationDetails.BatteryVoltage;

            // The custom format has a positive section and a zero section, so a LoggingStarted of
            // 1 shows "YES" and 0 shows "NO".
            lblLoggingValue.Text = string.Format("{0:YES;;NO}", Convert.ToInt32(stationDetails.LoggingStarted));
            lblVersionValue.Text = stationDetails.StationVersion;
        }

        /// <summary>
        /// The four sensor combos take over from checkBox8 to checkBox11. Those boxes, like the
        /// input 3 and 4 boxes the designer hides, are now ticked only through the combos.
        /// </summary>
        private void setFormVersionForRev7PlusHelper()
        {
            cmbInput1Sensor.Enabled = true;
            cmbInput2Sensor.Enabled = true;
            cmbInput3Sensor.Enabled = true;
            cmbInput4Sensor.Enabled = true;

            cmbInput1Sensor.Visible = true;
            cmbInput2Sensor.Visible = true;
            cmbInput3Sensor.Visible = true;
            cmbInput4Sensor.Visible = true;

            label11.Visible = true;
            label12.Visible = true;
            label13.Visible = true;
            label14.Visible = true;

            checkBox8.Visible = false;
            checkBox9.Visible = false;
            checkBox10.Visible = false;
            checkBox11.Visible = false;
        }

        /// <summary>
        /// Only inputs 1 and 2 can be set in this layout, through their visible pulse and state
        /// checkboxes. The input 3 and 4 boxes stay hidden.
        /// </summary>
        private void setFormVersionPriorToRev7Helper()
        {
            cmbInput1Sensor.Visible = false;
            cmbInput2Sensor.Visible = false;
            cmbInput3Sensor.Visible = false;
            cmbInput4Sensor.Visible = false;

            label11.Visible = false;
            label12.Visible = false;
            label13.Visible = false;
            label14.Visible = false;

            checkBox8.Visible = true;
            checkBox9.Visible = true;
            checkBox10.Visible = true;
            checkBox11.Visible = true;
        }

        /// <summary>
        /// The designer places cmbNetworkID2 at x 280 inside the 76-wide space of cmbNetworkID.
        /// Narrowing the first combo to 38 puts the second beside it; the single-network width of
        /// 75 covers that space.
        /// </summary>
        private void SetNetworkIDControls(bool isDualNetwork)
        {
            if ( isDualNetwork)
            {
                cmbNetworkID.Width = 38;
                cmbNetworkID2.Visible = true;
            }
            else
            {
                cmbNetworkID.Width = 75;
                cmbNetworkID2.Visible = false;
            }
        }

        /// <summary>
        /// Expects ValidateForm to have passed, because the Convert calls throw on empty or
        /// non-numeric text. An unticked pulse input is written with volume 1, and a pulse type
        /// with no selection is written as 1. The method returns false only for a dual network on
        /// firmware that cannot take one, and throws when no 4-character version can be obtained.
        /// </summary>
        private bool PopulateFromForm(ref DataBlock_FieldStation stationDetails)
        {

            bool retVal = true;

            stationDetails.NetworkID = cmbNetworkID.Text;
            stationDetails.NetworkID2 = cmbNetworkID2.Text;

            if (_isRadioForm)
            {
                stationDetails.RadioID = SelectedRadioID(cmbStation.Text);
            }
            else
            {
                stationDetails.RadioID = lblRadioIDValue.Text;
            }

            stationDetails.LoggingInterval = Convert.ToInt32(cmbLoggingInterval.Text);
            stationDetails.StationName = txtStationName.Text;
            stationDetails.StationNumber = Convert.ToInt32(cmbStationNumber.Text);

            if (checkBox8.Checked)
            {
                stationDetails.PulseInput1Vol = PulseInputVol_Value(txtInput1Vol, cmbPulseInput1Type);
            }
            else
            {
                stationDetails.PulseInput1Vol = 1;
            }

            if (checkBox9.Checked)
            {
                stationDetails.PulseInput2Vol = PulseInputVol_Value(txtInput2Vol, cmbPulseInput2Type);
            }
            else
            {
                stationDetails.PulseInput2Vol = 1;
            }

            if (txtAnalogMax.Text.Length > 0)
            {
                stationDetails.AnalogMax = Convert.ToSingle(txtAnalogMax.Text);
            }

            if (txtAnalogZero.Text.Length > 0)
            {
                stationDetails.AnalogZero = Convert.ToSingle(txtAnalogZero.Text);
            }

            if (txtWellSensorDepth.Text.Length > 0)
            {
                stationDetails.WellSensorDepth = Convert.ToSingle(txtWellSensorDepth.Text);
            }

            if (cmbPulseInput1Type.SelectedIndex == -1)
            {
                stationDetails.PulseInput1Type = 1;
            }
            else
            {
                stationDetails.PulseInput1Type = cmbPulseInput1Type.SelectedIndex;
            }

            if (cmbPulseInput2Type.SelectedIndex == -1)
            {
                stationDetails.PulseInput2Type = 1;
            }
            else
            {
                stationDetails.PulseInput2Type = cmbPulseInput2Type.SelectedIndex;
            }

            // Tags 1, 4 and 19 each stand for three consecutive channels, and other tags for one.
            // For example, ticking the boxes tagged 1 and 7 gives [1,2,3,7,0,...] with
            // ChannelsInUse 4. The array has ChannelsAvaliable slots, and ticking more channels
            // than that overruns it.
            int channelCounter = 0;
            int[] channels = new int[stationDetails.ChannelsAvaliable];

            foreach (Control gp in grpChannels.Controls)
            {
                if (gp.GetType().Name == "CheckBox")
                {
                    CheckBox cb = (CheckBox)gp;
                    if (cb.CheckState == CheckState.Checked)
                    {
                        if (Convert.ToInt32(cb.Tag) == 1)
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                channels[channelCounter] = i;
                                channelCounter += 1;
                            }
                        }
                        else if (Convert.ToInt32(cb.Tag) == 4)
                        {
                            for (int i = 4; i < 7; i++)
                            {
                                channels[channelCounter] = i;
                                channelCounter += 1;
                            }
                        }
                        else if (Convert.ToInt32(cb.Tag) == 19)
                        {
                            for (int i = 19; i < 22; i++)
                            {
                                channels[channelCounter] = i;
                                channelCounter += 1;
                            }
                        }
                        else
                        {
                            channels[channelCounter] = Convert.ToInt32(cb.Tag);
                            channelCounter += 1;
                        }
                    }
                }
            }

            stationDetails.ChannelsInUse = channelCounter;
            stationDetails.Channels = channels;
           
            // A version shorter than 4 characters is asked of the station before continuing, and
            // the label is updated with the answer.
            if (lblVersionValue.Text.Length < 4)
            {
                if (_isRadioForm)
                {
                    stationDetails.StationVersion = _stationManager.GetStationVersionNumber(stationDetails.RadioID, false);
                }
                else
                {
                    stationDetails.StationVersion = _stationManager.GetStationVersionNumber(false);
                }

                lblVersionValue.Text = stationDetails.StationVersion;
            }
            if (lblVersionValue.Text.Length == 4)
            {
                stationDetails.ConfigVersion = -1;
                stationDetails.StationVersion = lblVersionValue.Text;
                // The minor version picks the config version: below 22 gives 2, 22 to 27 gives 3,
                // and above 27 gives 4. A minor version of 25 gives 3, so a non-empty second
                // network ID is refused.
                if (stationDetails.StationMinorVersion < 22)
                {
                    stationDetails.ConfigVersion = 2;
                }
                if (stationDetails.StationMinorVersion > 21)
                {
                    stationDetails.ConfigVersion = 3;
                }
                if (stationDetails.StationMinorVersion > 27 )
                {
                    stationDetails.ConfigVersion = 4;	//	Dual network
                }
                else if (stationDetails.NetworkID2.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show("This station version is " + stationDetails.StationVersion + " and is unable recognise a dual network ID",
                                                            "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retVal = false;
                }
                if (stationDetails.ConfigVersion == -1)
                {
                    throw new Exception("Unable to set the Station Version\r\n");
                }
            }
            else
            {
                throw new Exception("Unable to set the Station Version\r\n");
            }
            return retVal;
        }

        /// <summary>
        /// Empty text gives 0. For type 2 the decimal text is scaled by 1000, and Convert.ToInt32
        /// rounds to the nearest integer, so "0.25" gives 250. Other types parse the text as an
        /// integer.
        /// </summary>
        private int PulseInputVol_Value(TextBox tb, ComboBox cmb)
        {
            int iValue = 0;

            if (tb.Text.Length > 0)
            {
                if (cmb.SelectedIndex == 2)
                {
                    iValue = Convert.ToInt32(Convert.ToDouble(tb.Text) * 1000);
                }
                else
                {
                    iValue = Convert.ToInt32(tb.Text);
                }
            }

            return iValue;
        }

        /// <summary>
        /// Reverses the scaling for type 2, so 250 becomes "0.25". Other types are shown unchanged.
        /// </summary>
        private string PulseInputVol_Value(int inputType, int value)
        {
            string sValue = "";

            if (inputType == 2)
                sValue = (Convert.ToDouble(value) / 1000).ToString();
            else
                sValue = value.ToString();

            return sValue;
        }

        // =======Checkbox checked changed ==============

        private void checkBox8_CheckedChanged(object sender, EventArgs e)
        {
            //Pulse 1
            CheckBox chb = (CheckBox)sender;
            // Unticking clears the volume and type, so stale values are not shown.
            // PopulateFromForm then writes volume 1 for the unticked input.
            if (!chb.Checked)
            {
                txtInput1Vol.Text = "";
                cmbPulseInput1Type.SelectedIndex = -1;
            }
            txtInput1Vol.Enabled = chb.Checked;
            cmbPulseInput1Type.Enabled = chb.Checked;
        }

        private void checkBox9_CheckedChanged(object sender, EventArgs e)
        {
            //Pulse 2
            CheckBox chb = (CheckBox)sender;
            if (!chb.Checked)
            {
                txtInput2Vol.Text = "";
                cmbPulseInput2Type.SelectedIndex = -1;
            }
            txtInput2Vol.Enabled = chb.Checked;
            cmbPulseInput2Type.Enabled = chb.Checked;
        }

        private void checkBox7_CheckedChanged(object sender, EventArgs e)
        {
            // Sensor
            CheckBox chb = (CheckBox)sender;
            // Air temp and analog exclude each other. Ticking one disables the other's checkbox,
            // and air temp also clears the analog range fields.
            checkBox2.Enabled = !chb.Checked;
            if (chb.Checked)  //	Air Temp
            {
                txtAnalogMax.Enabled = !chb.Checked;
                txtAnalogMax.Text = "";
                txtAnalogZero.Enabled = !chb.Checked;
                txtAnalogZero.Text = "";
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Analog
            CheckBox chb = (CheckBox)sender;
            // Unticking analog clears its range fields, so an empty range is what PopulateFromForm
            // sees and it leaves AnalogZero and AnalogMax unset.
            checkBox7.Enabled = !chb.Checked;
            txtAnalogMax.Enabled = chb.Checked;
            txtAnalogZero.Enabled = chb.Checked;
            if (!chb.Checked)
            {
                txtAnalogMax.Text = "";
                txtAnalogZero.Text = "";
            }
        }

        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {
            // Well Sensor Depth
            CheckBox chb = (CheckBox)sender;
            // Well depth, hydro logger and the boxes tagged 19 and 22 exclude one another. Each
            // handler disables the other three while its box is ticked and re-enables them when it
            // is unticked.
            checkBox16.Enabled = !chb.Checked;
            checkBox3.Enabled = !chb.Checked;
            checkBox15.Enabled = !chb.Checked;
            txtWellSensorDepth.Enabled = chb.Checked;
            if (!chb.Checked)
            {
                txtWellSensorDepth.Text = "";
            }
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            // Hydro logger
            CheckBox chb = (CheckBox)sender;
            checkBox16.Enabled = !chb.Checked;
            checkBox5.Enabled = !chb.Checked;
            checkBox15.Enabled = !chb.Checked;
            // The hydro logger also clears and disables the analog and well depth fields.
            if (chb.Checked)
            {
                txtAnalogMax.Enabled = !chb.Checked;
                txtAnalogMax.Text = "";
                txtAnalogZero.Enabled = !chb.Checked;
                txtAnalogZero.Text = "";
                txtWellSensorDepth.Enabled = !chb.Checked;
                txtWellSensorDepth.Text = "";
            }
        }

       
        //  ========= KeyDown ===========

        private void txtSensorDepth_KeyDown(object sender, KeyEventArgs e)
        {
            // Key codes 65 to 90 are the letters A to Z in Keys. Pasted text is not filtered here,
            // so Validating and ValidateForm parse the text again.
            if ((e.KeyValue > 64) && (e.KeyValue < 91))
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Empty or non-numeric text sets the error icon and gives the focus back, but e.Cancel is
        /// not set, so leaving the box is not blocked. A valid number clears the icon.
        /// </summary>
        private void txtSensorDepth_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            double doubleValue;
            bool isSuccess;
            isSuccess = Double.TryParse(tb.Text, out doubleValue);

            if (!isSuccess)
            {
                errorProvider.SetError(tb, "Please type in a real number");
                tb.Focus();
                return;
            }

            errorProvider.SetError(tb, "");

        }


        /// <summary>
        /// Uses the same letter filter as the depth box. Pasted text is still checked in
        /// Validating.
        /// </summary>
        private void txtAnalogZero_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyValue > 64) && (e.KeyValue < 91))
            {
                e.SuppressKeyPress = true;
            }
        }
        /// <summary>
        /// Same check as the depth box: it flags empty or non-numeric text without cancelling.
        /// </summary>
        private void txtAnalogZero_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            double doubleValue;
            bool isSuccess;
            isSuccess = Double.TryParse(tb.Text, out doubleValue);

            if (!isSuccess)
            {
                errorProvider.SetError(tb, "Please type in a real number");
                tb.Focus();
                return;
            }

            errorProvider.SetError(tb, "");
        }


        private void txtAnalogMax_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyValue > 64) && (e.KeyValue < 91))
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Same check as the analog zero box.
        /// </summary>
        private void txtAnalogMax_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            double doubleValue;
            bool isSuccess;
            isSuccess = Double.TryParse(tb.Text, out doubleValue);

            if (!isSuccess)
            {
                errorProvider.SetError(tb, "Please type in a real number");
                tb.Focus();
                return;
            }

            errorProvider.SetError(tb, "");
        }

        /// <summary>
        /// Whether a decimal is allowed depends on the pulse type chosen for this input.
        /// </summary>
        private void txtInput1Vol_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            ValidatePulseInput(tb, cmbPulseInput1Type);
        }

        private void txtInput2Vol_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            ValidatePulseInput(tb, cmbPulseInput2Type);
        }
        /// <summary>
        /// For type 2 the value is checked in thousandths: 100 to 65535, that is 0.1 to 65.535.
        /// "0.05" (50) and "70" (70000) are both rejected. Any other type, including no selection,
        /// must be a whole number from 0 to 5000.
        /// </summary>
        private void ValidatePulseInput(TextBox tb, ComboBox combox)
        {
            // Empty text passes here. ValidateForm rejects it when the pulse input is ticked.
            if (tb.Text.Length > 0)
            {
                bool isSuccess;

                if (combox.SelectedIndex == 2)
                {
                    double doubleVol;
                    isSuccess = Double.TryParse(tb.Text, out doubleVol);
                }
                else
                {
                    Int32 intVol;
                    isSuccess = Int32.TryParse(tb.Text, out intVol);
                }

                if (!isSuccess)
                {
                    errorProvider.SetError(tb, "Please type in a number only");
                    tb.Focus();
                    return;
                }
                else
                {
                    if (combox.SelectedIndex == 2)
                    {
                        int iVol = Convert.ToInt32(Convert.ToDouble(tb.Text) * 1000);
                        if (iVol < 100 || iVol > 65535)
                        {
                            errorProvider.SetError(tb, "Accpetable values are between 0.1 and 65.5");
                            tb.Focus();
                            return;
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(tb.Text) < 0 || Convert.ToDouble(tb.Text) > 5000)
                        {
                            errorProvider.SetError(tb, "Accpetable values are between 0 and 5000");
                            tb.Focus();
                            return;
                        }
                    }
                }

                errorProvider.SetError(tb, "");
            }
        }

        private void txtInput1Vol_KeyDown(object sender, KeyEventArgs e)
        {
            // Writes each key code and value to the console.
            Console.WriteLine(e.KeyCode + ", " + e.KeyValue);

            // In Keys, 189 is OemMinus, so a minus sign is blocked for every type. 190 is
            // OemPeriod and 106 to 111 are the keypad operator keys, including Decimal. These are
            // blocked unless the type is 2, the one type that takes a decimal.
            if ((e.KeyValue > 64 && e.KeyValue < 91) || e.KeyValue == 189)
            {
                e.SuppressKeyPress = true;
            }

            if (cmbPulseInput1Type.SelectedIndex != 2)
            {
                if ((e.KeyValue > 105 && e.KeyValue < 112) || e.KeyValue == 190)
                {
                    e.SuppressKeyPress = true;
                }
            }
        }

        private void txtInput2Vol_KeyDown(object sender, KeyEventArgs e)
        {
            Console.WriteLine(e.KeyCode + ", " + e.KeyValue);

            // Same filter as input 1, keyed on the input 2 pulse type.
            if ((e.KeyValue > 64 && e.KeyValue < 91) || e.KeyValue == 189)
            {
                e.SuppressKeyPress = true;
            }

            if (cmbPulseInput2Type.SelectedIndex != 2)
            {
                if ((e.KeyValue > 105 && e.KeyValue < 112) || e.KeyValue == 190)
                {
                    e.SuppressKeyPress = true;
                }
            }
        }

        // ========= FormLoad ============
        private void StationDetails_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When a task is still running, the close sets the worker's stop flag and then blocks the
        /// UI thread for 2000 ms before the form goes.
        /// </summary>
        private void StationDetails_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_taskInProgress != NONE_IN_PROGRESS)
            {
                _stationManager._stopProcessing = true;
                System.Threading.Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Ticks at most one of the pulse and state boxes for this input, and "None" unticks both.
        /// Changing a pulse box runs its handler, which enables or clears the volume and type
        /// fields.
        /// </summary>
        private void cmbInput1Sensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            checkBox8.Checked = cmb.SelectedIndex == SENSOR_PULSE;
            checkBox10.Checked = cmb.SelectedIndex == SENSOR_STATE;
        }

        private void cmbInput2Sensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            checkBox9.Checked = cmb.SelectedIndex == SENSOR_PULSE;
            checkBox11.Checked = cmb.SelectedIndex == SENSOR_STATE;
        }

        private void cmbInput3Sensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            checkBox13.Checked = cmb.SelectedIndex == SENSOR_PULSE;
            checkBox6.Checked = cmb.SelectedIndex == SENSOR_STATE;
        }

        private void cmbInput4Sensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            checkBox12.Checked = cmb.SelectedIndex == SENSOR_PULSE;
            checkBox14.Checked = cmb.SelectedIndex == SENSOR_STATE;
        }

        /// <summary>
        /// Part of the four-way exclusion with checkBox15, checkBox3 and checkBox5.
        /// </summary>
        private void checkBox16_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            checkBox15.Enabled = !chb.Checked;
            checkBox3.Enabled = !chb.Checked;
            checkBox5.Enabled = !chb.Checked;
        }


        /// <summary>
        /// Part of the same four-way exclusion, from the box tagged 22.
        /// </summary>
        private void checkBox15_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            checkBox16.Enabled = !chb.Checked;
            checkBox3.Enabled = !chb.Checked;
            checkBox5.Enabled = !chb.Checked;
        }


        /// <summary>
        /// Setting e.Cancel keeps the focus in the name box until the quotation marks and commas
        /// are removed.
        /// </summary>
        private void txtStationName_Validating(object sender, CancelEventArgs e)
        {
            if ( txtStationName.Text.Contains("\"") || txtStationName.Text.Contains(","))
            {
                System.Windows.Forms.MessageBox.Show(" Quotation mark and comma are not allowed in station name", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
    }
}
