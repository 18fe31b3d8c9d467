namespace CyveVo
{
    /// <summary>
    /// One row of the station database's NetworkSettings table: where a network's stations are
    /// reached over TCP/IP and which Aquaflex database their data goes to.
    /// </summary>
    public class NetworkSettings
    {
        public int ID;
        public int NetworkCodeNumber;
        public string NetworkName;
        public string IPAddress;
        public int PortNumber;
        public string AquaflexDatabasePath;
        /// <summary>
        /// True once the settings have been read from the station database.
        /// </summary>
        public bool Set;
    }
}
