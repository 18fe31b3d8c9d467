namespace CyveVo
{
    /// <summary>
    /// One logged record of a data block: its time (OLE day number, hour, minute) and one value a
    /// channel. A struct, so each record added to a list keeps its own values.
    /// </summary>
    public struct DataRecords
    {
        public int DayInt;
        public double DayDouble;
        public int Hour;
        public int Min;
        public int[] Records;

        /// <summary>
        /// True when both records have the same time and the same values.
        /// </summary>
        public static bool Compare(DataRecords dr1, DataRecords dr2)
        {
            if (dr1.DayInt != dr2.DayInt || dr1.DayDouble != dr2.DayDouble || dr1.Hour != dr2.Hour || dr1.Min != dr2.Min)
                return false;
            if (dr1.Records == null || dr2.Records == null)
                return dr1.Records == dr2.Records;
            if (dr1.Records.Length != dr2.Records.Length)
                return false;
            for (int i = 0; i < dr1.Records.Length; i++)
            {
                if (dr1.Records[i] != dr2.Records[i])
                    return false;
            }
            return true;
        }
    }
}
