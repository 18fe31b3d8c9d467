using System;

namespace CyveVo
{
    /// <summary>
    /// The PC's local time, daylight saving applied, used to set and check station clocks.
    /// </summary>
    public class DayLightSaving
    {
        public DateTime LocalAdjustedTime
        {
            get { return DateTime.Now; }
        }
    }
}
