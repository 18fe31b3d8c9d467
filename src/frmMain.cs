/*
 * Runs the main window of a tray application that downloads sensor data from field stations on a
 * schedule and reports problems found along the way. The constructor shows a splash dialog whose
 * Complete event decides whether CRC messaging can be used, loads thresholds and intervals from
 * the registry (writing defaults back when they are missing), and arms two System.Timers timers:
 * one fires at a set minute past the hour for the normal download, the other drives a repeating
 * fast mode that a normal download can switch on. Both timer handlers run on pool threads, share
 * the _isDownloading flag with the UI handlers and the status check, and reach the window only
 * through BeginInvoke or an InvokeRequired test. A Windows Forms timer that runs only in radio
 * mode checks the station database for overdue stations, stopped logging and clock errors and
 * shows them in a warning box. Download problems go to the LogManager and then either to an email
 * sent on a BackgroundWorker or to the warning box.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using CyveVo.SensorData;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using System.Collections;
using Microsoft.Win32;
using System.Net.Mail;
using System.Net;
using System.Data.Common;
#endregion


namespace CyveVo
{
    /// <summary>
    /// Main form: owns both download timers, the status-check timer, the warning boxes and the
    /// email worker, and keeps the download settings the timers read on each run.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created in the constructor with the debug listener; the constructor fills its thresholds
        /// from the registry, and each download copies the current registry values into it again
        /// before handing it to the station manager.
        /// </summary>
        public CyveVo.Library.LogManager errorManager;

        # region global private members

        /// <summary>
        /// Replaced by a new manager at the start of every normal download; the finally block of
        /// that download reads its StartFastDownloadMode flag to choose between fast mode and the
        /// hourly schedule.
        /// </summary>
        SensorData.StationDataManager _stationManager;
        /// <summary>
        /// The trace listener whose type name is DebugTraceListener, found in the constructor;
        /// every progress and error line in this form is written to it.
        /// </summary>
        TraceListener _debugListener;

        /// <summary>
        /// Debug and serial windows are created once with the form and only shown or hidden by the
        /// toolbar buttons; closing the form closes and disposes both.
        /// </summary>
        private frmDebugWindow _debug = new frmDebugWindow();
        private frmSerialWindowView _serial = new frmSerialWindowView();
        /// <summary>
        /// Warning box for download and email problems; ActiveWarningMessage replaces it with a new
        /// instance whenever it has been disposed.
        /// </summary>
        private WarningMessageBox _warningMessageBox = new WarningMessageBox();
        /// <summary>
        /// Separate warning box used only by the status check, so its summary does not overwrite a
        /// download warning.
        /// </summary>
        private WarningMessageBox _warnLastDownloadDate = new WarningMessageBox();    
    
        /// <summary>
        /// True for radio mode, false for direct mode; set from the registry Mode value ("1"
        /// becomes true, "0" false) and changed later by the configuration dialog through
        /// config_OnChange.
        /// </summary>
        private bool _isRadioMode;
        /// <summary>
        /// Set for the whole of a normal or fast download, which run on timer threads; the status
        /// check, the configuration button, manual downloads and closing all read it to avoid
        /// overlapping a running download.
        /// </summary>
        private bool _isDownloading;
        /// <summary>
        /// True while the fast timer, not the hourly timer, owns the schedule; the configuration
        /// button uses it to decide whether to restart the hourly timer afterwards.
        /// </summary>
        private bool _isFastDownloadMode;

        /// <summary>
        /// System.Timers timers, so their Elapsed handlers run on thread-pool threads rather than
        /// the UI thread; each handler disables its own timer while it works.
        /// </summary>
        private System.Timers.Timer _sensorDownload, _fastDownload;
        /// <summary>
        /// Set by downloadNow and cleared after the next normal download, so only the run that
        /// follows a button press is passed to the station manager as manual.
        /// </summary>
        private bool _isManualDownload;

        private const string TEXT_MODE_RADIO = "Radio Mode";
        private const string TEXT_MODE_DIRECT = "Direct Mode";
        /// <summary>
        /// Set only in splash_complete, when the base station reports a minor version of at least
        /// the base-station minimum; passed to every station and fast download run and to the
        /// configuration dialog.
        /// </summary>
        private bool _isBaseStationCRCCapable;
        /// <summary>
        /// Baud rate handed to each new station manager; starts at "9600" and takes whatever the
        /// configuration dialog reports when it closes.
        /// </summary>
        string _baudRate;

        /// <summary>
        /// Minimum field-station minor version for CRC messages, compared against in
        /// useCRCcomsMode.
        /// </summary>
        private const int _minMinorSWVersionFieldStationCRCMode = 40;//Old units have "AA" in place of this
        /// <summary>
        /// Minimum base-station minor version for CRC messages, compared against the version the
        /// splash screen reports.
        /// </summary>
        private const int _minMinorSWVersionBaseStationCRCMode = 30;


        /// <summary>
        /// CRC messaging needs both ends to qualify: with a capable base station, minor version 40
        /// returns true and 39 returns false; without a capable base station the result is false
        /// for any version.
        /// </summary>
        public static bool useCRCcomsMode(int fieldStationSWMinorVersion, bool isBaseStationCRCCapable)
        {
            if ((isBaseStationCRCCapable) && (fieldStationSWMinorVersion >= _minMinorSWVersionFieldStationCRCMode))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Handler for the splash screen's Complete event, raised while the splash dialog is shown
        /// modally from the constructor, so the CRC flag is settled before any timer is created.
        /// </summary>
        public void splash_complete(Object sender, EventArgs e)
        {
            RegistryManager rm = new RegistryManager();
            try
            {
                // A failed cast leaves sargs null, and the resulting exception is swallowed by the
                // empty catch below, leaving CRC mode off.
                splashArgs sargs = e as splashArgs;

                // On failure the warning is shown from a new thread after a short sleep, so the
                // modal splash can finish closing instead of waiting behind the message box.
                if (!sargs.success)
                {
                    //show a message in a new thread so splash closes ok
                    new Thread(() => {
                        Thread.Sleep(100);
                        MessageBox.Show("Warning: A base station is not connected to this computer. If a base is now connected, CRC message protocol will be disabled until Cyvevo Manager is restarted\n", "Setting Up Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }).Start();
                }
                else
                {
                    // The base version is only examined in radio mode (registry Mode "1") and when
                    // a version string was reported; for example "1.32" gives minor 32, which is
                    // at least 30, so CRC mode is turned on.
                    if ((sargs.version != "") && (rm.Mode == "1"))
                    {
                        // A version without a dot makes the index fail, and non-numeric text makes
                        // int.Parse throw; both land in the empty catch and leave CRC mode off.
                        string minorVersionText = sargs.version.Split('.')[1]; //check it is OK as could have come from the loaders

                        int swVerNumberMinor = int.Parse(minorVersionText); //must be running a full app now 
                        
                        if (swVerNumberMinor >= _minMinorSWVersionBaseStationCRCMode)
                            _isBaseStationCRCCapable = true;
                    }
                }
            }
            catch{}
        }
          

        // Station manger process
        public int _stationNumberOnlyOne = -1;
        public List<String> _stationClockOutError = new List<String>();


        #endregion

        /// <summary>
        /// Sets up the form in a fixed order: designer controls, the modal splash (which may set
        /// the CRC flag), the debug listener, the LogManager, the two download timers, registry
        /// settings, and finally the status-check timer.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            //################
            //## SPLASH SCREEN #
            //#################
            Splash splash = new Splash();
            
            //added a splashargs so main can varify the base station is in place or not
            splash.Complete += new EventHandler(splash_complete);
            // ShowDialog blocks until the splash closes, so splash_complete has already run when
            // the next line executes.
            splash.ShowDialog();
            
            // Picks the listener by its type name; if none matches, _debugListener stays null, and
            // the LogManager and every later WriteLine receive that null.
            foreach (TraceListener tl in Trace.Listeners)
            {
                if (tl.GetType().Name == "DebugTraceListener")
                    _debugListener = tl;
            }

            //set up error manager
            errorManager = new LogManager(_debugListener);

            // Sensor data donwload
            _sensorDownload = new System.Timers.Timer();
            // The normal download timer: each Elapsed runs ProcessFieldStationData on a pool
            // thread; its interval is set below only when the registry gives a positive download
            // interval.
            _sensorDownload.Elapsed += new System.Timers.ElapsedEventHandler(ProcessFieldStationData);

            // The fast download timer: AutoReset is on, but ProcessFastDownload disables it as
            // soon as it fires, and SetupNextFastDownload re-arms it after each pass.
            _fastDownload = new System.Timers.Timer();
            _fastDownload.Elapsed += new System.Timers.ElapsedEventHandler(ProcessFastDownload);
            _fastDownload.AutoReset = true;

            RegistryManager rm = new RegistryManager();

            // The registry stores the mode as "0" or "1"; any non-zero number gives radio mode,
            // and text that is not a number makes Convert.ToInt32 throw here.
            _isRadioMode = Convert.ToBoolean(Convert.ToInt32(rm.Mode));

            //catch a lack of registry values & set defaults
            if(!int.TryParse(rm.MaxHoursOutStationDownload, out errorManager.maxStationDownloadHoursOut))
            {
                errorManager.maxStationDownloadHoursOut = 72;
                rm.MaxHoursOutStationDownload = errorManager.maxStationDownloadHoursOut.ToString();
            }

            if (!int.TryParse(rm.MaxWarningsPerStation, out errorManager.maxWarningLogs))
            {
                errorManager.maxWarningLogs = 3;
                rm.MaxWarningsPerStation = errorManager.maxWarningLogs.ToString();
            }

            if (!int.TryParse(rm.HoursBetweenEmails, out errorManager.hoursBetweenEmails))
            {
                errorManager.hoursBetweenEmails = 24;
                rm.HoursBetweenEmails = errorManager.hoursBetweenEmails.ToString();
            }

            if (!double.TryParse(rm.MinStationBattVoltage, out errorManager.lowBattThreshold))
            {
                errorManager.lowBattThreshold = 11.5;
                rm.MinStationBattVoltage = "11.5";
            }

            // 65535 is the largest value a 16-bit unsigned counter can hold.
            if (!double.TryParse(rm.MaxExpectedPulseCount, out errorManager.maxCyvevoPulseCount))
            {
                errorManager.maxCyvevoPulseCount = 65535;
                rm.MaxExpectedPulseCount = errorManager.maxCyvevoPulseCount.ToString();
            }


            String minutesPastHour = "", downloadIntervalHours, displaySetting;
            // With no minutes value stored, the download runs 5 minutes past the hour and "5" is
            // written back to the registry.
            if (rm.DownloadIntervalMinutes == null)
            { 
                rm.DownloadIntervalMinutes = "5";
                minutesPastHour = "5";
            }
            else
                minutesPastHour = rm.DownloadIntervalMinutes;

            // Only "0" and "1" get the singular "min"; for example "5" displays as "5 mins past
            // hour".
            if ((minutesPastHour == "1")  || (minutesPastHour == "0")) 
                displaySetting = minutesPastHour + " min past hour";
            else
                displaySetting = minutesPastHour + " mins past hour";


            
            downloadIntervalHours = rm.DownloadInterval;
            string hr = " hours - ";

            // Convert.ToInt32 of a null registry value gives 0, which takes the else branch and
            // asks for configuration, leaving the download timer off.
            if (Convert.ToInt32(downloadIntervalHours) > 0)
            {
                try
                {
                    // The first download is scheduled for the configured minute past the coming
                    // hour; GetTimeToNextHour throws when the minutes value is not a number, which
                    // lands in the catch below.
                    _sensorDownload.Interval = GetTimeToNextHour();
                    _sensorDownload.AutoReset = true;
                    _sensorDownload.Enabled = true;
                }
                catch
                {
                    MessageBox.Show("Unable to determine the correct time for the scheduled download\r\nPlease check the PC time", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Builds the interval label text, for example "8 hours - 5 mins past hour"; only
                // the value "1" uses the singular "hour".
                if (downloadIntervalHours == "1")
                    hr = " hour - ";

                tsl_DownloadInterval.Text += " " + downloadIntervalHours + hr + displaySetting;
                if (_isRadioMode)
                {
                    tsl_Mode.Text = TEXT_MODE_RADIO;
                }
                else
                {
                    tsl_Mode.Text = TEXT_MODE_DIRECT;
                    _sensorDownload.Enabled = true;
                }

                tss_ComPortUsed.Text = rm.ComType;
            }
            else
            {
                MessageBox.Show("Please Configure this Application correctly\r\nThe next Download Interval needs to be set", "Registry Set-up ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The status check is scheduled even when no download interval is set, but
            // SetTheStatusTimer only starts it in radio mode.
            SetTheStatusTimer();

            // GC.KeepAlive keeps these objects reachable up to this point of the constructor.
            GC.KeepAlive(_sensorDownload);
            GC.KeepAlive(_fastDownload);
            GC.KeepAlive(_warningMessageBox);

            // Starting baud rate for station managers until the configuration dialog returns
            // another value.
            _baudRate = "9600";
        }

        /// <summary>
        /// Sends one warning and one error through the LogManager with email forced on, to exercise
        /// both paths.
        /// </summary>
        private void TestErrorMessage()
        {
            errorManager.SendViaEmail = true;
            errorManager.SetMessage("Test warning", MessageLevel.Warning);
            errorManager.SetMessage("Test error", "ERROR SUBJECT TEST", MessageLevel.Error);
        }

        /// <summary>
        /// Station manager progress events arrive on the download's pool thread;
        /// UpdateStatusMessage moves them to the UI thread.
        /// </summary>
        private void StationManager_OnUpdated(string message)
        {
            UpdateStatusMessage(message);
        }

        /// <summary>
        /// Writes into statusStrip1.Items[4], which is tsl_Status because of the order items are
        /// added in InitializeComponent; reordering the status strip changes which label this
        /// writes.
        /// </summary>
        private void UpdateStatusMessage(string message)
        {
            MethodInvoker methodInvoker = null;

            if (statusStrip1.InvokeRequired)
            {
                // Executed on Download's thread
                if (methodInvoker == null)
                {
                    // BeginInvoke queues the change on the UI thread and returns at once, so a
                    // download thread never waits for the window.
                    methodInvoker = delegate
                    {
                        statusStrip1.Items[4].Text = message;
                    };
                }

                BeginInvoke(methodInvoker);
            }
            else
            {
                // Executed on Main's thread.
                statusStrip1.Items[4].Text = message;
            }
        }


        private void FastDownload_Updated(string message)
        {
            UpdateStatusMessage(message);
        }

        /// <summary>
        /// Raised by the configuration dialog when the user switches mode; the status check is
        /// rescheduled so it runs only in radio mode.
        /// </summary>
        private void config_OnChange(bool isRadioMode)
        {
            _isRadioMode = isRadioMode;
            SetTheStatusTimer();
        }

        /// <summary>
        /// Schedules the status check for 45 minutes past the hour two hours ahead: at 10:20 the
        /// target is 12:45, a wait of 2 h 25 min. The wait therefore lies between 1 h 45 min and 2
        /// h 45 min; hours past 23 simply form a TimeSpan longer than a day.
        /// </summary>
        private void SetTheStatusTimer()
        {
            // Stopping first means the new interval starts counting from now, and in direct mode
            // the timer stays stopped.
            tmrStatusChecker.Enabled = false;

            TimeSpan time_of_day = new TimeSpan(DateTime.Now.Hour + 2, 45, 0);
            TimeSpan timeUntilGo = time_of_day.Subtract(DateTime.Now.TimeOfDay);
            double newinterval = (1000 * 3600);

            if (timeUntilGo.TotalMilliseconds > 0)
                newinterval = timeUntilGo.TotalMilliseconds;

            // Logs the wait in whole minutes, for example 145 for the 10:20 case.
            _debugListener.WriteLine("Station database listener set for every " + (int)(newinterval / 1000 / 60) + " minutes");
            // Sets the timer interval to  every n minutes;
            tmrStatusChecker.Interval = (int)newinterval;

            // Only radio mode runs the periodic check; direct mode leaves the timer disabled.
            if (_isRadioMode && !tmrStatusChecker.Enabled)
                tmrStatusChecker.Enabled = true;

        }

        /// <summary>
        /// Runs on the UI thread (a Windows Forms timer), so it can show warning boxes directly.
        /// The timer is stopped while it works and rescheduled at the end, after five minutes if a
        /// download is running, or after an error.
        /// </summary>
        private void tmrStatusChecker_Tick(object sender, EventArgs e)
        {
            tmrStatusChecker.Stop();
            //remove the warning 
            if ((_warningMessageBox != null) && (_warnLastDownloadDate.Visible))
            {
                _warnLastDownloadDate.Visible = false;
            }

            Console.WriteLine("Timer started - {0}", DateTime.Now);
            _debugListener.WriteLine("Station database last download check started");

            try
            {
                // A running download may be writing the records this check reads, so the check
                // waits for it and tries again in five minutes (see the else branch).
                if (!_isDownloading)
                {
                    DayLightSaving daylightSaving = new DayLightSaving();

                    // Last-record times are compared against this daylight-saving adjusted local
                    // time rather than DateTime.Now.
                    DateTime localTime = daylightSaving.LocalAdjustedTime;

                    string messageSummary = string.Empty;
                    string logMessage = string.Empty;

                    RegistryManager rm = new RegistryManager();

                    int hourDownloadInterval;
                    bool convertHourDownloadInterval = int.TryParse(rm.DownloadInterval, out hourDownloadInterval);

                    
                    DatabaseControl dbControl = new DatabaseControl();

                    if (convertHourDownloadInterval)
                    {
                        ArrayList stationLastRecordTimes = dbControl.Read_StationLastRecordTime();
                        int allowedDownloadHourDiff = 0;


                        // Maps the configured download interval in hours to how old a station's
                        // last record may be before it is reported: 1 h allows 6, 4 h allows 16, 8
                        // h allows 32, and 24 h or any other value allows 96.
                        switch (hourDownloadInterval)
                        {
                            case 1:
                                allowedDownloadHourDiff = 6;
                                break;
                            case 4:
                                allowedDownloadHourDiff = 16;
                                break;
                            case 8:
                                allowedDownloadHourDiff = 32;
                                break;
                            case 24:
                            default:
                                allowedDownloadHourDiff = 96;
                                break;
                        }

                        // If we have a list of Stations, then check that they have been downloaded OK
                        if (stationLastRecordTimes != null)
                        {       
                            foreach (StationLastRecordTime lastRecordTimesStation in stationLastRecordTimes)
                            {
                                
                                DateTime stationDownloadDate;
                                // The last-record value is turned to text and parsed again; a
                                // station whose text does not parse as a date is skipped without a
                                // message.
                                bool stationDownloadDateParsed = DateTime.TryParse(lastRecordTimesStation.LastRecordTime.ToString(), out stationDownloadDate);
                                
                                //a newly set up branch has no data yet - thus need a blank check
                                if (lastRecordTimesStation.LastRecordTime.ToString().Length != 0)
                                {
                                    if (stationDownloadDateParsed)
                                    {

                                        // Only a last record earlier than now is aged; a record
                                        // dated in the future means the PC clock is behind, which
                                        // gets the clock message in the else branch.
                                        if (stationDownloadDate.CompareTo(localTime) == -1)
                                        {

                                            TimeSpan hourSpan = localTime.Subtract(stationDownloadDate);

                                            // Example: with a 4-hour interval, a last record 20
                                            // hours old exceeds 16 and is reported as "20 hours";
                                            // a record 15 hours old is not.
                                            if (hourSpan.TotalHours > allowedDownloadHourDiff)
                                            {
                                                string networkMessage = string.Empty;

                                                // In TCP/IP mode the message names the station's
                                                // network; a network code of 0 or below keeps the
                                                // "(unkown network)" text.
                                                if (rm.ComType == "TCP/IP")
                                                {
                                                    networkMessage = ", (unkown network)";

                                                    if (lastRecordTimesStation.NetworkCodeNumber > 0)
                                                    {
                                                        QuickUtilities qu = new QuickUtilities();
                                                        NetworkSettings network = qu.GetNetworkSettings(lastRecordTimesStation.NetworkCodeNumber);

                                                        networkMessage = ", on IP Network " + network.NetworkName;
                                                    }

                                                }

                                                // The same text goes into the on-screen summary with
                                                // a line break and into the LogManager as an error
                                                // without one.
                                                messageSummary += "Station " + lastRecordTimesStation.StationNumber + ", " + lastRecordTimesStation.StationName + networkMessage + " has not had any data downloads in the last " + Convert.ToInt32(hourSpan.TotalHours).ToString() + " hours" + Environment.NewLine;
                                                logMessage = "Station " + lastRecordTimesStation.StationNumber + ", " + lastRecordTimesStation.StationName + networkMessage + " has not had any data downloads in the last " + Convert.ToInt32(hourSpan.TotalHours).ToString() + " hours";
                                                errorManager.SetMessage(logMessage, MessageLevel.Error);

                                                double minVoltageSetting;
                                                // A registry value that will not parse leaves
                                                // minVoltageSetting at 0, so no battery reading
                                                // below zero, and therefore no warning, results.
                                                double.TryParse(rm.MinStationBattVoltage, out minVoltageSetting);

                                                // Battery voltage is only checked for stations
                                                // already reported as overdue.
                                                if (lastRecordTimesStation.BatteryVoltage < minVoltageSetting)
                                                {
                                                    messageSummary = messageSummary + "Station " + lastRecordTimesStation.StationNumber + ", " + lastRecordTimesStation.StationName + networkMessage + " Low battery voltage detected" + Environment.NewLine;
                                                    logMessage = "Station " + lastRecordTimesStation.StationNumber + ", " + lastRecordTimesStation.StationName + networkMessage + " Low battery voltage detected";
                                                    errorManager.SetMessage(logMessage, MessageLevel.Error);
                                                }

                                            }
                                        }
                                        else
                                        {
                                            messageSummary = messageSummary + "Check your PC's clock time, it is out of sync with the Aquaflex data";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An unreadable download interval skips the per-station age check entirely
                        // but still runs the logging and clock checks below.
                        messageSummary = messageSummary + "Problem encounted trying to retrieve the download interval from the registry";
                    }

                    // Check to see if any Stations have stopped logging
                    {
                        // Every station with a number above zero is checked for stopped logging,
                        // whether or not it is overdue.
                        var sData = dbControl.Read_StationDetails(" StationNumber > 0 ");

                        foreach (DataBlock_FieldStation stationData in sData)
                        {
                            if (!stationData.LoggingStarted)
                            {
                                messageSummary = messageSummary + "Station " + stationData.StationNumber + ", " + stationData.StationName + " Logging has stopped  " + Environment.NewLine;
                            }
                        }

                        // A download on a timer thread clears and fills the list: it is locked.
                        lock (_stationClockOutError)
                        {
                            // The clock-error strings were collected by the most recent download
                            // into this same list object.
                            foreach (String s in _stationClockOutError)
                            {
                                messageSummary = messageSummary + s + Environment.NewLine;
                            }
                        }


                    }

                    // The summary is logged to the debug listener and shown only when the registry
                    // WarningBoxEnabled value is "On"; otherwise the errors set above are the only
                    // record of the check.
                    if ((messageSummary.Length > 0) && (rm.WarningBoxEnabled == "On"))
                    {

                            _debugListener.WriteLine("$" + messageSummary);

                        // The status box is recreated if it was closed and disposed, since a
                        // disposed form cannot be shown again.
                        if ((_warnLastDownloadDate == null) || (_warnLastDownloadDate.IsDisposed))
                        {
                            _warnLastDownloadDate = new WarningMessageBox();
                        }

                        // The earlier text is cleared before the new summary is set, so each check
                        // shows only its own findings.
                        _warnLastDownloadDate.MessageClear();
                        _warnLastDownloadDate.Message = messageSummary;
                        _warnLastDownloadDate.Visible = true;
                    }


                    // Rescheduling happens after a completed check, and in the catch below after
                    // a failed one.
                    SetTheStatusTimer();

                }
                else
                {
                    // A check that meets a running download is retried five minutes later instead
                    // of waiting for the next regular slot.
                    tmrStatusChecker.Interval = 1000 * 60 * 5; // 5 mins
                    tmrStatusChecker.Start();
                }

            }
            catch (Exception msgError)
            {
                _debugListener.WriteLine(msgError.Message);
                // After any error the next regular slot is scheduled, so one failure does not stop
                // the checks.
                SetTheStatusTimer();
            }
        }

        /// <summary>
        /// Turns the registry download interval in hours into milliseconds until the next slot via
        /// DateTime_NextDownload; returns -1 when the value does not parse or the calculation
        /// throws (the latter also shows a message box).
        /// </summary>
        private double GetDownloadInterval()
        {
            double interval = -1;

            try
            {
                RegistryManager rm = new RegistryManager();
                int hourDownloadInterval = 0;
                bool convertHourDownloadInterval = int.TryParse(rm.DownloadInterval, out hourDownloadInterval);

                if (convertHourDownloadInterval)
                {
                    // The hours are passed as minutes: 4 hours becomes 240, one of the cases
                    // DateTime_NextDownload handles.
                    interval = this.DateTime_NextDownload(hourDownloadInterval * 60).TotalMilliseconds;
                }
                else
                {
                    interval = -1;
                }

            }
            catch (Exception)
            {
                MessageBox.Show("Problem determining the download interval - cannot continue with the download", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            return interval;
        }

        #region Fast download process
        //  Designed so that the fast download process has a 60 sec interval
        //  and the sensor data download has an interval of configured time-normally  
        //  60 minutes plus 5 mins.
        //  ProcessFastDownload routine determines the field station that initiates
        //  the fast download process then a re-occuring cycle executes until there 
        //  are no field stations constituting the fast download process
        private void ProcessFastDownload(object source, System.Timers.ElapsedEventArgs e)
        {
            // Raised on a pool thread by the fast timer. The flag makes the status check,
            // configuration and manual downloads wait, and the timer is disabled so it cannot fire
            // again while this pass runs.
            _isDownloading = true;
            _fastDownload.Enabled = false;

            try
            {
                //catch first attmept to download - retry if needed
                if (ProcessFastDownloadStart(1))
                    ProcessFastDownloadStart(2);
            }
            catch (Exception er)
            {
                // Errors escaping both attempts, such as the exception from SetupNextFastDownload
                // when no fast interval is configured, end up in this message box shown from the
                // pool thread.
                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Cleared in finally so a failed pass does not block later downloads, the status
                // check or configuration.
                _isDownloading = false;
            }
        }

        /// <summary>
        /// Runs the same two-attempt fast download as the timer, but on the UI thread and without
        /// setting _isDownloading.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            //This is an event handler for the tool button which is not visible
            //normally, it was provided to manually activate the fast download process
            //for testing, now it is implemented for this purpose

            _fastDownload.Enabled = false;

            try
            {
                //catch first attmept to download - retry if needed
                if (ProcessFastDownloadStart(1))
                    ProcessFastDownloadStart(2);
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// One fast download pass. On success it sends frost alerts for the stations it returns and
        /// schedules either the next fast pass or the next hourly download. It returns true only
        /// when this first attempt failed and should be retried.
        /// </summary>
        private bool ProcessFastDownloadStart(int attempt)
        {
            FastDownloadManager fm = new FastDownloadManager();
            // Fast mode is marked on at the start; it is cleared only when the manager reports
            // that fast mode can end.
            _isFastDownloadMode = true;
            _fastDownload.Enabled = false;

            bool doRetry = false;

            try
            {
                
                _debugListener.WriteLine("$Fast download process started");

                // Executed on Fast thread
                if (_warningMessageBox.InvokeRequired)
                {

                    MethodInvoker methodInvoker = delegate
                    {
                        DeactiveWarningMessage();
                    };

                    BeginInvoke(methodInvoker);
                }
                else
                {
                    // Executed on Main's thread.
                    DeactiveWarningMessage();
                }

                // Progress messages from the fast manager go to the status bar through the same
                // thread-aware path as normal downloads.
                fm.Updated += new ProcessUpdate(FastDownload_Updated);

                
                // The base station's CRC capability is passed on; per-station decisions can use
                // useCRCcomsMode with each station's version.
                fm.Process(_isBaseStationCRCCapable);

                ArrayList _fastModeStations = fm.FieldStations;

                if (_fastModeStations != null)
                {
                    // Alerts are sent whenever the manager returned a station list, even an empty
                    // one reaches PrepareToSendFrostAlerts_ToEmail, which does nothing for zero
                    // stations.
                    PrepareToSendFrostAlerts_ToEmail(_fastModeStations);
                }

                // When fast mode continues, only the fast timer is re-armed; otherwise the hourly
                // timer is re-pointed at the next configured minute and enabled, handing the
                // schedule back to normal downloads.
                if (fm.ContinueFastDownloadMode)
                {
                    _isFastDownloadMode = true;
                    // The next fast download interval - if required.
                    SetupNextFastDownload();
                }
                else
                {
                    _debugListener.WriteLine("$Leaving fast download process");
                    _sensorDownload.Interval = GetTimeToNextHour();
                    if (!_sensorDownload.Enabled)
                        _sensorDownload.Enabled = true;
                    _isFastDownloadMode = false;
                }

                _debugListener.Flush();
            }
            catch (Exception msgError)
            {
                MethodInvoker methodInvoker = null;

                // doRetry is true on the first attempt and false on the second, so a second
                // failure takes the reporting path below.
                doRetry = true;
                if (attempt == 2)
                    doRetry = false;//only try twice

                // A "duplicate records" failure is not retried or reported: the next fast pass is
                // scheduled and false is returned at once.
                if (msgError.Message == "duplicate records")
                {
                    SetupNextFastDownload();
                    fm.Dispose();
                    return false;
                }
                
                // Only the last attempt reports: it sends alerts for any stations gathered before
                // the failure and shows the error in the warning box.
                if (!doRetry)
                {
                    ArrayList _fastModeStations = fm.FieldStations;

                    if (_fastModeStations != null)
                    {
                        PrepareToSendFrostAlerts_ToEmail(_fastModeStations);
                    }

                    // Executed on Fast thread
                    if (_warningMessageBox.InvokeRequired)
                    {
                        if (methodInvoker == null)
                        {
                            methodInvoker = delegate
                            {
                                ActiveWarningMessage(msgError.Message);
                            };
                        }

                        BeginInvoke(methodInvoker);
                    }
                    else
                    {
                        // Executed on Main's thread.
                        ActiveWarningMessage(msgError.Message);
                    }

                    // The next fast download interval - or next hour.
                    SetupNextFastDownload();
                    
                }
            }

            // The duplicate-records path disposes the manager before it returns.
            fm.Dispose();

            // True asks the caller for the second attempt; after a failed first attempt nothing is
            // reported or scheduled here, leaving that to the retry.
            return doRetry;
        }
        //send frost alerts via email & also by txt for mobile phones
        private void PrepareToSendFrostAlerts_ToEmail(ArrayList stations)
        {
            // An empty list sends nothing; otherwise one frost email covering all the listed
            // stations is handed to the email worker.
            if (stations.Count > 0)
            {               
                EmailEngine ee = new EmailEngine("sender@alerts.example", "", true);
                ee.FrostMonitorStations = stations;
                RegistryManager rm = new RegistryManager();

                // The recipient comes from the registry's frost-alert mobile phone setting, not
                // from the client email address used for download warnings.
                ee.ToEmailAddress = rm.FrostAlertMobilePhoneNumber;
                _debugListener.WriteLine("Sending email - text and voice messages");
                RunEmailWorker(ee);
            }
        }

        /// <summary>
        /// Arms the fast timer for the configured number of minutes from now and shows the time of
        /// the next pass in the status bar, for example "14:32:10, Fast Mode".
        /// </summary>
        private void SetupNextFastDownload()
        {
            double interval = this.NextFastDownloadInterval();
            // Zero is the sentinel NextFastDownloadInterval returns for an unreadable registry
            // value; a stored "0" gives the same result and also suspends fast mode by throwing.
            if (interval == 0)
            {
                throw new Exception("Unable to set the next download interval for the fast download process\r\nFast download has been suspeneded");
            }

            // Setting Interval before Enabled makes the full wait start from now;
            // System.Timers.Timer rejects a negative or zero interval with an exception.
            _fastDownload.Interval = interval;
            String iv = String.Format("{0:T}", DateTime.Now.AddMilliseconds(interval));
            _fastDownload.Enabled = true;
            
            _debugListener.WriteLine("Continue in fast download mode, next download at " + iv);
            UpdateStatusMessage(iv + ", Fast Mode");
        }

        /// <summary>
        /// Reads the fast interval in minutes from the registry and returns it in milliseconds, for
        /// example "2" gives about 120000; returns 0 when the value is not a whole number.
        /// </summary>
        private double NextFastDownloadInterval()
        {
            RegistryManager rm = new RegistryManager();
            int minuteDownloadInterval = 0;

            // Set-up next interval - however long it is...
            bool convertMinuteDownloadInterval = int.TryParse(rm.FastDownloadInterval, out minuteDownloadInterval);

            if (convertMinuteDownloadInterval)
            {
                // The result is the difference of two DateTime.Now readings, so it can differ from
                // minutes × 60000 by the few ticks between them.
                DateTime d = DateTime.Now.AddMinutes(minuteDownloadInterval);
                TimeSpan ts = d.Subtract(DateTime.Now);
                return ts.TotalMilliseconds;
            }

            return 0.0;
        }

        #endregion  Fast download process

        // This sets the time for the next download process
        private double GetTimeToNextHour()
        {
            RegistryManager rm = new RegistryManager();
            // A missing registry value converts to 0, meaning the top of the hour; text that is
            // not a number throws, which callers either catch or let escape.
            int minuteDownloadInterval = Convert.ToInt32(rm.DownloadIntervalMinutes);

            DateTime nowTime = DateTime.Now;


            DateTime nextTime = DateTime.Now;
            // Seconds and milliseconds are stripped so the target falls exactly on the minute,
            // while nowTime keeps them for the subtraction.
            nextTime = nextTime.AddSeconds(-1 * nextTime.Second);
            nextTime = nextTime.AddMilliseconds(-1 * nextTime.Millisecond);

            // A minute equal to the target moves to the next hour, so a download running at 10:05
            // is not rescheduled for 10:05 again.
            if (nextTime.Minute >= minuteDownloadInterval)
                nextTime = nextTime.AddHours(1);

            nextTime = nextTime.AddMinutes(-1 * nextTime.Minute + minuteDownloadInterval);

            TimeSpan ts = nextTime - nowTime;

            // A negative result is logged as a warning to the debug listener before being
            // returned.
            if(ts.TotalMilliseconds < 0)
            {
                _debugListener.WriteLine("WARNING: NEGATIVE TIME TO NEXT DOWNLOAD CALCULATED!");
                ts.Negate();
            }

            return ts.TotalMilliseconds;
        }

        /// <summary>
        /// Raised on a pool thread when the hourly timer (or the 500 ms manual trigger) fires. The
        /// timer is disabled so it cannot re-enter while the download runs, then re-enabled and its
        /// interval reset to the next configured minute.
        /// </summary>
        private void ProcessFieldStationData(object source, System.Timers.ElapsedEventArgs e)
        {
            _sensorDownload.Enabled = false;

            DownloadSensorDataProcess();

            // The manual flag applies only to the download just finished; the next scheduled run
            // is automatic.
            _isManualDownload = false;
            _sensorDownload.Enabled = true;
            // Setting Interval on an already enabled System.Timers.Timer restarts its count, so
            // the next firing follows the new interval rather than the 500 ms manual one.
            _sensorDownload.Interval = GetTimeToNextHour();
            GC.KeepAlive(_stationManager);
        }

        /// <summary>
        /// One normal download: hides old warnings, builds a new station manager sharing the
        /// clock-error list, loads error-reporting settings, runs the download, turns its logs into
        /// a message for email or the warning box, and in radio mode chooses fast mode or the
        /// hourly schedule.
        /// </summary>
        private void DownloadSensorDataProcess()
        {
            // Cleared only in finally, so every exit releases the status check, configuration and
            // manual downloads.
            _isDownloading = true;

            string msg = string.Empty;

            RegistryManager rm = new RegistryManager();

            try
            {
                // Executed on Download's thread, 
                this.BeginInvoke(new MethodInvoker(
                     delegate
                         {
                             DeactiveWarningMessage();
                         }));

                _debugListener.WriteLine("$Download process started");
                UpdateStatusMessage("Data being downloaded");

                // The clock-error list is shared by reference with the new manager and read later
                // by the status check, so it is cleared before each run, under the check's lock.
                lock (_stationClockOutError)
                    _stationClockOutError.Clear();
                // The manager receives the same list object as _stationClockOutError and fills it
                // during Process; the status check reads it under the same lock.
                _stationManager = new SensorData.StationDataManager(_isRadioMode, _stationClockOutError, _baudRate);

                _stationManager.Updated += new ProcessUpdate(StationManager_OnUpdated);

                // Registry values are read again each run so changes made in configuration apply
                // to the next download; a non-numeric value makes Int32.Parse throw, which is
                // shown as a download anomaly below.
                if (errorManager != null)
                {
                    errorManager.hoursBetweenEmails = Int32.Parse(rm.HoursBetweenEmails);
                    errorManager.maxWarningLogs = Int32.Parse(rm.MaxWarningsPerStation);
                    errorManager.maxStationDownloadHoursOut = Int32.Parse(rm.MaxHoursOutStationDownload);
                    errorManager.emailSendAddress = rm.ClientsEmailAddress;
                    errorManager.emailSubjectName = rm.NameInEmailSubject;
                    errorManager.SendViaEmail = rm.AllowToSendEmail;
                }
                else
                {
                    //shouldn't happen as created on app load up - but just in case
                    errorManager = new LogManager(_debugListener);
                    errorManager.hoursBetweenEmails = Int32.Parse(rm.HoursBetweenEmails);
                    errorManager.maxWarningLogs = Int32.Parse(rm.MaxWarningsPerStation);
                    errorManager.maxStationDownloadHoursOut = Int32.Parse(rm.MaxHoursOutStationDownload);
                    errorManager.emailSendAddress = rm.ClientsEmailAddress;
                    errorManager.emailSubjectName = rm.NameInEmailSubject;
                    errorManager.SendViaEmail = rm.AllowToSendEmail;
                }

                _stationManager.erManager = errorManager;
                GC.KeepAlive(_stationManager);

                // _stationNumberOnlyOne limits the run to one station, with -1 meaning all; it is
                // reset straight after so the selection applies to one download only.
                _stationManager.Process(_isManualDownload, _stationNumberOnlyOne, _isBaseStationCRCCapable);                
                _stationNumberOnlyOne = -1; 

                // TCP/IP downloads keep logs per network, while serial downloads keep a single
                // list; each kind has its own message builder and LogManager call.
                if (rm.ComType == "TCP/IP")
                {
                    if (_stationManager.NetworkProcessLog.Count > 0)
                    {
                        msg = BuildNetworkWarningMessages();
                    }

                    if (_stationManager.NetworkProcessLog.Count > 0)
                    {
                        errorManager.ProcessNetworkMessage(_stationManager.LastNetworkReadName, _stationManager.NetworkProcessLog);
                    }

                }
                else
                {
                    if (_stationManager.ProcessLog.Count > 0)
                    {
                        msg = BuildWarningMessage(_stationManager.ProcessLog);

                    }

                    if (_stationManager.ProcessLog.Count > 0)
                    {
                        errorManager.ProcessNonNetworkMessage(_stationManager.ProcessLog);
                    }
                }


                // A non-empty message is emailed when email is allowed, otherwise shown in the
                // warning box on the UI thread; the email completion handler shows it in the
                // warning box as well.
                if (msg.Length > 0)
                {
                    if (rm.AllowToSendEmail)
                    {
                        EmailEngine ee = new EmailEngine(rm.ClientsEmailAddress, msg, false);
                        RunEmailWorker(ee);
                    }
                    else
                    {
                        // Executed on Main's thread.
                        this.BeginInvoke(new MethodInvoker(
                               delegate
                               {
                                   ActiveWarningMessage(msg);
                               }));
                    }
                }

            }
            catch (Exception error)
            {
                // Executed on Main's thread.
                this.BeginInvoke(new MethodInvoker(
                   delegate
                   {
                       ActiveWarningMessage(error.Message);
                   }));

                UpdateStatusMessage("Download anomaly, please check configuration");
            }
            finally
            {
                _debugListener.WriteLine("$Download process finished");

                // Fast mode starts only in radio mode and only when the station manager asked for
                // it; the first fast pass comes 61 seconds later and the hourly timer is left as
                // it was.
                if (_isRadioMode)
                {
                    if (_stationManager.StartFastDownloadMode)
                    {
                        _isFastDownloadMode = true;
                        _fastDownload.Interval = 61000;
                        String iv = String.Format("{0:T}", DateTime.Now.AddMilliseconds(_fastDownload.Interval));
                        Console.WriteLine("Fast download started, next download " + iv);
                        _debugListener.WriteLine("Fast mode, Next download " + iv);
                        UpdateStatusMessage(iv + ", Fast Mode");
                        if (!_fastDownload.Enabled)
                            _fastDownload.Enabled = true;
                    }
                    else
                    {
                        _sensorDownload.Interval = GetTimeToNextHour();
                    }
                }

                // Clears the status label, overwriting any "Fast Mode" or anomaly text set just
                // before.
                UpdateStatusMessage("");
                _debugListener.Flush();
                _isDownloading = false;
                // The manager is registered for finalization again because it stays referenced by
                // _stationManager until the next download replaces it.
                GC.ReRegisterForFinalize(_stationManager);
            }
        }

        // Build warning message to be sent via Email and/or warning window
        private string BuildWarningMessage(ArrayList processLog)
        {
            string messageText = string.Empty;

            foreach (ArrayList log in processLog)
            {
                string currentMessage = string.Empty;

                // The for-loop's own step adds a line break after every code, because each switch
                // case ends with continue.
                for (int logPtr = 3; logPtr < log.Count; logPtr++, currentMessage += Environment.NewLine)
                {
                    // Codes not listed in the switch add nothing but still add a line break.
                    switch (Convert.ToInt32(((CyveVo.SensorData.LogEntry)log[logPtr]).entryCode))
                    {
                        case DownloadExceptions.UNKNOWN_ERROR:
                            currentMessage = currentMessage + "The download process encountered a problem that it cannot identify\r\nPlease check the logs";
                            continue;

                        case DownloadExceptions.AQUAFLEX_DATA_WRITE:
                            currentMessage = currentMessage + "Unable to add sensor data to Aquaflex database";
                            continue;
                        case DownloadExceptions.CRC_MISMATCH:
                            currentMessage = currentMessage + "The CRC in the Database does not match the Field Station CRC";
                            continue;

                        case DownloadExceptions.CLOCK_RESET_FAIL:
                            currentMessage = currentMessage + "Failed to reset the clock on this station";
                            continue;

                        case DownloadExceptions.DB_ERR_LAST_RECORD_TIME:
                            currentMessage = currentMessage + "Failed to set the download time in the station database";
                            continue;

                        // Logging not set to true
                        case DownloadExceptions.LOGGING_STOPPED:
                            currentMessage = currentMessage + "Logging has stopped";
                            continue;

                        case DownloadExceptions.LOW_BATTERY:
                            currentMessage = currentMessage + "The battery is low - Voltage = " + ((CyveVo.SensorData.LogEntry)log[logPtr]).dataValue;
                            continue;

                        case DownloadExceptions.NO_ACTIVE_STATIONS:
                            currentMessage = currentMessage + "No Field Stations to download data from";
                            continue;
                        
                        case DownloadExceptions.NO_STATION_RESPONSE:
                            // No-response entries add no text, so a station whose only entries are
                            // no-response codes produces just line breaks.
                            currentMessage = (currentMessage == null) ? "" : currentMessage;
                            continue;

                        case DownloadExceptions.NO_STATION_VERSION:
                            currentMessage = currentMessage + "No station version identified - please configure the station before downloading";
                            continue;

                        case DownloadExceptions.START_LOGGING_FAIL:
                            currentMessage = currentMessage + "Unable to start logging on this station";
                            continue;

                        case DownloadExceptions.INTERNET_CONNECTION_DOWN:
                            currentMessage = currentMessage + "Unable to connect to station via TCP/IP";
                            continue;

                        case DownloadExceptions.FIELD_STATION_NO_IP:
                            currentMessage = currentMessage + "You are in TCP/IP mode and need both the IP address and a port number for this Station\r\nPlease set these in the Station Database";
                            continue;

                        case DownloadExceptions.STATION_CLOCK_WRONG:
                            currentMessage = currentMessage + "Warning: The clock in this station differs from the PC clock by at least 10 minutes\r\nPlease check the time of your PC - if this is correct then please contact support";
                            continue;

                        case DownloadExceptions.CORRUPTED_LOGGING_MEMORY:
                            currentMessage = currentMessage + "Warning: The logging memory in this station has become corrupt\r\nPlease contact support";
                            continue;
                    }
                }

                // Removing the line breaks shows whether any real text was added; stations with
                // none, such as no-response only, are left out of the message.
                string wmTest = currentMessage.Replace(Environment.NewLine, "");
                if (wmTest.Length > 0)
                {
                    messageText = messageText + "Station no." + ((CyveVo.SensorData.LogEntry)log[1]).entryCode.ToString() + ", " + ((CyveVo.SensorData.LogEntry)log[2]).entryCode.ToString() + Environment.NewLine + currentMessage + Environment.NewLine;
                }
            }

            return messageText;
        }

        /// <summary>
        /// Builds the TCP/IP warning text from the network log. An entry's value is either a
        /// NetworkSettings, meaning that network's settings are invalid, or an ArrayList of
        /// per-station logs for the network whose code is the entry's key.
        /// </summary>
        private string BuildNetworkWarningMessages()
        {

            string messageText = string.Empty;

            // Entries are told apart by their runtime type name; any other type adds nothing to
            // the message.
            foreach (DictionaryEntry entry in _stationManager.NetworkProcessLog)
            {
                object o = entry.Value;

                //On the occassion that a network has a problem this will be an arraylist with the network settings in it as item 1 & the rest is normal
                //Therefore test the class to see what this arraylist actually has in it

                if (o.GetType().Name == "NetworkSettings")
                {
                    NetworkSettings ns = (NetworkSettings)o;
                    messageText = messageText + "*********************************************" + Environment.NewLine;
                    messageText = messageText + "The  " + ns.NetworkName + " network has invalid settings" + Environment.NewLine;
                    messageText = messageText + "Network code - " + ns.NetworkCodeNumber + Environment.NewLine;
                    messageText = messageText + "IP - " + ns.IPAddress + Environment.NewLine;
                    messageText = messageText + "Port - " + ns.PortNumber.ToString() + Environment.NewLine;
                    messageText = messageText + "Database - " + ns.AquaflexDatabasePath + Environment.NewLine;
                    messageText = messageText + "*********************************************" + Environment.NewLine;

                }
                else if (o.GetType().Name == "ArrayList")
                {
                    ArrayList aL = (ArrayList)o;
                    // The key is the network code number; its settings are looked up again to
                    // print the network's name above its stations' warnings.
                    int key = (int)entry.Key;
                    QuickUtilities qu = new QuickUtilities();
                    NetworkSettings ns = qu.GetNetworkSettings(key);

                    messageText = messageText + "*********************************************" + Environment.NewLine;
                    messageText = messageText + "The  " + ns.NetworkName + "," + ns.NetworkCodeNumber.ToString() + " network" + Environment.NewLine;
                    // The ArrayList has the same per-station layout as the serial process log, so
                    // the same builder is reused.
                    messageText += BuildWarningMessage(aL) ;
                    messageText = messageText + "*********************************************" + Environment.NewLine;
                }


            }

            return messageText;
        }

        /// <summary>
        /// Must run on the UI thread, so callers on timer or worker threads reach it through
        /// BeginInvoke. Nothing is shown when the registry WarningBoxEnabled value is anything but
        /// "On".
        /// </summary>
        private void ActiveWarningMessage(string message)
        {
            RegistryManager rm = new RegistryManager();

            if (rm.WarningBoxEnabled == "On")
            {
                //need a new one cos it seems to get disposed at edn of thread 
                //and we then alkl sorts of issues (thread failure etc)
                if ((_warningMessageBox == null) || (_warningMessageBox.IsDisposed))
                    _warningMessageBox = new WarningMessageBox();

                _warningMessageBox.Message = message;
                _warningMessageBox.Visible = true;
            }
        }

        /// <summary>
        /// Clears and hides the download warning box; it does not touch the separate status-check
        /// box.
        /// </summary>
        private void DeactiveWarningMessage()
        {
            if (_warningMessageBox != null)
            {
                _warningMessageBox.MessageClear();
                if (_warningMessageBox.Visible)
                    _warningMessageBox.Visible = false;
            }
        }
                
        /// <summary>
        /// Timespan from now to the next download slot for an interval in minutes, also shown in
        /// the status bar. Only 60, 240, 480 and 1440 have cases; any other value leaves nextTime
        /// at DateTime's default (1 January of year 1), giving a large negative span.
        /// </summary>
        private TimeSpan DateTime_NextDownload(int minutes)
        {
            int mins = 0;
            DateTime nowTime = DateTime.Now;
            DateTime nextTime = new DateTime();

            TimeSpan datetimeOfNextDownload;
            // Slots are times of day; 24:05 is a span of one day and five minutes, standing for
            // 00:05 of the next day.
            TimeSpan slot1605 = new TimeSpan(16, 5, 0);
            TimeSpan slot0805 = new TimeSpan(8, 5, 0);
            TimeSpan slot2405 = new TimeSpan(24, 5, 0);

            TimeSpan slot0405 = new TimeSpan(4, 5, 0);
            TimeSpan slot1205 = new TimeSpan(12, 5, 0);
            TimeSpan slot2005 = new TimeSpan(20, 5, 0);


            TimeSpan[] slotsEvery8Hours = { slot0805, slot1605, slot2405 };
            TimeSpan[] slotsEvery4Hours = { slot0405, slot0805, slot1205, slot1605, slot2005, slot2405 };

            switch (minutes)
            {

                case 60:


                    // Hourly slot at five past: at 10:20 mins is 45, giving 11:05; at 10:02 it is
                    // 63, reduced to 3, giving 10:05; the current seconds are kept.
                    mins = minutes - nowTime.Minute + 5;
                    if (mins > 60)
                        mins = mins - 60;

                    nextTime = nowTime + new TimeSpan(0, mins, 0);
                    break;

                case (60 * 4):

                    // Takes the first slot later today that lies less than the interval ahead: at
                    // 09:30:00 the 08:05 slot is past and 12:05 is 2 h 35 min ahead, under 240
                    // minutes, so the result is 12:05:01.
                    foreach (TimeSpan td in slotsEvery4Hours)
                    {
                        datetimeOfNextDownload = td.Subtract(nowTime.TimeOfDay);
                        // A time exactly on a slot gives 0 for that slot and a full interval for
                        // the next one, so neither passes the strict tests and nextTime keeps its
                        // default.
                        if ((datetimeOfNextDownload.TotalMinutes > 0) && (datetimeOfNextDownload.TotalMinutes < minutes))
                        {
                            // Only the Hours, Minutes and Seconds parts of the difference are
                            // used, plus one second so the download lands just after the slot.
                            nextTime = nowTime + new TimeSpan(datetimeOfNextDownload.Hours, datetimeOfNextDownload.Minutes, datetimeOfNextDownload.Seconds + 1);
                            break;
                        }

                    }

                    break;


                case (60 * 8):

                    foreach (TimeSpan td in slotsEvery8Hours)
                    {
                        datetimeOfNextDownload = td.Subtract(nowTime.TimeOfDay);
                        if ((datetimeOfNextDownload.TotalMinutes > 0) && (datetimeOfNextDownload.TotalMinutes < minutes))
                        {
                            nextTime = nowTime + new TimeSpan(datetimeOfNextDownload.Hours, datetimeOfNextDownload.Minutes, datetimeOfNextDownload.Seconds + 1);
                            break;
                        }

                    }

                    break;
                case (60 * 24):

                    // The daily slot is 00:05. At 22:00 the difference is 2 h 05 min, so the
                    // result is 00:05:01 the next day; at 00:02 the difference is 1 day 3 min, but
                    // the day part is dropped, giving 00:05:01 the same day.
                    datetimeOfNextDownload = slot2405.Subtract(nowTime.TimeOfDay);
                    nextTime = nowTime + new TimeSpan(datetimeOfNextDownload.Hours, datetimeOfNextDownload.Minutes, datetimeOfNextDownload.Seconds + 1);

                    break;

            }

            // The "f" format shows a full date with a short time.
            UpdateStatusMessage(nextTime.ToString("f"));
            return datetimeOfNextDownload = nextTime.Subtract(nowTime);
        }

        #region Form minimize/restore methods

        /// <summary>
        /// Minimising hides the form so it lives only in the tray; the _restoring flag stops a
        /// Resize raised during FormRestore from hiding it again.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState && !_restoring)
            {
                this.Hide();
            }
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            FormRestore();
        }

        private void tst_Restore_Click(object sender, EventArgs e)
        {
            FormRestore();
        }

        // Under Mono, Show raises Resize while the form is still minimized: it must not hide it again
        private bool _restoring;

        /// <summary>
        /// The flag must be set before Show and cleared only after the window state is back to
        /// Normal, covering every Resize these calls raise.
        /// </summary>
        private void FormRestore()
        {
            _restoring = true;
            this.Show();
            this.BringToFront();
            this.WindowState = FormWindowState.Normal;
            _restoring = false;
        }

        /// <summary>
        /// Goes through the normal close path, so frmMain_FormClosing still asks for confirmation
        /// when needed.
        /// </summary>
        private void tst_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Form minimize/restore methods

        #region Tool Button Events
        private void tsbStationDataView_MouseEnter(object sender, EventArgs e)
        {
            this.tsbStationDataView.Image = global::CyveVo.Properties.Resources.glass_yellow_b;
        }
        private void tsbStationDataView_MouseLeave(object sender, EventArgs e)
        {
            this.tsbStationDataView.Image = global::CyveVo.Properties.Resources.glass_yellow;
        }
        /// <summary>
        /// The station database view receives this form and is shown modally, then disposed by the
        /// using block; failures while opening it are shown in a message box.
        /// </summary>
        private void tsbStationDataView_Click(object sender, EventArgs e)
        {
            try
            {
                using (frmStationDatabaseView frmDBView = new frmStationDatabaseView(this))
                {
                    frmDBView.ShowDialog();
                }
            }
            catch (Exception read_er)
            {
                MessageBox.Show("Problem viewing the Station Database details\n" + read_er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// The hourly timer is off while the modal dialog is open so no scheduled download starts
        /// during configuration; a running download blocks the dialog altogether.
        /// </summary>
        private void tsbConfiguration_Click(object sender, EventArgs e)
        {

            if (!_isDownloading)
            {
                _sensorDownload.Enabled = false;

                using (frmConfigure aCConfigure = new frmConfigure(this._isBaseStationCRCCapable, this._baudRate))
                {

                    // A mode change in the dialog updates the mode flag and reschedules the status
                    // check straight away.
                    aCConfigure.ModeChanged += new ModeChanged(config_OnChange);
                    aCConfigure.DisplayWindow = this.statusStrip1;
                    aCConfigure.ShowDialog();

                    //save last settings
                    _baudRate = aCConfigure.BaudRate;
                }

                // In fast mode the fast timer owns the schedule, so the hourly timer is left off;
                // otherwise it is re-armed for the next configured minute.
                if (!_isFastDownloadMode)
                {
                    _sensorDownload.Interval = GetTimeToNextHour();
                    _sensorDownload.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show("Sensor data is currently being download\r\nPlease try again after this process has finished", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);                
            }
        }

        private void tsbStationRecords_Click(object sender, EventArgs e)
        {
            downloadNow();
        }

        /// <summary>
        /// Checks the registry for a communication type and a selected database and, if both are
        /// present, starts a normal download 500 ms later on the hourly timer, flagged as manual.
        /// </summary>
        public void downloadNow()
        {
            if (!_isDownloading)
            {

                string MessageBoxString = "";
                RegistryManager rm = new RegistryManager();

                // Problems are gathered into one message so the user sees all of them at once; any
                // problem stops the download.
                if (rm.ComType.Length == 0)
                {
                    MessageBoxString = MessageBoxString + "No serial com port or TCP/IP set to download from!";

                }
                bool useDefault;
                // AquaflexDatabaseSelection chooses between the default database setting and the
                // chosen one; text that is not "true" or "false" stops the download with an error.
                bool success = Boolean.TryParse(rm.AquaflexDatabaseSelection, out useDefault);
                if (success)
                {
                    if (useDefault)
                    {
                        if (rm.DefaultAquaflexDatabase.Length == 0)
                            MessageBoxString = MessageBoxString + "No Aquaflex database selected - please choose one in the configuration!";
                    }
                    else
                    {
                        if (rm.AquaflexDatabase.Length == 0)
                            MessageBoxString = MessageBoxString + "No Aquaflex database selected - please choose one in the configuration!";
                    }
                }
                else
                {
                    MessageBox.Show("Unable to read the registry key 'AquaflexDatabase'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (MessageBoxString.Length > 0)
                {
                    MessageBox.Show(MessageBoxString + Environment.NewLine + "Download not started", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Disabling before setting the interval makes the 500 ms count from now instead of
                // continuing an earlier count.
                if (_sensorDownload.Enabled)
                    _sensorDownload.Enabled = false;
                _sensorDownload.Interval = 500;
                _sensorDownload.Enabled = true;
                // ProcessFieldStationData passes this flag to the station manager and clears it
                // after the run.
                _isManualDownload = true;
                
                
            }
            else
            {
                MessageBox.Show("Sensor data is currently being download\r\nPlease try again after this process has finished", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void tsbConfiguration_MouseEnter(object sender, EventArgs e)
        {
            this.tsbConfiguration.Image = global::CyveVo.Properties.Resources.glass_green_b;
        }
        private void tsbConfiguration_MouseLeave(object sender, EventArgs e)
        {
            this.tsbConfiguration.Image = global::CyveVo.Properties.Resources.glass_green;
        }
        private void tsbStationRecords_MouseLeave(object sender, EventArgs e)
        {
            this.tsbStationRecords.Image = global::CyveVo.Properties.Resources.glass_purple;
        }
        private void tsbStationRecords_MouseEnter(object sender, EventArgs e)
        {
            this.tsbStationRecords.Image = global::CyveVo.Properties.Resources.glass_purple_b;
        }
        private void tsbSerialView_Click(object sender, EventArgs e)
        {
            _serial.Show();
        }

        private void tsbSerialView_MouseEnter(object sender, EventArgs e)
        {
            this.tsbSerialView.Image = global::CyveVo.Properties.Resources.glass_red_b;
        }

        private void tsbSerialView_MouseLeave(object sender, EventArgs e)
        {
            this.tsbSerialView.Image = global::CyveVo.Properties.Resources.glass_red;
        }

        private void tsbViewDebugWindow_Click(object sender, EventArgs e)
        {
            _debug.Show();
        }
        private void tsbViewDebugWindow_MouseEnter(object sender, EventArgs e)
        {
            this.tsbViewDebugWindow.Image = global::CyveVo.Properties.Resources.glass_liteblue_b;
        }

        private void tsbViewDebugWindow_MouseLeave(object sender, EventArgs e)
        {
            this.tsbViewDebugWindow.Image = global::CyveVo.Properties.Resources.glass_liteblue;
        }
        #endregion Tool Button Events

        #region Cyvevo Manager closing methods

        private void frmMain_Load(object sender, EventArgs e)
        {
            this.Text += "CyveVo Manager - Version " + Application.ProductVersion.Substring(0, 4);
        }

        /// <summary>
        /// A Windows shutdown closes at once without asking. Otherwise the user must confirm when a
        /// download is running, or when idle in radio mode; an idle direct-mode form closes with no
        /// prompt.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                // Both download timers are stopped so neither fires while the form is closing.
                _sensorDownload.Stop();
                _fastDownload.Stop();

                if (_debug != null)
                {
                    _debugListener.WriteLine("Windows is shutting down Cyvevo - goodbye");
                    // The debug log is written to file before the debug window is closed and
                    // disposed.
                    _debug.SaveToFile(false);
                }

                ClearTraceListeners();
            }
            else
            {
                if (_isDownloading)
                {
                    DialogResult result = MessageBox.Show("Cyvevo is currently downloading sensor data – are you sure you want to close this application now?", "STOP - Important warning", MessageBoxButtons.YesNo, MessageBoxIcon.Stop);

                    if (result == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    if (_isRadioMode)
                    {
                        DialogResult result = MessageBox.Show("This will stop data downloads.\r\n\r\nAre you sure you want to do this?", "Closing CyveVo Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }

                // Only a close the user did not cancel stops the timers, saves the log and
                // disposes the debug and serial windows.
                if (!e.Cancel)
                {
                    _sensorDownload.Stop();
                    _fastDownload.Stop();

                    if (_debug != null)
                    {
                        _debugListener.WriteLine("Cyvevo shutting down - goodbye");
                        _debug.SaveToFile(false);
                    }


                    ClearTraceListeners();
                }
            }
        }

        /// <summary>
        /// Closes and disposes the debug and serial windows; trace output from here on still goes
        /// to _debugListener.
        /// </summary>
        private void ClearTraceListeners()
        {
            _debug.Close();
            _serial.Close();

            _debug.Dispose();
            _serial.Dispose();
        }

        #endregion Cyvevo Manager closing methods

        /// <summary>
        /// Sends the email on EmailbackgroundWorker1, or on a worker of its own while that one is
        /// still sending an earlier email.
        /// </summary>
        private void RunEmailWorker(EmailEngine ee)
        {
            BackgroundWorker worker = EmailbackgroundWorker1;
            // RunWorkerAsync throws on a worker that is still running, so a second email at the
            // same time gets a new worker wired to the same two handlers.
            if (worker.IsBusy)
            {
                worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(this.EmailbackgroundWorker1_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.EmailbackgroundWorker1_RunWorkerCompleted);
            }
            worker.RunWorkerAsync(ee);
        }

        /// <summary>
        /// Runs on a pool thread; the engine itself is the result, so the completion handler can
        /// read what was sent and whether it worked.
        /// </summary>
        private void EmailbackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            EmailEngine ee = e.Argument as EmailEngine;
            ee.SendEmail();
            e.Result = ee;
        }

        /// <summary>
        /// Builds the outcome text from the email body plus a success or failure note with
        /// day/month/two-digit year and 24-hour time; failures add the engine's exception messages.
        /// </summary>
        private void EmailbackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EmailEngine result = e.Result as EmailEngine;
            var msg = string.Empty;

            msg += result.BodyMessage;

            if (result.EmailSentOK)
            {
                // Frost alerts report the phone recipient; other emails report delivery to the
                // support team.
                if (result.IsFrostMonitor)
                {
                    msg = msg + Environment.NewLine + "Both text and voice messages were sent to " + Environment.NewLine + result.ToEmailAddress + " at " + String.Format("{0:dd/MM/yy HH:mm}", DateTime.Now);
                }
                else
                {
                    msg = msg + Environment.NewLine + "An email was successfully sent to the" + Environment.NewLine + "Velsavel Support team at " + String.Format("{0:dd/MM/yy HH:mm}", DateTime.Now);
                }
            }
            else
            {
                msg = msg + Environment.NewLine + "An attempt to send an email failed at " + String.Format("{0:dd/MM/yy HH:mm}", DateTime.Now) + Environment.NewLine + "Please check your internet connection or firewall settings!" + Environment.NewLine + "If these are OK contact the Velsavel Support team with the following message:" + Environment.NewLine + result.ExceptionMessages;
            }

            // The worker may have been started from a timer's pool thread, in which case this
            // handler does not run on the UI thread, so the warning box is reached through
            // BeginInvoke.
            this.BeginInvoke(new MethodInvoker(
                  delegate
                  {
                      ActiveWarningMessage(msg);
                  }));

        }

        /// <summary>
        /// Disposes designer components only when called with disposing true, then lets the base
        /// class release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {

                    // The tray icon is cleared and disposed before the components are disposed
                    // (Mono's NotifyIcon does not join the components container).
                    this.notifyIcon.Icon = null;
                    this.notifyIcon.Dispose();
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the tray icon, its menu and the status-check timer created in InitializeComponent,
        /// and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyMenu;
        private System.Windows.Forms.ToolStripTextBox tst_Restore;
        private System.Windows.Forms.ToolStripTextBox tst_Close;
        private System.Windows.Forms.ToolStrip toolStrip;
        /// <summary>
        /// The order of its items in InitializeComponent fixes the index UpdateStatusMessage writes
        /// to: tsl_Status is item 4.
        /// </summary>
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tss_ComPortUsed;
        private System.Windows.Forms.ToolStripButton tsbStationDataView;
        private System.Windows.Forms.ToolStripStatusLabel tsl_Mode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbStationRecords;
        private System.Windows.Forms.ToolStripStatusLabel tsl_DownloadInterval;
        private System.Windows.Forms.ToolStripButton tsbViewDebugWindow;
        private System.Windows.Forms.ToolStripStatusLabel tss_Spacer;
        private System.Windows.Forms.ToolStripButton tsbSerialView;
        /// <summary>
        /// Hidden toolbar button that runs the fast download on demand through
        /// toolStripButton1_Click.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        /// <summary>
        /// Windows Forms timer, so its Tick runs on the UI thread; the designer's two-hour interval
        /// is replaced by SetTheStatusTimer before it is started.
        /// </summary>
        private System.Windows.Forms.Timer tmrStatusChecker;
        /// <summary>
        /// The shared email worker; RunEmailWorker adds extra workers only while this one is busy.
        /// </summary>
        private System.ComponentModel.BackgroundWorker EmailbackgroundWorker1;
        private System.Windows.Forms.ToolStripStatusLabel tsl_Status;

        /// <summary>
        /// Designer-built layout: the tray icon and its menu, the toolbar buttons with their hover
        /// images, the five-item status strip, the status timer and the email worker, with all
        /// event wiring.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tst_Restore = new System.Windows.Forms.ToolStripTextBox();
            this.tst_Close = new System.Windows.Forms.ToolStripTextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbStationDataView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbStationRecords = new System.Windows.Forms.ToolStripButton();
            this.tsbViewDebugWindow = new System.Windows.Forms.ToolStripButton();
            this.tsbSerialView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tss_ComPortUsed = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsl_Mode = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsl_DownloadInterval = new System.Windows.Forms.ToolStripStatusLabel();
            this.tss_Spacer = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsl_Status = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrStatusChecker = new System.Windows.Forms.Timer(this.components);
            this.EmailbackgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.notifyMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = "CyveVo Manager";
            this.notifyIcon.BalloonTipTitle = "CyveVo";
            this.notifyIcon.ContextMenuStrip = this.notifyMenu;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "CyveVo Manager";
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // notifyMenu
            // 
            this.notifyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tst_Restore,
            this.tst_Close});
            this.notifyMenu.Name = "notifyMenu";
            this.notifyMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.notifyMenu.Size = new System.Drawing.Size(186, 54);
            // 
            // tst_Restore
            // 
            this.tst_Restore.Name = "tst_Restore";
            this.tst_Restore.Size = new System.Drawing.Size(125, 23);
            this.tst_Restore.Text = "Show Cyvevo Manager";
            this.tst_Restore.Click += new System.EventHandler(this.tst_Restore_Click);
            // 
            // tst_Close
            // 
            this.tst_Close.Name = "tst_Close";
            this.tst_Close.Size = new System.Drawing.Size(125, 23);
            this.tst_Close.Text = "Close Cyvevo Manager";
            this.tst_Close.Click += new System.EventHandler(this.tst_Close_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbStationDataView,
            this.toolStripSeparator2,
            this.tsbConfiguration,
            this.toolStripSeparator3,
            this.tsbStationRecords,
            this.tsbViewDebugWindow,
            this.tsbSerialView,
            this.toolStripButton1});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(815, 76);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // tsbStationDataView
            // 
            this.tsbStationDataView.Image = global::CyveVo.Properties.Resources.glass_yellow;
            this.tsbStationDataView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbStationDataView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStationDataView.Name = "tsbStationDataView";
            this.tsbStationDataView.Size = new System.Drawing.Size(86, 73);
            this.tsbStationDataView.Text = "Station Details";
            this.tsbStationDataView.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tsbStationDataView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbStationDataView.ToolTipText = "View of current Station Database";
            this.tsbStationDataView.Click += new System.EventHandler(this.tsbStationDataView_Click);
            this.tsbStationDataView.MouseEnter += new System.EventHandler(this.tsbStationDataView_MouseEnter);
            this.tsbStationDataView.MouseLeave += new System.EventHandler(this.tsbStationDataView_MouseLeave);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 76);
            // 
            // tsbConfiguration
            // 
            this.tsbConfiguration.Image = global::CyveVo.Properties.Resources.glass_green;
            this.tsbConfiguration.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbConfiguration.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConfiguration.Name = "tsbConfiguration";
            this.tsbConfiguration.Size = new System.Drawing.Size(64, 73);
            this.tsbConfiguration.Text = "Configure";
            this.tsbConfiguration.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbConfiguration.ToolTipText = "Configure and setup your stations";
            this.tsbConfiguration.Click += new System.EventHandler(this.tsbConfiguration_Click);
            this.tsbConfiguration.MouseEnter += new System.EventHandler(this.tsbConfiguration_MouseEnter);
            this.tsbConfiguration.MouseLeave += new System.EventHandler(this.tsbConfiguration_MouseLeave);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 76);
            // 
            // tsbStationRecords
            // 
            this.tsbStationRecords.Image = global::CyveVo.Properties.Resources.glass_purple;
            this.tsbStationRecords.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbStationRecords.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStationRecords.Name = "tsbStationRecords";
            this.tsbStationRecords.Size = new System.Drawing.Size(65, 73);
            this.tsbStationRecords.Text = "Download";
            this.tsbStationRecords.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbStationRecords.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbStationRecords.ToolTipText = "Download sensor data from the attached field station";
            this.tsbStationRecords.Click += new System.EventHandler(this.tsbStationRecords_Click);
            this.tsbStationRecords.MouseEnter += new System.EventHandler(this.tsbStationRecords_MouseEnter);
            this.tsbStationRecords.MouseLeave += new System.EventHandler(this.tsbStationRecords_MouseLeave);
            // 
            // tsbViewDebugWindow
            // 
            this.tsbViewDebugWindow.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbViewDebugWindow.Image = global::CyveVo.Properties.Resources.glass_liteblue;
            this.tsbViewDebugWindow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbViewDebugWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewDebugWindow.Name = "tsbViewDebugWindow";
            this.tsbViewDebugWindow.Size = new System.Drawing.Size(59, 73);
            this.tsbViewDebugWindow.Text = "View Log";
            this.tsbViewDebugWindow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbViewDebugWindow.ToolTipText = "View the debug outputs";
            this.tsbViewDebugWindow.Click += new System.EventHandler(this.tsbViewDebugWindow_Click);
            this.tsbViewDebugWindow.MouseEnter += new System.EventHandler(this.tsbViewDebugWindow_MouseEnter);
            this.tsbViewDebugWindow.MouseLeave += new System.EventHandler(this.tsbViewDebugWindow_MouseLeave);
            // 
            // tsbSerialView
            // 
            this.tsbSerialView.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbSerialView.Image = global::CyveVo.Properties.Resources.glass_red;
            this.tsbSerialView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSerialView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSerialView.Name = "tsbSerialView";
            this.tsbSerialView.Size = new System.Drawing.Size(70, 73);
            this.tsbSerialView.Text = "View Coms";
            this.tsbSerialView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSerialView.ToolTipText = "View the Serial Port communication";
            this.tsbSerialView.Click += new System.EventHandler(this.tsbSerialView_Click);
            this.tsbSerialView.MouseEnter += new System.EventHandler(this.tsbSerialView_MouseEnter);
            this.tsbSerialView.MouseLeave += new System.EventHandler(this.tsbSerialView_MouseLeave);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 73);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Visible = false;
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tss_ComPortUsed,
            this.tsl_Mode,
            this.tsl_DownloadInterval,
            this.tss_Spacer,
            this.tsl_Status});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip1.Location = new System.Drawing.Point(0, 78);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(815, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tss_ComPortUsed
            // 
            this.tss_ComPortUsed.Name = "tss_ComPortUsed";
            this.tss_ComPortUsed.Size = new System.Drawing.Size(35, 17);
            this.tss_ComPortUsed.Text = "COM";
            // 
            // tsl_Mode
            // 
            this.tsl_Mode.Name = "tsl_Mode";
            this.tsl_Mode.Size = new System.Drawing.Size(38, 17);
            this.tsl_Mode.Text = "Direct";
            // 
            // tsl_DownloadInterval
            // 
            this.tsl_DownloadInterval.Name = "tsl_DownloadInterval";
            this.tsl_DownloadInterval.Size = new System.Drawing.Size(103, 17);
            this.tsl_DownloadInterval.Text = "Download Interval";
            // 
            // tss_Spacer
            // 
            this.tss_Spacer.Name = "tss_Spacer";
            this.tss_Spacer.Size = new System.Drawing.Size(106, 17);
            this.tss_Spacer.Tag = "                         ";
            this.tss_Spacer.Text = "                                 ";
            // 
            // tsl_Status
            // 
            this.tsl_Status.Name = "tsl_Status";
            this.tsl_Status.Size = new System.Drawing.Size(0, 17);
            // 
            // tmrStatusChecker
            // 
            this.tmrStatusChecker.Interval = 7200000;
            this.tmrStatusChecker.Tick += new System.EventHandler(this.tmrStatusChecker_Tick);
            // 
            // EmailbackgroundWorker1
            // 
            this.EmailbackgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.EmailbackgroundWorker1_DoWork);
            this.EmailbackgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.EmailbackgroundWorker1_RunWorkerCompleted);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(815, 100);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.notifyMenu.ResumeLayout(false);
            this.notifyMenu.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
