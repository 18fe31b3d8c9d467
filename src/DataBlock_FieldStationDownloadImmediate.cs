using System;
using System.Globalization;

namespace CyveVo
{
    /// <summary>
    /// A frost-monitored station and its immediate (#DI) reading: air temperature in tenths of a
    /// degree and the two state inputs, with the alarm flags held in the station database.
    /// </summary>
    public class DataBlock_FieldStationDownloadImmediate
    {
        public int StationDatabaseID;
        public int StationNumber;
        public string RadioID;
        public bool CriticalAlarmSent;
        public bool WarningAlarmSent;
        public string StationName;
        public string StationVersion;
        public int BlockVersion;
        public int AirTempValue;
        public int State1Value;
        public int State2Value;
        public bool IsCritical;
        public bool IsWarning;

        /// <summary>
        /// Digits after the decimal point of StationVersion as an integer, as
        /// DataBlock_FieldStation.StationMinorVersion reads them.
        /// </summary>
        public int StationMinorVersion
        {
            get
            {
                double d;
                if (StationVersion == null || !Double.TryParse(StationVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return 0;
                return Convert.ToInt32((d - Math.Truncate(d)) * 100);
            }
        }
    }
}
