/*
 * Loads the dialog's controls from RegistryManager properties and, through LoadNetworks, from the
 * station database, then writes them back only when SaveSettings accepts every entry. SaveSettings
 * collects all validation messages into one string before anything is written, then stores each
 * value, raises ModeChanged if the mode differs from the stored one, and rewrites the first three
 * items of DisplayWindow. AddIPEndPoint checks its fields, creates a network record, makes its
 * code the current one and reloads the network list. The field station and base station buttons
 * save first, so their child dialogs read the new values.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using CyveVo.BaseStation;
using CyveVo.FieldStation;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;

namespace CyveVo
{
    /// <summary>
    /// Configuration dialog: the registry settings only this screen sets, and the doors to the
    /// field station, base station and network setups.
    /// </summary>
    public partial class frmConfigure : Form
    {
        /// <summary>
        /// Text for status strip item 1: radio when the saved mode is "1", direct for any other
        /// value.
        /// </summary>
        private const string TEXT_MODE_RADIO = "Radio Mode";
        private const string TEXT_MODE_DIRECT = "Direct Mode";

        /// <summary>
        /// Hour choices for the download interval. A stored value outside this list leaves the
        /// combo unselected, and SaveSettings then refuses to save.
        /// </summary>
        private string[] _downloadIntervals = new string[] { "1", "4", "8", "24" };
        /// <summary>
        /// Only kept so it can be passed on to the StationDetails dialog.
        /// </summary>
        private bool _isBaseStationCRCCapable;
        private QuickUtilities Utilities = new QuickUtilities();

        /// <summary>
        /// Raised with true when the new mode is radio ("1"), and false otherwise.
        /// </summary>
        public event ModeChanged ModeChanged;
        /// <summary>
        /// The creator must set this before a save succeeds, because SaveSettings writes to
        /// Items[0], [1] and [2].
        /// </summary>
        public StatusStrip DisplayWindow;
        /// <summary>
        /// Holds the baud rate passed in until a save replaces it with the combo's choice, so the
        /// creator can read it after the dialog closes.
        /// </summary>
        public string BaudRate;

        public frmConfigure(bool isBaseStationCRCCapable, string baudRate)
        {
            InitializeComponent();
            _isBaseStationCRCCapable = isBaseStationCRCCapable;
            BaudRate = baudRate;

            RegistryManager rm = new RegistryManager();

            // Port names are upper-cased and followed by the TCP/IP entry. A saved ComType that is
            // not in the list, such as a port no longer present, is added so that it can still be
            // selected.
            foreach (string port in SerialPort.GetPortNames())
            {
                cmbComType.Items.Add(port.ToUpper());
            }
            cmbComType.Items.Add(CONSTANTS.TCP_IP);
            if (rm.ComType.Length > 0 && !cmbComType.Items.Contains(rm.ComType))
            {
                cmbComType.Items.Add(rm.ComType);
            }
            cmbComType.SelectedItem = rm.ComType;

            // Only "1" means radio, and an empty or other value shows direct. The base station
            // button follows radio mode here and in rbRadio_CheckedChanged.
            rbRadio.Checked = (rm.Mode == "1");
            rbDirect.Checked = !rbRadio.Checked;
            btnBaseStationSetup.Enabled = rbRadio.Checked;
            cmbBaudRate.Items.AddRange(new string[] { CyveVoPorter.LOW_SPEED_BAUDRATE, CyveVoPorter.HIGH_SPEED_BAUDRATE });
            cmbBaudRate.SelectedItem = BaudRate;
            chkUseCOMNetworkCode.Checked = rm.UseCOMNetworkCode;
            txtCOMNetworkCode.Text = rm.COMNetworkCode;

            cmbDownloadInterval.Items.AddRange(_downloadIntervals);
            cmbDownloadInterval.SelectedItem = rm.DownloadInterval;
            // The stored strings must convert to decimals inside each NumericUpDown's range, or
            // the constructor throws.
            nudDownloadIntervalMinutes.Value = Convert.ToDecimal(rm.DownloadIntervalMinutes);
            nudFastDownloadInterval.Value = Convert.ToDecimal(rm.FastDownloadInterval);
            chkWarningBox.Checked = (rm.WarningBoxEnabled == CONSTANTS.ON);

            // On a failed parse TryParse sets useDefault to false, overriding the true
            // initializer, so an empty or unreadable selection shows the user-defined option.
            bool useDefault = true;
            Boolean.TryParse(rm.AquaflexDatabaseSelection, out useDefault);
            rbAquaflexDefault.Checked = useDefault;
            rbAquaflexUser.Checked = !useDefault;
            lblAquaflexDefaultValue.Text = rm.DefaultAquaflexDatabase;
            txtAquaflexDatabase.Text = rm.UserDefinedAquaflexDatabase;

            txtLowerFrostThreshold.Text = rm.LowerFrostThreshold;
            txtUpperFrostThreshold.Text = rm.UpperFrostThreshold;
            txtFrostWarning.Text = rm.FrostThreshold_Warning;
            txtFrostCritical.Text = rm.FrostThreshold_Critical;
            txtFrostReArm.Text = rm.FrostThreshold_ReArm;
            txtFrostAlertNumber.Text = rm.FrostAlertMobilePhoneNumber;

            chkAllowEmail.Checked = rm.AllowToSendEmail;
            txtClientsEmailAddress.Text = rm.ClientsEmailAddress;
            txtNameInEmailSubject.Text = rm.NameInEmailSubject;
            txtSMTPHost.Text = rm.SMTPServerHost;
            // A stored port of 0 or less shows as blank. A blank port is saved as 0 unless email
            // is enabled.
            txtSMTPPort.Text = (rm.SMTPServerPort > 0) ? rm.SMTPServerPort.ToString() : "";
            txtSMTPUser.Text = rm.SMTPServerUser;
            txtSMTPPassword.Text = rm.SMTPServerPassword;
            txtSMTPFromAddress.Text = rm.SMTPServerFromEmailAddress;

            LoadNetworks();
        }

        /// <summary>
        /// Fills the network list from the station database and selects the current network.
        /// </summary>
        private void LoadNetworks()
        {
            // If any database call throws, the user sees the message. If the throw comes after
            // Clear, the list stays empty.
            try
            {
                DatabaseControl dc = new DatabaseControl();
                RegistryManager rm = new RegistryManager();
                cmbNetwork.Items.Clear();
                cmbNetwork.Items.AddRange(dc.Read_AllNetworkNames().ToArray());

                int code;
                // An unparsable stored code leaves no network selected. SaveSettings then keeps
                // the existing NetworkCode.
                if (Int32.TryParse(rm.NetworkCode, out code))
                {
                    cmbNetwork.SelectedItem = dc.Read_NetworkName(code);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problem reading the networks from the Station Database\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Accepts the OFF constant or any Int32, including negatives. For example, "-2" passes,
        /// while "1.5" and "" fail.
        /// </summary>
        private static bool IsThreshold(string value)
        {
            int degrees;
            return value == CONSTANTS.OFF || Int32.TryParse(value, out degrees);
        }

        /// <summary>
        /// Checks every entry, then writes the settings, raises ModeChanged when the mode changed
        /// and refreshes the main window's status strip. Returns false, writing nothing, when an
        /// entry is refused.
        /// </summary>
        public bool SaveSettings()
        {
            // Messages accumulate so the user sees every problem at once. Nothing is written
            // unless the string stays empty.
            string errorState = "";
            int comNetworkCode;
            // Stays 0 when the port box is empty and email is off, because the short-circuit skips
            // TryParse. That 0 is then saved.
            int smtpPort = 0;

            if (cmbComType.SelectedIndex == -1)
                errorState += "Please choose a Com Port or TCP/IP\n";
            // The number is only checked. The raw text is saved, even when the box is unchecked.
            if (chkUseCOMNetworkCode.Checked && !Int32.TryParse(txtCOMNetworkCode.Text, out comNetworkCode))
                errorState += "Please provide a COM Network Code number\n";
            if (cmbDownloadInterval.SelectedIndex == -1)
                errorState += "Please choose a Download Interval\n";
            if (rbAquaflexUser.Checked && !Utilities.IsValidAquaflexDatabase(txtAquaflexDatabase.Text))
                errorState += "Please choose an Aquaflex database\n";
            if (!IsThreshold(txtLowerFrostThreshold.Text) || !IsThreshold(txtUpperFrostThreshold.Text) || !IsThreshold(txtFrostWarning.Text)
                || !IsThreshold(txtFrostCritical.Text) || !IsThreshold(txtFrostReArm.Text))
                errorState += "Please provide each Frost Threshold as whole degrees or " + CONSTANTS.OFF + "\n";
            // Examples: "" with email off skips the check, "" with email on fails, and "70000"
            // fails if IsValidPortNumber rejects it.
            if ((txtSMTPPort.Text.Length > 0 || chkAllowEmail.Checked) && !(Int32.TryParse(txtSMTPPort.Text, out smtpPort) && Utilities.IsValidPortNumber(smtpPort)))
                errorState += "Please provide a valid SMTP Port number\n";
            if (chkAllowEmail.Checked && (txtClientsEmailAddress.Text.Length == 0 || txtSMTPHost.Text.Length == 0 || txtSMTPFromAddress.Text.Length == 0))
                errorState += "Please provide the Email Address, SMTP Host and From Address to send emails\n";

            if (errorState.Length > 0)
            {
                MessageBox.Show(errorState, "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // From here every value is written. The stored Mode is read before being overwritten
            // so that a change can be detected.
            RegistryManager rm = new RegistryManager();
            rm.ComType = cmbComType.SelectedItem.ToString();
            string mode = rbRadio.Checked ? "1" : "0";
            bool modeChanged = (rm.Mode != mode);
            rm.Mode = mode;
            BaudRate = cmbBaudRate.SelectedItem.ToString();
            rm.UseCOMNetworkCode = chkUseCOMNetworkCode.Checked;
            rm.COMNetworkCode = txtCOMNetworkCode.Text;

            rm.DownloadInterval = cmbDownloadInterval.SelectedItem.ToString();
            rm.DownloadIntervalMinutes = ((int)nudDownloadIntervalMinutes.Value).ToString();
            rm.FastDownloadInterval = ((int)nudFastDownloadInterval.Value).ToString();
            rm.WarningBoxEnabled = chkWarningBox.Checked ? CONSTANTS.ON : CONSTANTS.OFF;

            // Stored as "True" or "False", which the constructor's Boolean.TryParse reads back.
            rm.AquaflexDatabaseSelection = rbAquaflexDefault.Checked.ToString();
            rm.AquaflexDatabase = txtAquaflexDatabase.Text;

            rm.LowerFrostThreshold = txtLowerFrostThreshold.Text;
            rm.UpperFrostThreshold = txtUpperFrostThreshold.Text;
            rm.FrostThreshold_Warning = txtFrostWarning.Text;
            rm.FrostThreshold_Critical = txtFrostCritical.Text;
            rm.FrostThreshold_ReArm = txtFrostReArm.Text;
            rm.FrostAlertMobilePhoneNumber = txtFrostAlertNumber.Text;

            rm.AllowToSendEmail = chkAllowEmail.Checked;
            rm.ClientsEmailAddress = txtClientsEmailAddress.Text;
            rm.NameInEmailSubject = txtNameInEmailSubject.Text;
            rm.SMTPServerHost = txtSMTPHost.Text;
            rm.SMTPServerPort = smtpPort;
            rm.SMTPServerUser = txtSMTPUser.Text;
            rm.SMTPServerPassword = txtSMTPPassword.Text;
            rm.SMTPServerFromEmailAddress = txtSMTPFromAddress.Text;

            // With no network selected, the stored NetworkCode is left unchanged. Otherwise the
            // code is looked up by the selected name.
            if (cmbNetwork.SelectedIndex != -1)
            {
                rm.NetworkCode = new DatabaseControl().Read_NetworkCode(cmbNetwork.SelectedItem.ToString()).ToString();
            }

            // Raised after all values are written, so handlers see the new settings.
            if (modeChanged && ModeChanged != null)
            {
                ModeChanged(mode == "1");
            }

            // The same status labels, filled the same way, as frmMain sets them at start.
            string hours = rm.DownloadInterval;
            string minutes = rm.DownloadIntervalMinutes;
            DisplayWindow.Items[0].Text = rm.ComType;
            DisplayWindow.Items[1].Text = (mode == "1") ? TEXT_MODE_RADIO : TEXT_MODE_DIRECT;
            // For example, hours "1" and minutes "0" give "Download Interval 1 hour - 0 min past
            // hour". Hours "4" and minutes "15" give "Download Interval 4 hours - 15 mins past
            // hour".
            DisplayWindow.Items[2].Text = "Download Interval " + hours + ((hours == "1") ? " hour - " : " hours - ")
                + minutes + (((minutes == "1") || (minutes == "0")) ? " min past hour" : " mins past hour");

            return true;
        }

        /// <summary>
        /// The IP End Point: adds a network to the station database and makes it the current one.
        /// </summary>
        public bool AddIPEndPoint()
        {
            // The form fields are all checked first. The database is queried only after they pass.
            string errorState = "";
            int networkCode;
            int port;
            DatabaseControl dc = new DatabaseControl();

            if (txtNetworkName.Text.Length == 0)
                errorState += "Please provide a Network Name\n";
            else if (cmbNetwork.Items.Contains(txtNetworkName.Text))
                errorState += "Network Name " + txtNetworkName.Text + " is already in use\n";
            // Codes must be 1 or more, so 0 and negatives are refused.
            if (!Int32.TryParse(txtNetworkCode.Text, out networkCode) || networkCode < 1)
                errorState += "Please provide a Network Code number\n";
            if (!Utilities.IsValidIPAddress(txtIPNumber.Text))
                errorState += "Please provide a valid IP Number\n";
            if (!Int32.TryParse(txtPort.Text, out port) || !Utilities.IsValidPortNumber(port))
                errorState += "Please provide a valid Port number\n";

            if (errorState.Length > 0)
            {
                MessageBox.Show(errorState, "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            NetworkSettings ns = new NetworkSettings();
            ns.NetworkName = txtNetworkName.Text;
            ns.NetworkCodeNumber = networkCode;
            ns.IPAddress = txtIPNumber.Text;
            ns.PortNumber = port;

            try
            {
                // A non-empty name means the code already belongs to a network, so nothing is
                // created.
                if (dc.Read_NetworkName(networkCode).Length > 0)
                {
                    MessageBox.Show("Network Code " + networkCode + " is already in use", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // A result below 1 is treated as a failed insert.
                if (dc.Create_Network(ns) < 1)
                {
                    MessageBox.Show("Unable to add the network!\r\nPlease check the integrity of the Station Database", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to add the network due to a Station Database error\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // Becomes current in the registry directly, without SaveSettings. LoadNetworks then
            // selects it by this code, and other unsaved entries remain unsaved.
            new RegistryManager().NetworkCode = networkCode.ToString();
            LoadNetworks();
            return true;
        }

        #region Button Events
        /// <summary>
        /// On a refused entry the dialog stays open with the user's input intact.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (SaveSettings())
            {
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Also fires when rbDirect is chosen, because rbRadio then unchecks, so the button follows
        /// both choices.
        /// </summary>
        private void rbRadio_CheckedChanged(object sender, EventArgs e)
        {
            btnBaseStationSetup.Enabled = rbRadio.Checked;
        }

        private void btnBrowseAquaflex_Click(object sender, EventArgs e)
        {
            // Choosing a file switches to the user-defined database. The path is only validated on
            // save.
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtAquaflexDatabase.Text = openFileDialog.FileName;
                rbAquaflexUser.Checked = true;
            }
        }

        private void btnAddIPEndPoint_Click(object sender, EventArgs e)
        {
            // The result is ignored, since AddIPEndPoint has already shown any message.
            AddIPEndPoint();
        }

        // The setups below read the saved settings, so the dialog's entries are saved first.
        private void btnFieldStationSetup_Click(object sender, EventArgs e)
        {
            // If the save is refused, the child dialog is not opened.
            if (SaveSettings())
            {
                RegistryManager rm = new RegistryManager();
                using (StationDetails sd = new StationDetails(rm.Mode == "1", rm.ComType == CONSTANTS.TCP_IP, _isBaseStationCRCCapable, BaudRate))
                {
                    sd.ShowDialog(this);
                }
            }
        }

        private void btnBaseStationSetup_Click(object sender, EventArgs e)
        {
            if (SaveSettings())
            {
                // The base station dialog is told whether the saved connection is TCP/IP.
                using (frmBaseStationSetup bs = new frmBaseStationSetup(new RegistryManager().ComType == CONSTANTS.TCP_IP))
                {
                    bs.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Nothing is saved first. The list is reloaded afterwards so that edits made in the view
        /// appear.
        /// </summary>
        private void btnNetworkDatabase_Click(object sender, EventArgs e)
        {
            using (frmNetworkDatabaseView nv = new frmNetworkDatabaseView())
            {
                nv.ShowDialog(this);
            }
            // The reload reselects the registry's NetworkCode, discarding any unsaved network
            // choice.
            LoadNetworks();
        }
        #endregion
    }
}
