using System;

namespace CyveVo
{
    /// <summary>
    /// A station's last downloaded record time and battery voltage, as read from the station
    /// database for the overdue-station check.
    /// </summary>
    public class StationLastRecordTime
    {
        public int ID;
        public int StationNumber;
        public string StationName;
        public int NetworkCodeNumber;
        public double BatteryVoltage;
        public DateTime LastRecordTime;
    }
}
