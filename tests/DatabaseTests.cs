/*
 * Checks the station database that Install.StartUp creates or upgrades at the default path, and
 * the station, network and Aquaflex rows DatabaseControl writes. Results are read both through
 * DatabaseControl and straight from the file with the sqlite3 command line tool.
 * StartWithoutStationDatabase deletes the file and reruns the start-up, so each test that calls it
 * begins from a new 7.0 database. Messages from Install's Updated event are collected to tell
 * which start-up path ran.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// The station database as Install creates and upgrades it, and the station, network and
    /// Aquaflex rows DatabaseControl keeps in it, on the default path under %PUBLIC%.
    /// </summary>
    [Collection("Station database")]
    public class DatabaseTests
    {
        /// <summary>
        /// A start on a machine without a station database and without a com port set, so Install
        /// skips device detection. Returns the database file.
        /// </summary>
        internal static string StartWithoutStationDatabase(List<string> messages = null)
        {
            new RegistryManager().ComType = "";
            MachineDetails md = new MachineDetails();
            string db = md.DefaultInstallPath + md.StationDatabaseName;
            // File.Delete does nothing when the file is absent, so this also works on a first run.
            File.Delete(db);
            Start(messages);
            return db;
        }

        static void Start(List<string> messages)
        {
            Install install = new Install();
            if (messages != null)
                install.Updated += (complete, message) => messages.Add(message);
            install.StartUp();
        }

        internal static string Sqlite3(string file, string sql)
        {
            // sqlite3 gets the path with forward slashes and the SQL in double quotes, so the SQL
            // must not contain a double quote; several statements can be joined with semicolons.
            ProcessStartInfo psi = new ProcessStartInfo("sqlite3", "\"" + file.Replace('\\', '/') + "\" \"" + sql + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Output is trimmed, so a single value compares as plain text, such as 7.0.
                return output.Trim();
            }
        }

        internal static string AquaflexSchema([CallerFilePath] string here = "")
        {
            // CallerFilePath fills here with this source file's path at compile time, so the
            // schema is found beside the sources rather than the build output.
            return Path.Combine(Path.GetDirectoryName(here), "..", "stubs", "Aquaflex.sql");
        }

        internal static DataBlock_FieldStation Station(string radioID)
        {
            DataBlock_FieldStation st = new DataBlock_FieldStation();
            st.StationNumber = 12;
            st.RadioID = radioID;
            st.ConfigCRC = "1A2B";
            st.BatteryVoltage = "12.60";
            // Sixteen channels, of which only the first is set.
            st.Channels = new int[16];
            st.Channels[0] = 7;   // air temperature
            st.StationName = "Top paddock";
            st.StationVersion = "3.22";
            st.AnalogZero = 1.5f;
            st.IPAddress = "127.0.0.1";
            st.RadioFirmwareVersion = "";
            st.LoggingInterval = 15;
            st.GroupSel = "North";
            st.Comments = "by the gate";
            return st;
        }

        [Fact]
        public void FirstStartCreatesTheStationDatabaseAtVersion7()
        {
            List<string> messages = new List<string>();
            string db = StartWithoutStationDatabase(messages);

            // A missing file takes the create path, and the registry then names the new file.
            Assert.Contains("No Station Database - creating a new Station Database\r\n", messages);
            Assert.Equal(db, new RegistryManager().StationDatabase);
            Assert.Equal("7.0", Sqlite3(db, "SELECT VersionNumber FROM DatabaseVersion"));
            string columns = Sqlite3(db, "SELECT group_concat(name) FROM pragma_table_info('tblASHUnits')");
            // Each column added in versions 6 and 7 must be present.
            foreach (string c in new[] { "CriticalAlertSent", "AlertSentDate", "WellSensorDepth", "HydrologgerMin", "LoggingInterval", "Comments", "GroupSel" })
                Assert.Contains(c, columns.Split(','));

            messages.Clear();
            // A second start over the same file takes the found path.
            Start(messages);
            Assert.Contains("Station Database found\r\n", messages);
        }

        [Fact]
        public void StationRowIsCreatedAndReadBack()
        {
            StartWithoutStationDatabase();
            DatabaseControl dc = new DatabaseControl();

            Assert.Equal(1, dc.Create_ActiveFieldStation(Station("0038E8680639")));

            // A lower-case radio ID finds the upper-case one stored, and the returned Id feeds the
            // where clause below.
            int id = dc.Read_IsRadioIDAvaliable("0038e8680639");
            ArrayList rows = dc.Read_StationDetails("Id = " + id);
            DataBlock_FieldStation st = (DataBlock_FieldStation)Assert.Single(rows);
            Assert.Equal(12, st.StationNumber);
            Assert.Equal("Top paddock", st.StationName);
            Assert.Equal(1.5f, st.AnalogZero);
            Assert.Equal(15, st.LoggingInterval);
            Assert.Equal("North", st.GroupSel);
            Assert.Equal("by the gate", st.Comments);
            // True because channel 0 was set to 7.
            Assert.True(dc.Read_RecordHasAirTemp(id));
        }

        [Fact]
        public void UpgradeKeepsStationRowsAndTheyReadBackWhole()
        {
            string db = StartWithoutStationDatabase();
            DatabaseControl dc = new DatabaseControl();
            dc.Create_ActiveFieldStation(Station("0038E8680639"));
            // a version 5 database (no version 6 and 7 columns) whose station watches for frost
            // and has its alarm email and phone set
            Sqlite3(db, "UPDATE DatabaseVersion SET VersionNumber = 5; UPDATE tblASHUnits SET FrostMonitor = 1, AlarmEmail = 'farm@example.org', AlarmPhone = '021 555';" +
                " ALTER TABLE tblASHUnits DROP COLUMN LoggingInterval; ALTER TABLE tblASHUnits DROP COLUMN Comments; ALTER TABLE tblASHUnits DROP COLUMN GroupSel");

            List<string> messages = new List<string>();
            Start(messages);

            // The upgrade path runs and brings the version back to 7.0 without losing the row.
            Assert.Contains("Older version of the Station Database found\r\n", messages);
            Assert.Equal("7.0", Sqlite3(db, "SELECT VersionNumber FROM DatabaseVersion"));
            DataBlock_FieldStation st = dc.Read_AllStationDetails(dc.Read_IsRadioIDAvaliable("0038E8680639"));
            Assert.Equal("Top paddock", st.StationName);
            Assert.True(st.FrostMonitor);
            Assert.Equal("farm@example.org 021 555", st.AlarmEmail + " " + st.AlarmPhone);
        }

        [Fact]
        public void NetworkIsCreatedOnceAndFoundByName()
        {
            StartWithoutStationDatabase();
            DatabaseControl dc = new DatabaseControl();
            NetworkSettings ns = new NetworkSettings { NetworkCodeNumber = 4321, NetworkName = "North Farm", IPAddress = "127.0.0.1", PortNumber = 4001 };

            Assert.Equal(1, dc.Create_Network(ns));
            // A second create with the same settings throws Exception.
            Assert.Throws<Exception>(() => dc.Create_Network(ns));

            // NORTH FARM finds North Farm, so the name lookup ignores case.
            Assert.Equal(4321, dc.Read_NetworkCode("NORTH FARM"));
            NetworkSettings read = dc.Read_NetworkSettings(4321);
            Assert.True(read.ID > 0);
            Assert.Equal("127.0.0.1", read.IPAddress);
            Assert.Equal(4001, read.PortNumber);
        }

        [Fact]
        public void AquaflexReadingIsWrittenOnceThenReportedAsDuplicate()
        {
            string aqd = Path.Combine(Path.GetTempPath(), "DatabaseTests.AQD");
            File.Delete(aqd);
            // Builds an empty Aquaflex database from the schema file with sqlite3's .read.
            Sqlite3(aqd, ".read '" + AquaflexSchema() + "'");
            RegistryManager rm = new RegistryManager();
            rm.AquaflexDatabaseSelection = "False";
            rm.AquaflexDatabase = aqd;
            DatabaseControl dc = new DatabaseControl();

            // The first write returns 1; the same sensor and time again returns 2, reported as a
            // duplicate.
            Assert.Equal(1, dc.Create_AquaflexSensorData(4711, "2024-05-01 10:00:00", 3200, 3600, 155, 3, 4));
            Assert.Equal(2, dc.Create_AquaflexSensorData(4711, "2024-05-01 10:00:00", 3200, 3600, 155, 3, 4));
        }

        [Fact]
        public void MissingAquaflexDatabaseIsReportedAsSuch()
        {
            DatabaseControl dc = new DatabaseControl();
            // Points at a file that does not exist without touching the registry.
            dc.SetAquaflexDatabasePath = Path.Combine(Path.GetTempPath(), "no such database.AQD");

            Exception e = Assert.Throws<Exception>(() => dc.Create_AquaflexSensorData(4711, "2024-05-01 10:00:00", 3200, 3600, 155, 3, 4));
            // The failure is wrapped, and the inner exception's message carries the code the test
            // expects.
            Assert.Equal("1001", e.InnerException.Message);
        }
    }
}
