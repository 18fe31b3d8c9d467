/*
 * Holds one field station's configuration and status as a mutable value type: each stored value
 * has a plain get/set property, and a few read-only properties derive values from the stored text.
 * StationMinorVersion reads the fractional part of the version string. StationTime_Formatted turns
 * a compact day-number-and-time string into display text, and LastRecordTime_RawFormat builds that
 * same compact form from an ordinary date string. The nested OptionalFieldsEnabled struct keeps
 * one flag for each value property of the same name, from DownloadInterval through HydrologgerMin.
 * Because the outer type is a struct, assigning it copies every field by value, except that the
 * channel array is a reference the copies share.
 */
using System;
using System.Globalization;

namespace CyveVo
{
    public struct DataBlock_FieldStation
    {
        private bool _useReciprocalRoute;
        private Int32 _id;
        private Int32 _configVersion;
        private String _networkID;
        private String _radioID;
        private String _stationName;
        private Int32 _stationNumber;
        private String _stationVersion;
        private Int32 _pulseInput1Vol;
        private Int32 _pulseInput2Vol;
        private Int32 _pulseInput1Type;
        private Int32 _pulseInput2Type;
        private Int32 _aquaflexSN1;
        private Int32 _aquaflexSN2;
        private Int32 _loggingInterval;
        private String _configCRC;
        private String _stationsTime;
        private String _lastRecordTime;
        private Boolean _upToDate;
        private String _batteryVoltage;
        private Boolean _batteryOK;
        private Boolean _loggingStarted;
        /// <summary>
        /// Array reference: the Channels setter stores the caller's array without copying, so a
        /// change made through either reference shows in both, and every copy of this struct shares
        /// it. Its length is not tied to ChannelsInUse or to the fixed 16 of ChannelsAvaliable.
        /// </summary>
        private int[] _channel;
        private Int32 _channelsInUse;
        private float _analogZero;
        private float _analogMax;
        private float _wellSensorDepth;
        private String _radioFirmwareVersion;
        private Int32 _downloadInterval;
        private float _p1MaxFlowRate;
        private float _p2MaxFlowRate;
        private float _aqua1Max;
        private float _aqua2Max;
        private float _aqua1Min;
        private float _aqua2Min;
        private String _alarmEmail;
        private String _alarmPhone;
        private float _wellDepthMax;
        private float _analogMaxValue;
        private float _analogMinValue;
        private float _hydrologgerMax;
        private float _hydrologgerMin;
        private String _comments;
        private String _groupSel;
        /// <summary>
        /// A public field rather than a property, so station.fieldsEnabled.Aqua1Max = true changes
        /// this struct's own flags in place; through a property the assignment would target a
        /// returned copy and would not compile. Each flag pairs with the same-named value property
        /// below, e.g. fieldsEnabled.Aqua1Max with Aqua1Max, but nothing in this struct reads the
        /// flags, so what they govern is up to callers.
        /// </summary>
        public OptionalFieldsEnabled fieldsEnabled;

        private String _ipAddress;
        private int _portNumber;
        private String _networkID2;
        private bool _frostMonitor;

        /// <summary>
        /// Twelve independent flags, all false in a default instance, each stored and returned
        /// unchanged by its property.
        /// </summary>
        public struct OptionalFieldsEnabled
        {
            private Boolean _downloadInterval;
            private Boolean _p1MaxFlowRate;
            private Boolean _p2MaxFlowRate;
            private Boolean _aqua1Max;
            private Boolean _aqua2Max;
            private Boolean _aqua1Min;
            private Boolean _aqua2Min;
            private Boolean _wellDepthMax;
            private Boolean _analogMaxValue;
            private Boolean _analogMinValue;
            private Boolean _hydrologgerMax;
            private Boolean _hydrologgerMin;


            public Boolean DownloadInterval
            {
                get { return this._downloadInterval; }
                set { this._downloadInterval = value; }
            }
            public Boolean P1MaxFlowRate
            {
                get { return this._p1MaxFlowRate; }
                set { this._p1MaxFlowRate = value; }
            }
            public Boolean P2MaxFlowRate
            {
                get { return this._p2MaxFlowRate; }
                set { this._p2MaxFlowRate = value; }
            }
            public Boolean Aqua1Max
            {
                get { return this._aqua1Max; }
                set { this._aqua1Max = value; }
            }
            public Boolean Aqua2Max
            {
                get { return this._aqua2Max; }
                set { this._aqua2Max = value; }
            }
            public Boolean Aqua1Min
            {
                get { return this._aqua1Min; }
                set { this._aqua1Min = value; }
            }
            public Boolean Aqua2Min
            {
                get { return this._aqua2Min; }
                set { this._aqua2Min = value; }
            }
            public Boolean WellDepthMax
            {
                get { return this._wellDepthMax; }
                set { this._wellDepthMax = value; }
            }
            public Boolean AnalogMaxValue
            {
                get { return this._analogMaxValue; }
                set { this._analogMaxValue = value; }
            }
            public Boolean AnalogMinValue
            {
                get { return this._analogMinValue; }
                set { this._analogMinValue = value; }
            }
            public Boolean HydrologgerMax
            {
                get { return this._hydrologgerMax; }
                set { this._hydrologgerMax = value; }
            }
            public Boolean HydrologgerMin
            {
                get { return this._hydrologgerMin; }
                set { this._hydrologgerMin = value; }
            }
        }

        public bool UseReciprocalRoute
        {
            get { return _useReciprocalRoute; }
            set { _useReciprocalRoute = value; }
        }


        /// <summary>
        /// Exposes the _id field under a different name and keeps the value as given.
        /// </summary>
        public int StationDatabaseID
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public int ConfigVersion
        {
            get { return this._configVersion; }
            set { this._configVersion = value; }
        }

        public String NetworkID
        {
            get { return this._networkID; }
            set { this._networkID = value; }
        }

        public String RadioID
        {
            get { return this._radioID; }
            set { this._radioID = value; }
        }

        public String StationName
        {
            get { return this._stationName; }
            set { this._stationName = value; }
        }

        public int StationNumber
        {
            get { return this._stationNumber; }
            set { this._stationNumber = value; }
        }

        public String StationVersion
        {
            get { return this._stationVersion; }
            set { this._stationVersion = value; }
        }

        /// <summary>
        /// Returns the digits after the decimal point of StationVersion, scaled to hundredths, as a
        /// whole number; the integer part is discarded, and a null, empty or unparsable version
        /// yields 0.
        /// </summary>
        public int StationMinorVersion
        {
            get
            {
                int val = 0;
                if (this._stationVersion != null)
                {
                    double d;
                    // Stations write the version with a period, so it is read with the invariant
                    // culture whatever the machine's decimal separator.
                    bool is_valid = Double.TryParse(this._stationVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    if (is_valid)
                    {
                        // Keeps only the fractional part and scales it by 100: "2.15" gives 0.15 *
                        // 100, slightly below 15 in binary floating point, so the rounding on the
                        // next line matters. "2.5" gives 50, the same as "2.50", and "2.05" gives
                        // 5.
                        d = (d - Math.Truncate(d)) * 100;
                        // Convert.ToInt32 rounds to the nearest integer, with halves going to
                        // even, instead of truncating; this absorbs the floating-point error
                        // above, where a truncating cast could turn 15 into 14.
                        val = Convert.ToInt32(d);
                    }
                }
                return val;
            }
        }

        public int PulseInput1Vol
        {
            get { return this._pulseInput1Vol; }
            set { this._pulseInput1Vol = value; }
        }

        public int PulseInput2Vol
        {
            get { return this._pulseInput2Vol; }
            set { this._pulseInput2Vol = value; }
        }

        public int PulseInput1Type
        {
            get { return this._pulseInput1Type; }
            set { this._pulseInput1Type = value; }
        }

        public int PulseInput2Type
        {
            get { return this._pulseInput2Type; }
            set { this._pulseInput2Type = value; }
        }

        public int AquaflexSN1
        {
            get { return this._aquaflexSN1; }
            set { this._aquaflexSN1 = value; }
        }

        public int AquaflexSN2
        {
            get { return this._aquaflexSN2; }
            set { this._aquaflexSN2 = value; }
        }

        public int LoggingInterval
        {
            get { return this._loggingInterval; }
            set { this._loggingInterval = value; }
        }

        public String ConfigCRC
        {
            get { return this._configCRC; }
            set { this._configCRC = value; }
        }

        public String StationTime
        {
            get { return this._stationsTime; }
            set { this._stationsTime = value; }
        }

        /// <summary>
        /// Expects StationTime laid out as five characters of OLE Automation day number, one
        /// separator character, then five characters of time, which is the form
        /// LastRecordTime_RawFormat produces. The day number becomes the current culture's short
        /// date, and the time text is appended unchanged after a space.
        /// </summary>
        public string StationTime_Formatted
        {
            get
            {
                string temp = "";
                if (this._stationsTime != null && this._stationsTime.Length > 0)
                {
                    try
                    {
                        DateTime d = DateTime.FromOADate(Convert.ToDouble(this._stationsTime.Substring(0, 5)));
                        temp = string.Format("{0:d}", d);
                        // Needs at least 11 characters. A shorter string, a non-numeric day part
                        // or a day number outside the OLE date range throws here or on the line
                        // above and lands in the catch.
                        temp += " " + this._stationsTime.Substring(6, 5);
                    }

                    catch
                    {
                        // Any failure yields an empty string, the same result as a null or empty
                        // StationTime.
                        temp = "";
                    }
                }
                return temp;
            }
        }

        public String LastRecordTime
        {
            get { return this._lastRecordTime; }
            set { this._lastRecordTime = value; }
        }

        /// <summary>
        /// Builds the compact form read by StationTime_Formatted and FormattedLastTime: the whole
        /// OLE day number of the date, a colon, then the time as 24-hour HH:mm. Null or empty input
        /// gives an empty string. Text that Convert.ToDateTime cannot parse in the current culture
        /// throws, as nothing here catches it.
        /// </summary>
        public string LastRecordTime_RawFormat
        {
            get
            {
                if (this._lastRecordTime != null && this._lastRecordTime.Length > 0)
                {
                    // Formatting as a short date and parsing it back drops the time of day, so
                    // ToOADate on the next line returns a whole number of days with no fraction.
                    DateTime justDate = Convert.ToDateTime(String.Format("{0:d}", Convert.ToDateTime(this._lastRecordTime)));
                    double theDoubleDate = (justDate.ToOADate());
                    // A whole-number double prints without a decimal separator, so the day part
                    // holds only digits. The readers take exactly five characters, which lines up
                    // only while the day number has five digits.
                    String theDate = theDoubleDate.ToString();
                    // HH gives a two-digit 24-hour hour, so the time part is always five
                    // characters, e.g. 09:05.
                    String theTime = String.Format("{0:HH:mm}", Convert.ToDateTime(this._lastRecordTime));
                    String completeStamp = theDate + ":" + theTime;
                    return completeStamp;
                }
                else
                {
                    return "";
                }

            }
        }

        public Boolean UpToDate
        {
            get { return this._upToDate; }
            set { this._upToDate = value; }
        }

        public String BatteryVoltage
        {
            get { return this._batteryVoltage; }
            set { this._batteryVoltage = value; }
        }

        public Boolean BatteryOK
        {
            get { return this._batteryOK; }
            set { this._batteryOK = value; }
        }

        public Boolean LoggingStarted
        {
            get { return this._loggingStarted; }
            set { this._loggingStarted = value; }
        }

        public int[] Channels
        {
            get { return this._channel; }
            set { this._channel = value; }
        }

        public int ChannelsInUse
        {
            get { return this._channelsInUse; }
            set { this._channelsInUse = value; }
        }

        /// <summary>
        /// Fixed at 16 whatever Channels or ChannelsInUse hold; there is no setter.
        /// </summary>
        public int ChannelsAvaliable
        {
            get { return 16; }
        }

        public float AnalogZero
        {
            get { return this._analogZero; }
            set { this._analogZero = value; }
        }

        public float AnalogMax
        {
            get { return this._analogMax; }
            set { this._analogMax = value; }
        }

        public float WellSensorDepth
        {
            get { return this._wellSensorDepth; }
            set { this._wellSensorDepth = value; }
        }

        public String RadioFirmwareVersion
        {
            get { return this._radioFirmwareVersion; }
            set { this._radioFirmwareVersion = value; }
        }

        /// <summary>
        /// Its matching flag is fieldsEnabled.DownloadInterval; the value is stored whether or not
        /// that flag is set.
        /// </summary>
        public int DownloadInterval
        {
            get { return this._downloadInterval; }
            set { this._downloadInterval = value; }
        }

        public float P1MaxFlowRate
        {
            get { return this._p1MaxFlowRate; }
            set { this._p1MaxFlowRate = value; }
        }

        public float P2MaxFlowRate
        {
            get { return this._p2MaxFlowRate; }
            set { this._p2MaxFlowRate = value; }
        }

        public float Aqua1Max
        {
            get { return this._aqua1Max; }
            set { this._aqua1Max = value; }
        }

        public float Aqua2Max
        {
            get { return this._aqua2Max; }
            set { this._aqua2Max = value; }
        }

        public float Aqua1Min
        {
            get { return this._aqua1Min; }
            set { this._aqua1Min = value; }
        }

        public float Aqua2Min
        {
            get { return this._aqua2Min; }
            set { this._aqua2Min = value; }
        }

        public String AlarmEmail
        {
            get { return this._alarmEmail; }
            set { this._alarmEmail = value; }
        }

        public String AlarmPhone
        {
            get { return this._alarmPhone; }
            set { this._alarmPhone = value; }
        }

        public float WellDepthMax
        {
            get { return this._wellDepthMax; }
            set { this._wellDepthMax = value; }
        }

        public float AnalogMaxValue
        {
            get { return this._analogMaxValue; }
            set { this._analogMaxValue = value; }
        }

        public float AnalogMinValue
        {
            get { return this._analogMinValue; }
            set { this._analogMinValue = value; }
        }

        public float HydrologgerMax
        {
            get { return this._hydrologgerMax; }
            set { this._hydrologgerMax = value; }
        }

        public float HydrologgerMin
        {
            get { return this._hydrologgerMin; }
            set { this._hydrologgerMin = value; }
        }

        public String Comments
        {
            get { return this._comments; }
            set { this._comments = value; }
        }

        public String GroupSel
        {
            get { return this._groupSel; }
            set { this._groupSel = value; }
        }

        public String IPAddress
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }

        
        public int PortNumber
        {
            get { return this._portNumber; }
            set { this._portNumber = value; }
        }
        
        public String NetworkID2
        {
            get { return this._networkID2; }
            set { this._networkID2 = value; }
        }
        
        public bool FrostMonitor
        {
            get { return _frostMonitor; }
            set { _frostMonitor = value; }
        }
    }
}
