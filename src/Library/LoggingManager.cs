/*
 * Integer log codes, grouped as ERROR_ and WARNING_ names. Most are positive and unique, but
 * ERROR_UNKNOWN is -1. No code is defined for 0, 2, 12, 18, 19 or 20.
 */
namespace CyveVo.Library
{
    /// <summary>
    /// Codes of the log entries that LogManager turns into warning and email messages. They carry
    /// the same numbers as DownloadExceptions.
    /// </summary>
    public class LoggingManager
    {
        public const int ERROR_UNKNOWN = -1;
        public const int ERROR_CONFIG_FILE_CRC = 1;
        public const int ERROR_CONFIG_FILE_TIMESTAMP = 3;
        public const int ERROR_STATION_NOT_LOGGING = 4;
        public const int ERROR_LOW_BATTERY = 5;
        public const int ERROR_DATA_MEMORY_CORRUPT = 6;
        public const int ERROR_STATION_MESSAGE_ID = 7;
        public const int ERROR_NO_FIELD_STATIONS = 8;
        public const int ERROR_STATION_NODOWNLOAD_OVERTIME_X = 9;
        public const int ERROR_CONFIG_FILE_UPDATE = 10;
        public const int ERROR_COMMON_SQL_PATCH = 11;
        public const int ERROR_NO_STATION_RESPONSE = 13;
        public const int ERROR_NETWORK_NOT_AVAILABLE = 14;
        public const int ERROR_NO_IP_FOR_FS = 15;
        public const int WARNING_CLOCK_TIME_OUT = 16;
        /// <summary>
        /// WARNING_MEMORY_CORRUPT and ERROR_MEMORY_CORRUPT share 17, so a logged 17 cannot tell the
        /// two apart.
        /// </summary>
        public const int WARNING_MEMORY_CORRUPT = 17;
        public const int ERROR_MEMORY_CORRUPT = 17;
        public const int WARNING_LOW_BATTERY = 21;
        public const int ERROR_CORRUPT_STATION_MESSAGE = 22;
        /// <summary>
        /// The four pulse count codes run consecutively from 23 to 26.
        /// </summary>
        public const int ERROR_STATION_PULSE_COUNT_999 = 23;
        public const int ERROR_STATION_PULSE_COUNT_001 = 24;
        public const int ERROR_STATION_PULSE_COUNT_002 = 25;
        public const int ERROR_STATION_PULSE_COUNT_003 = 26;
        public const int ERROR_CORRUPTED_TIME_DATE = 27;
        public const int ERROR_STATION_LOW_ALARM_USER = 28;
        public const int ERROR_START_EXE_FAILED = 29;
        public const int ERROR_DOWNLOAD_EARLIER_THAN_RECORDED = 30;
    }
}
