/*
 * Stores and retrieves the application's settings as string values in the Windows registry, and
 * prepares its shared documents folder. RegistryManager keeps each setting under one local-machine
 * key. SetupRegistry seeds every missing value and migrates three of them from an older tool's
 * key, while the properties read or write single values through the private Read, Write and
 * CreateNewSubKey helpers, all serialized on one static lock. CreateNewSubKey can only store into
 * a key that already exists, so Write or AlreadyInstalled, either of which creates it, has to run
 * first. MachineDetails caches environment paths in RefreshDetails, derives the application and
 * older-tool folders from the shared Documents folder, and creates the folder, its logs folder and
 * the station database copied from an embedded resource.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

namespace CyveVo.Library
{
    namespace SystemEnviromentManager
    {
        /// <summary>
        /// Has no instance state of its own; every instance reads and writes the same registry
        /// values, and only the static registryLock is shared between them. Helper failures are
        /// logged to the console and reported as null or false, but text parsed with Convert
        /// methods can still throw out of a member.
        /// </summary>
        public class RegistryManager
        {
            #region constants
            const string KEY_SUB_AQUAFLEX = @"SOFTWARE\Dralanor Instruments\Aquaflex Data Manager";
            /// <summary>
            /// Opened under the current-user hive by ReadAquaflexReg, whereas KEY_SUB_CYVEVO and
            /// KEY_OLD_ASH are opened under the local-machine hive.
            /// </summary>
            const string KEY_SUB_AQUAFLEX_DATABASE = @"SOFTWARE\Dralanor Instruments\Aquaflex Data Manager\DATA";
            /// <summary>
            /// Key that Read, Write and CreateNewSubKey use for every value name below; the private
            /// delete and count helpers open the same path under the current-user hive instead.
            /// </summary>
            const string KEY_SUB_CYVEVO = @"SOFTWARE\Dralanor Instruments\CyveVo Manager";
            /// <summary>
            /// Only SetupRegistry reads this key, through the two-argument Read, to migrate the COM
            /// port, logging interval and mode.
            /// </summary>
            const string KEY_OLD_ASH = @"SOFTWARE\Dralanor Instruments\ASH Manager";
            /// <summary>
            /// The constants from here down, apart from defaultGroupItems, are value names inside
            /// KEY_SUB_CYVEVO; values written through this class are always stored as strings.
            /// </summary>
            const string KEY_AQUAFLEX_DBPATH = "AquaflexDBPath";
            /// <summary>
            /// Holds "True" or "False"; SetupRegistry writes True only as its very last step.
            /// </summary>
            const string KEY_INSTALLED = "Installed";
            const string KEY_COMPORT = "Comport";
            const string KEY_DOWNLOAD_INTERVAL = "DownloadInterval";
            const string KEY_DOWNLOAD_INTERVAL_MINUTES = "DownloadIntervalMinutes";
            const string KEY_MODE = "Mode";
            const string KEY_STATION_DBPATH = "StationDBPath";
            const string KEY_AQUAFLEX_SELECTION = "AquaflexDatabase";
            const string KEY_FAST_DOWNLOAD_INTERVAL = "FastDownloadInterval";
            const string KEY_IP_ADDRESS = "IPAddress";
            const string KEY_PORT_NUMBER = "PortNumber";
            const string KEY_NETWORK_CODE = "NetworkCode";
            const string KEY_FROST_THRESHOLD = "FrostThreshold";
            const string KEY_UPPER_FROST_THRESHOLD = "UpperFrostThreshold";
            const string KEY_ALLOW_EMAIL = "AllowedToEmail";
            const string KEY_EMAIL_ADDRESS = "ClientsEmailAddress";
            const string KEY_FROST_THRESHOLD_WARNING = "FrostThresholdWarning";
            const string KEY_FROST_THRESHOLD_CRITICAL = "FrostThresholdCritical";
            const string KEY_FROST_THRESHOLD_REARM = "FrostThresholdReArm";
            const string KEY_FROST_ALERT_MOBILE_NO = "FrostAlertMobileNumber";
            const string KEY_SMTP_SERVER_HOST = "SMTPServerHost";
            const string KEY_SMTP_SERVER_PORT = "SMTPServerPort";
            const string KEY_SMTP_SERVER_USER = "SMTPServerUsername";
            const string KEY_SMTP_SERVER_PASSWORD = "SMTPServerPortPW";
            const string KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS = "SMTPFromEmailAddress";
            const string KEY_ERROR_MANAGER_EMAIL_HOURS = "HoursBetweenEmails";
            const string KEY_ERROR_MANAGER_MAX_WARNINGS = "MaxWarningsPerStation";
            const string KEY_ERROR_MANAGER_MAX_HOURS_OUT = "MaxHoursOutStationDownload";
            const string KEY_NAME_EMAIL_SUBJECT = "NameInEmailSubject";
            const string KEY_MIN_STATION_BATT_VOLTAGE = "MinStationBattVoltage";
            const string KEY_MAX_EXPECTED_PULSE_COUNT = "MaxExpectedPulseCount";
            const string KEY_COM_NETWORK_CODE = "ComNetworkCode";
            const string KEY_COM_USE_NETWORK_CODE = "UseComNetworkCode";
            const string KEY_GROUP = "GroupSel";
            /// <summary>
            /// Seeded into KEY_GROUP as one comma-separated string; the leading comma gives an
            /// empty first entry when the text is split on commas.
            /// </summary>
            const string defaultGroupItems = ",Symelio,ZenveRia,Obbezo,Dralanor Instruments,Quanenia";
            const string KEY_WARNING_MESSAGE_BOX = "WarningBoxEnabled";
            #endregion

            #region privates
            /// <summary>
            /// Returns true only when the stored flag parses as true. When the flag is missing it
            /// writes "False" and returns false, so the first call on a fresh machine also creates
            /// KEY_SUB_CYVEVO.
            /// </summary>
            public bool AlreadyInstalled()
            {

                bool value = false;
                string retValue = Read(KEY_INSTALLED);

                if (retValue != null)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                    // FormatException on other text, including an empty value.
                    value = Convert.ToBoolean(retValue);
                }
                else
                {
                    // Write creates KEY_SUB_CYVEVO if it is absent, which the later
                    // CreateNewSubKey calls need in order to store anything.
                    Write(KEY_INSTALLED, Boolean.FalseString);
                }

                return value;
            }

            /// <summary>
            /// Seeds every CyveVo value under HKLM that does not exist yet. A value that is
            /// already present is never overwritten, so running this again is harmless. The COM
            /// port, download interval and mode are migrated from the older tool's key when it
            /// holds them.
            /// </summary>
            public void SetupRegistry()
            {
                string retValue;

                //set up the Aquaflex database reg key
                if (Read(KEY_AQUAFLEX_DBPATH) == null)
                {
                    // ReadAquaflexReg reports a missing key or value as an empty string rather
                    // than null, so that case stores an empty path. This Write also creates
                    // KEY_SUB_CYVEVO when it is absent, which every CreateNewSubKey call below
                    // relies on if AlreadyInstalled has not run.
                    retValue = ReadAquaflexReg();

                    if (retValue != null)
                    {
                        Write(KEY_AQUAFLEX_DBPATH, retValue);
                    }
                    else
                    {
                        CreateNewSubKey(KEY_AQUAFLEX_DBPATH);
                    }
                }

                if (Read(KEY_AQUAFLEX_SELECTION) == null)
                {
                    // true.ToString() stores "True", so AquaflexDatabase returns the other tool's
                    // current path until the selection is changed.
                    CreateNewSubKey(KEY_AQUAFLEX_SELECTION, true.ToString());
                }

                if (Read(KEY_FAST_DOWNLOAD_INTERVAL) == null)
                {
                    // Seeded only when missing; CreateFrostAlarmRegSettings writes the same
                    // defaults without checking.
                    CreateNewSubKey(KEY_FAST_DOWNLOAD_INTERVAL, "5");
                }

                if (Read(KEY_FROST_THRESHOLD) == null)
                {
                    // The frost thresholds are text, and "Off" is the seeded default rather than a
                    // number.
                    CreateNewSubKey(KEY_FROST_THRESHOLD, "Off");
                }

                if (Read(KEY_UPPER_FROST_THRESHOLD) == null)
                {
                    CreateNewSubKey(KEY_UPPER_FROST_THRESHOLD, "Off");
                }

                if (Read(KEY_FROST_THRESHOLD_WARNING) == null)
                {
                    CreateNewSubKey(KEY_FROST_THRESHOLD_WARNING, "Off");
                }

                if (Read(KEY_FROST_THRESHOLD_CRITICAL) == null)
                {
                    CreateNewSubKey(KEY_FROST_THRESHOLD_CRITICAL, "Off");
                }

                if (Read(KEY_FROST_THRESHOLD_REARM) == null)
                {
                    CreateNewSubKey(KEY_FROST_THRESHOLD_REARM, "Off");
                }

                if (Read(KEY_FROST_ALERT_MOBILE_NO) == null)
                {
                    CreateNewSubKey(KEY_FROST_ALERT_MOBILE_NO, "");
                }

                if (Read(KEY_ALLOW_EMAIL) == null)
                {
                    CreateNewSubKey(KEY_ALLOW_EMAIL, Boolean.FalseString);
                }

                if (Read(KEY_EMAIL_ADDRESS) == null)
                {
                    CreateNewSubKey(KEY_EMAIL_ADDRESS, "");
                }

                if (Read(KEY_IP_ADDRESS) == null)
                {
                    CreateNewSubKey(KEY_IP_ADDRESS, "");
                }

                if (Read(KEY_PORT_NUMBER) == null)
                {
                    CreateNewSubKey(KEY_PORT_NUMBER, "");
                }

                if (Read(KEY_NETWORK_CODE) == null)
                {
                    CreateNewSubKey(KEY_NETWORK_CODE, "");
                }

                if (Read(KEY_COM_NETWORK_CODE) == null)
                {
                    CreateNewSubKey(KEY_COM_NETWORK_CODE, "");
                }

                if (Read(KEY_COM_USE_NETWORK_CODE) == null)
                {
                    CreateNewSubKey(KEY_COM_USE_NETWORK_CODE, Boolean.FalseString);
                }

                ///check for ASH settings, if found transfer these settings accross else
                ///create new ones
                if (Read(KEY_COMPORT) == null)
                {
                    // The two-argument Read also returns null, after logging, when the old key
                    // exists but lacks this value.
                    retValue = Read(KEY_OLD_ASH, KEY_COMPORT);
                    if (retValue != null)
                    {
                        // The old value is taken as a zero-based number: adding one and prefixing
                        // COM turns "0" into "COM1". Text that is not an integer makes
                        // Convert.ToInt32 throw out of SetupRegistry, so the final Installed write
                        // is skipped.
                        int comPort = (Convert.ToInt32(retValue) + 1);
                        this.Write(KEY_COMPORT, "COM" + comPort);
                    }
                    else
                    {
                        CreateNewSubKey(KEY_COMPORT, "");
                    }
                }

                if (Read(KEY_GROUP) == null)
                {
                    this.CreateNewSubKey(KEY_GROUP, defaultGroupItems);
                }

                if (Read(KEY_DOWNLOAD_INTERVAL) == null)
                {
                    // The old interval is read in seconds.
                    retValue = Read(KEY_OLD_ASH, "LoggingInterval");
                    if (retValue != null)
                    {
                        int intervalSeconds = Convert.ToInt32(retValue);
                        // Integer division by 3600 turns seconds into whole hours and drops the
                        // remainder: 7200 gives "2", 5400 gives "1" and anything under 3600 gives
                        // "0". Non-integer text throws here, as with the COM port.
                        retValue = Convert.ToString(((intervalSeconds / 60) / 60));
                        Write(KEY_DOWNLOAD_INTERVAL, retValue);
                    }
                    else
                    {
                        // A one-hour default, the same unit the migration above produces.
                        CreateNewSubKey(KEY_DOWNLOAD_INTERVAL, "1");
                    }
                }

                if (Read(KEY_MODE) == null)
                {
                    retValue = Read(KEY_OLD_ASH, "ASHMode");
                    if (retValue != null)
                    {
                        // The old mode text is copied unchanged.
                        Write(KEY_MODE, retValue);
                    }
                    else
                    {
                        CreateNewSubKey(KEY_MODE, "0");
                    }
                }

                if (Read(KEY_WARNING_MESSAGE_BOX) == null)
                {
                    CreateNewSubKey(KEY_WARNING_MESSAGE_BOX, "On");
                }

                // The SMTP values use the same only-if-missing check inside their own method.
                CreateSMTP_Settings();

                //flag registry entries complete
                Write(KEY_INSTALLED, true);
            }

            /// <summary>
            /// Unlike SetupRegistry, the Create methods here do not check for existing values.
            /// SetValue replaces them, so a call resets those settings to their defaults, and like
            /// every CreateNewSubKey call it stores nothing while KEY_SUB_CYVEVO does not exist.
            /// </summary>
            public void CreateFrostAlarmRegSettings()
            {
                ///create fast download interval HKLM\SOFTWARE\Dralanor Instruments\CyveVo Manager\fastdownloadinterval
                CreateNewSubKey(KEY_FAST_DOWNLOAD_INTERVAL, "5");

                ///create lower Frost Threshold HKLM\SOFTWARE\Dralanor Instruments\CyveVo Manager\FrostThreshold
                CreateNewSubKey(KEY_FROST_THRESHOLD, "Off");
            }

            /// <summary>
            /// Resets the upper threshold to "Off", replacing any stored value.
            /// </summary>
            public void CreateUpperFrostThreshold()
            {
                CreateNewSubKey(KEY_UPPER_FROST_THRESHOLD, "Off");
            }

            /// <summary>
            /// Resets the warning, critical and re-arm thresholds to "Off" and clears the alert
            /// phone number, overwriting current values.
            /// </summary>
            public void CreateFrostThresholdAlerting()
            {
                CreateNewSubKey(KEY_FROST_THRESHOLD_CRITICAL, "Off");
                CreateNewSubKey(KEY_FROST_THRESHOLD_REARM, "Off");
                CreateNewSubKey(KEY_FROST_THRESHOLD_WARNING, "Off");
                CreateNewSubKey(KEY_FROST_ALERT_MOBILE_NO, "");
            }

            /// <summary>
            /// Clears the IP address and port number, replacing any stored values.
            /// </summary>
            public void CreateTCP_IPRegSettings()
            {
                ///create IP Address reg HKLM\SOFTWARE\Dralanor Instruments\CyveVo Manager\IPAddress
                CreateNewSubKey(KEY_IP_ADDRESS, "");

                ///create port number reg HKLM\SOFTWARE\Dralanor Instruments\CyveVo Manager\PortNumber
                CreateNewSubKey(KEY_PORT_NUMBER, "");
            }

            /// <summary>
            /// Writes the email defaults without checking for current values. SetupRegistry does
            /// not seed the subject name, email hours, warning count, hours-out, battery voltage or
            /// pulse count values, so their getters return null until this method or a setter
            /// stores them.
            /// </summary>
            public void CreateEmailSettingDefaults()
            {
                CreateNewSubKey(KEY_ALLOW_EMAIL, Boolean.FalseString);
                CreateNewSubKey(KEY_NAME_EMAIL_SUBJECT, "");
                CreateNewSubKey(KEY_EMAIL_ADDRESS, "monitora@alerts.example");
                CreateNewSubKey(KEY_ERROR_MANAGER_EMAIL_HOURS, "48");
                CreateNewSubKey(KEY_ERROR_MANAGER_MAX_WARNINGS, "3");
                CreateNewSubKey(KEY_ERROR_MANAGER_MAX_HOURS_OUT, "72");
                CreateNewSubKey(KEY_MIN_STATION_BATT_VOLTAGE, "12");
                CreateNewSubKey(KEY_MAX_EXPECTED_PULSE_COUNT, "65535");
            }

            /// <summary>
            /// SetupRegistry calls this. Each value is created empty only when it is missing, so
            /// existing server settings survive repeated calls.
            /// </summary>
            public void CreateSMTP_Settings()
            {
                //create SMTP settings
                if (Read(KEY_SMTP_SERVER_HOST) == null)
                {
                    CreateNewSubKey(KEY_SMTP_SERVER_HOST, "");
                }

                if (Read(KEY_SMTP_SERVER_PORT) == null)
                {
                    CreateNewSubKey(KEY_SMTP_SERVER_PORT, "");
                }

                if (Read(KEY_SMTP_SERVER_USER) == null)
                {
                    CreateNewSubKey(KEY_SMTP_SERVER_USER, "");
                }

                if (Read(KEY_SMTP_SERVER_PASSWORD) == null)
                {
                    CreateNewSubKey(KEY_SMTP_SERVER_PASSWORD, "");
                }

                if (Read(KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS) == null)
                {
                    CreateNewSubKey(KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS, "");
                }
            }
            #endregion

            #region property accessors

            /// <summary>
            /// Returns only the path text; values under it are still read and written through this
            /// class's helpers.
            /// </summary>
            public string SubKey
            {
                get { return KEY_SUB_CYVEVO; }
            }

            public string OldSubKey
            {
                get { return KEY_OLD_ASH; }
            }

            /// <summary>
            /// The getter picks a path by the selection flag. When the flag parses as true it
            /// returns the current path from the other tool's current-user key, otherwise the
            /// user-defined path, and with no flag it returns null. The setter changes only the
            /// user-defined path, so the getter returns the newly set value only while the
            /// selection is false.
            /// </summary>
            public string AquaflexDatabase
            {
                get
                {
                    if (Read(KEY_AQUAFLEX_SELECTION) != null)
                    {
                        // Read runs twice, once for the null check and once to parse; text other
                        // than True or False makes Convert.ToBoolean throw out of the getter.
                        if (Convert.ToBoolean(Read(KEY_AQUAFLEX_SELECTION)))
                        {
                            return this.ReadAquaflexReg();
                        }
                        else
                        {
                            return Read(KEY_AQUAFLEX_DBPATH);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                set { Write(KEY_AQUAFLEX_DBPATH, value); }
            }

            /// <summary>
            /// AquaflexDatabase parses this text with Convert.ToBoolean, so anything other than
            /// True or False stored here makes that getter throw.
            /// </summary>
            public string AquaflexDatabaseSelection
            {
                get { return Read(KEY_AQUAFLEX_SELECTION); }
                set { Write(KEY_AQUAFLEX_SELECTION, value); }
            }

            /// <summary>
            /// Reads the other tool's current-user value whatever the selection flag says; an empty
            /// string when it is missing.
            /// </summary>
            public string DefaultAquaflexDatabase
            {
                get { return this.ReadAquaflexReg(); }
            }

            /// <summary>
            /// Returns the stored path whatever the selection flag says.
            /// </summary>
            public string UserDefinedAquaflexDatabase
            {
                get { return Read(KEY_AQUAFLEX_DBPATH); }
            }

            /// <summary>
            /// SetupRegistry does not seed this value, so the getter returns null until a path is
            /// set.
            /// </summary>
            public string StationDatabase
            {
                get { return Read(KEY_STATION_DBPATH); }
                set { Write(KEY_STATION_DBPATH, value); }
            }

            /// <summary>
            /// Migrated values and the seeded default are whole hours.
            /// </summary>
            public string DownloadInterval
            {
                get { return Read(KEY_DOWNLOAD_INTERVAL); }
                set { Write(KEY_DOWNLOAD_INTERVAL, value); }
            }

            /// <summary>
            /// SetupRegistry does not seed this value, so the getter returns null until it is set.
            /// </summary>
            public string DownloadIntervalMinutes
            {
                get { return Read(KEY_DOWNLOAD_INTERVAL_MINUTES); }
                set { Write(KEY_DOWNLOAD_INTERVAL_MINUTES, value); }
            }

            /// <summary>
            /// Holds text such as "COM1" after migration, or an empty string when seeded fresh.
            /// </summary>
            public string ComType
            {
                get { return Read(KEY_COMPORT); }
                set { Write(KEY_COMPORT, value); }
            }

            public string Mode
            {
                get { return Read(KEY_MODE); }
                set { Write(KEY_MODE, value); }
            }

            public string FastDownloadInterval
            {
                get { return Read(KEY_FAST_DOWNLOAD_INTERVAL); }
                set { Write(KEY_FAST_DOWNLOAD_INTERVAL, value); }
            }

            /// <summary>
            /// The getter seeds "On" when the value is missing, so it returns null only when
            /// KEY_SUB_CYVEVO itself is absent and CreateNewSubKey cannot store.
            /// </summary>
            public string WarningBoxEnabled
            {
                get
                {
                    if (Read(KEY_WARNING_MESSAGE_BOX) == null)
                    {
                        CreateNewSubKey(KEY_WARNING_MESSAGE_BOX, "On");
                    }
                    return Read(KEY_WARNING_MESSAGE_BOX);
                }
                // Both branches end by storing value. The first one only avoids creating the
                // CyveVo key through Write.
                set
                {
                    if (Read(KEY_WARNING_MESSAGE_BOX) == null)
                    {
                        CreateNewSubKey(KEY_WARNING_MESSAGE_BOX, value);
                    }
                    else
                    {
                        Write(KEY_WARNING_MESSAGE_BOX, value);
                    }
                }
            }

            /// <summary>
            /// The thresholds are stored as text, so readers get "Off" rather than a number until a
            /// value is set.
            /// </summary>
            public string LowerFrostThreshold
            {
                get { return Read(KEY_FROST_THRESHOLD); }
                set { Write(KEY_FROST_THRESHOLD, value); }
            }

            public string UpperFrostThreshold
            {
                get { return Read(KEY_UPPER_FROST_THRESHOLD); }
                set { Write(KEY_UPPER_FROST_THRESHOLD, value); }
            }

            public string FrostThreshold_Warning
            {
                get { return Read(KEY_FROST_THRESHOLD_WARNING); }
                set { Write(KEY_FROST_THRESHOLD_WARNING, value); }
            }

            public string FrostThreshold_Critical
            {
                get { return Read(KEY_FROST_THRESHOLD_CRITICAL); }
                set { Write(KEY_FROST_THRESHOLD_CRITICAL, value); }
            }

            public string FrostThreshold_ReArm
            {
                get { return Read(KEY_FROST_THRESHOLD_REARM); }
                set { Write(KEY_FROST_THRESHOLD_REARM, value); }
            }

            public string FrostAlertMobilePhoneNumber
            {
                get { return Read(KEY_FROST_ALERT_MOBILE_NO); }
                set { Write(KEY_FROST_ALERT_MOBILE_NO, value); }
            }

            /// <summary>
            /// Missing, empty or unparsable text reads as false; the setter stores "True" or
            /// "False" through Write's ToString.
            /// </summary>
            public bool AllowToSendEmail
            {
                get
                {
                    bool retVal = false;
                    Boolean.TryParse(Read(KEY_ALLOW_EMAIL), out retVal);
                    return retVal;
                }
                set { Write(KEY_ALLOW_EMAIL, value); }
            }

            public string ClientsEmailAddress
            {
                get { return Read(KEY_EMAIL_ADDRESS); }
                set { Write(KEY_EMAIL_ADDRESS, value); }
            }
            public string NameInEmailSubject
            {
                get { return Read(KEY_NAME_EMAIL_SUBJECT); }
                set { Write(KEY_NAME_EMAIL_SUBJECT, value); }
            }
            /// <summary>
            /// Stored as text; CreateEmailSettingDefaults seeds "48", and SetupRegistry does not
            /// seed it.
            /// </summary>
            public string HoursBetweenEmails
            {
                get { return Read(KEY_ERROR_MANAGER_EMAIL_HOURS); }
                set { Write(KEY_ERROR_MANAGER_EMAIL_HOURS, value); }
            }
            public string MaxWarningsPerStation
            {
                get { return Read(KEY_ERROR_MANAGER_MAX_WARNINGS); }
                set { Write(KEY_ERROR_MANAGER_MAX_WARNINGS, value); }
            }
            public string MaxHoursOutStationDownload
            {
                get { return Read(KEY_ERROR_MANAGER_MAX_HOURS_OUT); }
                set { Write(KEY_ERROR_MANAGER_MAX_HOURS_OUT, value); }
            }
            public string MinStationBattVoltage
            {
                get { return Read(KEY_MIN_STATION_BATT_VOLTAGE); }
                set { Write(KEY_MIN_STATION_BATT_VOLTAGE, value); }
            }
            public string MaxExpectedPulseCount
            {
                get { return Read(KEY_MAX_EXPECTED_PULSE_COUNT); }
                set { Write(KEY_MAX_EXPECTED_PULSE_COUNT, value); }
            }
            public string IPAddress
            {
                get
                {
                    // The network getters below create an empty value when it is missing. Because
                    // of that, they return "" rather than null once the CyveVo key exists.
                    if (Read(KEY_IP_ADDRESS) == null)
                    {
                        CreateNewSubKey(KEY_IP_ADDRESS, "");
                    }
                    return Read(KEY_IP_ADDRESS);
                }
                set { Write(KEY_IP_ADDRESS, value); }
            }

            public string PortNumber
            {
                get
                {
                    if (Read(KEY_PORT_NUMBER) == null)
                    {
                        CreateNewSubKey(KEY_PORT_NUMBER, "");
                    }
                    return Read(KEY_PORT_NUMBER);
                }
                set { Write(KEY_PORT_NUMBER, value); }
            }

            public string NetworkCode
            {
                get
                {
                    if (Read(KEY_NETWORK_CODE) == null)
                    {
                        CreateNewSubKey(KEY_NETWORK_CODE, "");
                    }
                    return Read(KEY_NETWORK_CODE);
                }
                set { Write(KEY_NETWORK_CODE, value); }
            }

            public string COMNetworkCode
            {
                get
                {
                    if (Read(KEY_COM_NETWORK_CODE) == null)
                    {
                        CreateNewSubKey(KEY_COM_NETWORK_CODE, "");
                    }
                    return Read(KEY_COM_NETWORK_CODE);
                }
                set { Write(KEY_COM_NETWORK_CODE, value); }
            }

            /// <summary>
            /// Parsed the same way as AllowToSendEmail: anything that is not a parsable boolean
            /// reads as false.
            /// </summary>
            public bool UseCOMNetworkCode
            {
                get
                {
                    bool retVal = false;
                    Boolean.TryParse(Read(KEY_COM_USE_NETWORK_CODE), out retVal);
                    return retVal;
                }
                set { Write(KEY_COM_USE_NETWORK_CODE, value); }
            }

            /// <summary>
            /// The default list is recreated only when the value is missing, so an empty stored
            /// string is kept as it is.
            /// </summary>
            public string GroupSel
            {
                get
                {
                    if (Read(KEY_GROUP) == null)
                    {
                        CreateNewSubKey(KEY_GROUP, defaultGroupItems);
                    }
                    return Read(KEY_GROUP);
                }
                set
                {
                    Write(KEY_GROUP, value);
                }
            }

            public string SMTPServerHost
            {
                get
                {
                    if (Read(KEY_SMTP_SERVER_HOST) == null)
                    {
                        CreateNewSubKey(KEY_SMTP_SERVER_HOST, "");
                    }
                    return Read(KEY_SMTP_SERVER_HOST);
                }
                set { Write(KEY_SMTP_SERVER_HOST, value); }
            }

            /// <summary>
            /// The port is seeded as an empty string, which TryParse cannot parse, so the getter
            /// returns 0 until a number is stored. The setter stores decimal text, for example 587
            /// as "587".
            /// </summary>
            public int SMTPServerPort
            {
                get
                {
                    if (Read(KEY_SMTP_SERVER_PORT) == null)
                    {
                        CreateNewSubKey(KEY_SMTP_SERVER_PORT, "");
                    }
                    int retVal = 0;
                    Int32.TryParse(Read(KEY_SMTP_SERVER_PORT), out retVal);
                    return retVal;
                }
                set { Write(KEY_SMTP_SERVER_PORT, value.ToString()); }
            }

            public string SMTPServerUser
            {
                get
                {
                    if (Read(KEY_SMTP_SERVER_USER) == null)
                    {
                        CreateNewSubKey(KEY_SMTP_SERVER_USER, "");
                    }
                    return Read(KEY_SMTP_SERVER_USER);
                }
                set { Write(KEY_SMTP_SERVER_USER, value); }
            }

            public string SMTPServerPassword
            {
                get
                {
                    if (Read(KEY_SMTP_SERVER_PASSWORD) == null)
                    {
                        CreateNewSubKey(KEY_SMTP_SERVER_PASSWORD, "");
                    }
                    return Read(KEY_SMTP_SERVER_PASSWORD);
                }
                set { Write(KEY_SMTP_SERVER_PASSWORD, value); }
            }

            public string SMTPServerFromEmailAddress
            {
                get
                {
                    if (Read(KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS) == null)
                    {
                        CreateNewSubKey(KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS, "");
                    }
                    return Read(KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS);
                }
                set { Write(KEY_SMTP_SERVER_FROM_EMAIL_ADDRESS, value); }
            }

            #endregion

            #region reg functions
            // The UI thread, the download timer and the email worker all use the registry, and
            // Mono's registry can answer null to a read made while another thread writes.
            static readonly object registryLock = new object();

            /// <summary>
            /// Requires the CyveVo key to already exist under HKLM. OpenSubKey returns null
            /// otherwise, and the resulting error is caught and only logged, so nothing is written.
            /// Write, by contrast, creates the key.
            /// </summary>
            private void CreateNewSubKey(string name, object value)
            {
                // The lock is taken before the key is opened and held until the using block
                // disposes it, so no other helper of this class uses the registry in between.
                lock (registryLock)
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY_SUB_CYVEVO, true))
                {
                    try
                    {
                        // SetValue with a string stores a string value and replaces any existing
                        // value of the same name, which is why the Create methods overwrite
                        // settings.
                        key.SetValue(name, value);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        System.Console.WriteLine("Can't access Reg");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex + " Reading registry " + name);
                    }
                    finally
                    {
                        if (key != null)
                            key.Close();
                    }
                }
            }


            /// <summary>
            /// Same as the two-argument overload with an empty string as the value.
            /// </summary>
            private void CreateNewSubKey(string name)
            {
                lock (registryLock)
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY_SUB_CYVEVO, true))
                {
                    try
                    {
                        key.SetValue(name, "");
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Console.WriteLine("Can't access Reg");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex + " Reading registry " + name);
                    }
                    finally
                    {
                        if (key != null)
                            key.Close();
                    }
                }
            }

            /// <summary>
            /// Reads from HKLM. Returns null when the CyveVo key or the value is absent, and also
            /// when reading fails. Any stored value type is returned through ToString.
            /// </summary>
            private string Read(string keyName)
            {
                lock (registryLock)
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(KEY_SUB_CYVEVO))
                {
                    if (rk == null) return null;

                    try
                    {
                        // GetValue runs twice; the first call only tests that the value exists.
                        if (rk.GetValue(keyName) != null)
                        {
                            return rk.GetValue(keyName).ToString();
                        }
                        else
                        {
                            return null;
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e + " Reading registry " + keyName);
                        return null;
                    }
                    finally
                    {
                        if (rk != null)
                            rk.Close();
                    }
                }
            }

            /// <summary>
            /// Reads any value under the local-machine hive at subKey. Returns null when the key is
            /// missing; a missing value makes ToString throw on null, which is caught, logged and
            /// turned into null.
            /// </summary>
            private string Read(string subKey, string keyName)
            {
                lock (registryLock)
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(subKey))
                {
                    if (rk == null) return null;

                    try
                    {
                        return rk.GetValue(keyName).ToString();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e + " Reading registry " + keyName);
                        return null;
                    }
                    finally
                    {
                        if (rk != null)
                            rk.Close();
                    }
                }
            }


            /// <summary>
            /// Reads the value named CURRENT under the current-user key KEY_SUB_AQUAFLEX_DATABASE.
            /// Returns an empty string when the key is missing or reading fails, including when the
            /// value is absent.
            /// </summary>
            private string ReadAquaflexReg()
            {
                lock (registryLock)
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(KEY_SUB_AQUAFLEX_DATABASE))
                {
                    if (rk == null) return "";

                    string valueName = "CURRENT";

                    try
                    {
                        return rk.GetValue(valueName).ToString();

                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e + " Reading registry " + valueName.ToUpper());
                        return "";
                    }
                    finally
                    {
                        if (rk != null)
                            rk.Close();
                    }
                }
            }

            /// <summary>
            /// Opens the CyveVo key for writing, creating it first if needed. Every value is
            /// stored as a string via ToString. A null value throws, which is caught, and the
            /// method returns false.
            /// </summary>
            private bool Write(string keyName, object value)
            {
                lock (registryLock)
                using (RegistryKey rk = Registry.LocalMachine)
                {
                    try
                    {
                        // CreateSubKey opens the key for writing and creates it, with any missing
                        // parent keys, when it does not exist.
                        RegistryKey key = rk.CreateSubKey(KEY_SUB_CYVEVO);
                        // Storing ToString text means booleans land as "True" or "False" and
                        // numbers as decimal text, which the getters later parse back.
                        key.SetValue(keyName, value.ToString());

                        if (key != null) key.Close();

                        return true;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e + "Writing registry " + keyName);
                        return false;
                    }
                    finally
                    {
                        if (rk != null)
                            rk.Close();
                    }
                }
            }

            /// <summary>
            /// Removes one value from the current-user copy of the key, creating that key first if
            /// it is absent. Returns true when CreateSubKey yields null; a missing value makes
            /// DeleteValue throw, which is logged and returns false.
            /// </summary>
            private bool DeleteKey(string keyName)
            {
                lock (registryLock)
                try
                {
                    RegistryKey rk = Registry.CurrentUser;
                    RegistryKey sk1 = rk.CreateSubKey(KEY_SUB_CYVEVO);
                    if (sk1 == null)
                        return true;
                    else
                        sk1.DeleteValue(keyName);

                    return true;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e + "Deleting SubKey SOFTWARE\\Dralanor Instruments\\CyveVo Manager");
                    return false;
                }
            }


            /// <summary>
            /// Deletes the key and everything beneath it under the current-user hive; an absent key
            /// counts as success and returns true.
            /// </summary>
            private bool DeleteSubKeyTree()
            {
                lock (registryLock)
                try
                {
                    RegistryKey rk = Registry.CurrentUser;
                    RegistryKey sk1 = rk.OpenSubKey(KEY_SUB_CYVEVO);
                    // If the RegistryKey exists, I delete it
                    if (sk1 != null)
                        rk.DeleteSubKeyTree(KEY_SUB_CYVEVO);
                    return true;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e + "Deleting SubKey SOFTWARE\\Dralanor Instruments\\CyveVo Manager");
                    return false;
                }
            }

            /// <summary>
            /// Counts the subkeys of the current-user copy of the key. It returns 0 both when the
            /// key is absent and when opening fails, so a 0 does not tell these cases apart.
            /// </summary>
            private int SubKeyCount()
            {
                lock (registryLock)
                try
                {
                    RegistryKey rk = Registry.CurrentUser;
                    RegistryKey sk1 = rk.OpenSubKey(KEY_SUB_CYVEVO);
                    // If the RegistryKey exists...
                    if (sk1 != null)
                        return sk1.SubKeyCount;
                    else
                        return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e + "Retriving subkeys of SOFTWARE\\Dralanor Instruments\\CyveVo Manager");
                    return 0;
                }

            }

            /// <summary>
            /// Counts the values of the current-user copy of the key, with the same 0 result for an
            /// absent key and for an error.
            /// </summary>
            private int ValueCount()
            {
                lock (registryLock)
                try
                {
                    RegistryKey rk = Registry.CurrentUser;
                    RegistryKey sk1 = rk.OpenSubKey(KEY_SUB_CYVEVO);
                    // If the RegistryKey exists...
                    if (sk1 != null)
                        return sk1.ValueCount;
                    else
                        return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e + " Retriving keys of SOFTWARE\\Dralanor Instruments\\CyveVo Manager");
                    return 0;
                }
            }
            #endregion
        }

        /// <summary>
        /// Gathers machine paths and environment details. It also creates the shared CyveVo
        /// document folder, its logs folder and the empty station database file inside it.
        /// </summary>
        public class MachineDetails
        {
            #region fields
            //constants
            private const string _stationDatabaseName = "Station Database.mdb";
            /// <summary>
            /// Folder name created inside the default location; LogsDirPath builds the same folder
            /// path from its own literal.
            /// </summary>
            private const string _logDirName = "logs";

            //private
            private string[] _logicalDrives;
            private string _machineName;
            private string _osVersion;
            private string _systemDirectory;
            private string _userName;
            /// <summary>
            /// RefreshDetails sets this to a path ending in a backslash, so names can be appended
            /// directly, as CreateNewStationDatabase and LogsDirPath do.
            /// </summary>
            private string _defaultInstallLocation = "";
            /// <summary>
            /// The older tool's folder, derived the same way; it is only inspected for an existing
            /// station database.
            /// </summary>
            private string _ashInstallLocation = "";
            private string _localApplicationData;
            private string _commonApplicationData;
            /// <summary>
            /// The expanded %AllUsersProfile% or %PUBLIC% text, chosen by the OS major version.
            /// </summary>
            private string _allUsers;
            private string _systemDrive;
            #endregion

            #region constructor
            /// <summary>
            /// Fills every cached field at once, so the paths are set as soon as an instance
            /// exists; RefreshDetails can be called again to pick up changes.
            /// </summary>
            public MachineDetails()
            {
                this.RefreshDetails();
            }
            #endregion

            #region properties

            //read-only
            /// <summary>
            /// Returns Default CyveVo installation path
            /// </summary>
            public string DefaultInstallPath
            {
                get { return _defaultInstallLocation; }
            }

            /// <summary>
            /// Returns old ASH installation path
            /// </summary>
            public string ASHInstallPath
            {
                get { return _ashInstallLocation; }
            }

            public string StationDatabaseName
            {
                get { return _stationDatabaseName; }
            }

            /// <summary>
            /// Relies on the trailing backslash of the default location and yields the same logs
            /// folder CreateAquaflexDefaultLocation makes, with a trailing backslash of its own.
            /// </summary>
            public string LogsDirPath
            {
                get { return _defaultInstallLocation + @"logs\"; }
            }

            /// <summary>
            /// Queries the drives on every read and also replaces the cached array that
            /// GetSystemDetails prints.
            /// </summary>
            public string[] GetLogicalDrives
            {
                get
                {
                    _logicalDrives = Environment.GetLogicalDrives();
                    return _logicalDrives;
                }
            }
            #endregion

            #region functions

            /// <summary>
            /// Creates the default folder and its logs folder when missing, then looks for the
            /// station database by exact file name. A freshly created folder holds no file, so the
            /// result is then false; the database itself is not created here.
            /// </summary>
            public bool IsStationDatabaseAvailable()
            {
                DirectoryInfo newDirectoryInfo = new DirectoryInfo(_defaultInstallLocation);
                bool retValue = false;

                if (!newDirectoryInfo.Exists)
                {
                    this.CreateAquaflexDefaultLocation();
                }

                // GetFiles queries the disk at this point, so it sees the folder even though
                // newDirectoryInfo was built before the folder was created.
                FileInfo[] data = newDirectoryInfo.GetFiles(_stationDatabaseName);

                if (data.Length > 0)
                {
                    retValue = true;
                }

                return retValue;
            }

            /// <summary>
            /// Checks the older tool's folder without creating anything; returns false when the
            /// folder or the file is missing.
            /// </summary>
            internal bool IsASHDatabaseAvailable()
            {
                DirectoryInfo newDirectoryInfo = new DirectoryInfo(_ashInstallLocation);
                bool retValue = false;

                if (newDirectoryInfo.Exists)
                {
                    FileInfo[] data = newDirectoryInfo.GetFiles(_stationDatabaseName);

                    if (data.Length > 0)
                    {
                        retValue = true;
                    }
                }
                return retValue;
            }

            /// <summary>
            /// The logs folder is only created together with the main folder, so an existing main
            /// folder without a logs folder is left as it is.
            /// </summary>
            public void CreateAquaflexDefaultLocation()
            {
                DirectoryInfo newDirectoryInfo = new DirectoryInfo(_defaultInstallLocation);
                if (!newDirectoryInfo.Exists)
                {
                    newDirectoryInfo.Create();
                    newDirectoryInfo.CreateSubdirectory(_logDirName);
                }
            }

            /// <summary>
            /// Copies the embedded database resource into the default folder, overwriting any
            /// existing file because of FileMode.Create. The folder must already exist; otherwise
            /// the FileStream constructor throws before the try block, and that exception is not
            /// wrapped.
            /// </summary>
            public void CreateNewStationDatabase()
            {
                System.Reflection.Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();

                // The manifest name must match the embedded resource exactly, space included. With
                // a wrong name GetManifestResourceStream returns null, and the Length access
                // inside the try throws.
                using (Stream file = thisExe.GetManifestResourceStream("CyveVo.Library.Database.Station Database.mdb"))
                {
                    // The target file is created or truncated before anything is read, so a
                    // failure below leaves an empty or partial file behind.
                    using (FileStream fs = new FileStream(this._defaultInstallLocation + _stationDatabaseName, FileMode.Create, FileAccess.ReadWrite))
                    {
                        try
                        {

                            // The whole resource is read into one buffer sized from its length and
                            // then written out in a single call.
                            byte[] data = new byte[file.Length];
                            file.Read(data, 0, (int)file.Length);
                            fs.Write(data, 0, (int)file.Length);
                        }
                        catch (Exception ex)
                        {
                            // Any read or write error inside the try surfaces as this exception,
                            // with the original kept as InnerException.
                            throw new Exception("Unable to create a new Station Database", ex);
                        }
                        finally
                        {
                            if (fs != null)
                                fs.Dispose();
                            if (file != null)
                                file.Dispose();
                        }
                    }
                }
            }

            /// <summary>
            /// Creates the CyveVo folder only when the older tool's folder holds a station
            /// database. No file is moved, and the method always returns false.
            /// </summary>
            public bool RenameDefaultInstallLocation()
            {
                DirectoryInfo newDirectoryInfo = new DirectoryInfo(_ashInstallLocation);
                bool retValue = false;

                if (newDirectoryInfo.Exists)
                {
                    FileInfo[] data = newDirectoryInfo.GetFiles(_stationDatabaseName);

                    if (data.Length > 0)
                    {
                        newDirectoryInfo = new DirectoryInfo(this._defaultInstallLocation);
                        if (!newDirectoryInfo.Exists)
                        {
                            newDirectoryInfo.Create();
                            newDirectoryInfo.CreateSubdirectory(_defaultInstallLocation + @"logs\");
                        }
                    }
                }

                return retValue;
            }

            /// <summary>
            /// Recomputes every cached field from the environment; the path properties and
            /// GetSystemDetails return these values until the next call.
            /// </summary>
            public void RefreshDetails()
            {
                _logicalDrives = Environment.GetLogicalDrives();
                _localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                _commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                _machineName = Environment.MachineName;
                _osVersion = Environment.OSVersion.ToString();
                _systemDirectory = Environment.SystemDirectory;
                _userName = Environment.UserName;
                // ExpandEnvironmentVariables leaves the text of an unset variable unchanged, so a
                // missing variable appears literally in the result; the same holds for the two
                // folder variables below.
                _systemDrive = Environment.ExpandEnvironmentVariables("%SystemDrive%");

                // Major version 5 uses %AllUsersProfile%, and every later version uses %PUBLIC%.
                // Both lead to the shared Documents folder under which the CyveVo and ASH folders
                // are placed.
                if (Environment.OSVersion.Version.Major == 5)
                {
                    _allUsers = Environment.ExpandEnvironmentVariables("%AllUsersProfile%");
                    _defaultInstallLocation = _allUsers + @"\Documents\Dralanor Instruments\CyveVo Manager\";
                    _ashInstallLocation = _allUsers + @"\Documents\Dralanor Instruments\ASH Manager\";
                }
                else //assume 6 or later
                {
                    _allUsers = Environment.ExpandEnvironmentVariables("%PUBLIC%");
                    _defaultInstallLocation = _allUsers + @"\Documents\Dralanor Instruments\CyveVo Manager\";
                    _ashInstallLocation = _allUsers + @"\Documents\Dralanor Instruments\ASH Manager\";
                }
            }

            /// <summary>
            /// Builds a plain-text report from the cached fields. Each value is right-aligned in a
            /// 20-character field, and longer values are printed in full.
            /// </summary>
            public string GetSystemDetails()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Current Computer Systems Enviroment Details").AppendLine();
                sb.AppendFormat("System Directory:{0,20}", _systemDrive).AppendLine();
                // Uses the cached drive array, so a drive added since the last refresh appears
                // only after RefreshDetails or the GetLogicalDrives property has run.
                sb.AppendFormat("GetLogicalDrives:{0,20}", String.Join(", ", _logicalDrives)).AppendLine();
                sb.AppendFormat("OS Version:{0,20}", _osVersion).AppendLine();
                sb.AppendFormat("Machine Name:{0,20}", _machineName).AppendLine();
                sb.AppendFormat("User Name:{0,20}", _userName).AppendLine();
                sb.AppendFormat("System Directory:{0,20}", _systemDirectory).AppendLine();
                sb.AppendFormat("Local Directory:{0,20}", _localApplicationData).AppendLine();
                sb.AppendFormat("Common Application Directory:{0,20}", _commonApplicationData).AppendLine();
                sb.AppendFormat("AllUsers Directory:{0,20}", _allUsers).AppendLine();

                return sb.ToString();
            }

            #endregion
        }
    }
}
