using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyveVo.BaseStation;
using CyveVo.FieldStation;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using CyveVo.SensorData;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// Sensor data download through StationDataManager.Process from the device stand-in over
    /// TCP/IP into a fresh Aquaflex database, and the warnings LogManager makes of its logs.
    /// </summary>
    [Collection("Station database")]
    public class DownloadTests
    {
        // beside the station database, so test runs with their own PUBLIC do not share it
        string _aqd = new MachineDetails().DefaultInstallPath + "DownloadTests.AQD";
        StringWriter _log = new StringWriter();

        /// <summary>
        /// A fresh station database and .AQD, the stand-in started and network 1 pointing at it.
        /// </summary>
        Process Start(string extra, out NetworkSettings ns)
        {
            DatabaseTests.StartWithoutStationDatabase();
            File.Delete(_aqd);
            DatabaseTests.Sqlite3(_aqd, ".read '" + DatabaseTests.AquaflexSchema() + "'");
            RegistryManager rm = new RegistryManager();
            rm.AquaflexDatabaseSelection = "False";
            rm.AquaflexDatabase = _aqd;
            Process device = DeviceTests.StartDevice(extra, out ns);
            ns.NetworkCodeNumber = 1;
            ns.NetworkName = "Farm";
            new DatabaseControl().Create_Network(ns);
            return device;
        }

        /// <summary>
        /// The station's row as Read from Station makes it, with the configuration CRC given.
        /// </summary>
        static void AddStation(NetworkSettings ns, string radioID, string crc = null)
        {
            StationDataWorker sw = new StationDataWorker(radioID != "");
            sw.NetworkSetting = ns;
            sw.ReadAllFieldStationDetails(radioID, false);
            DataBlock_FieldStation st = sw.FieldStation;
            st.ConfigCRC = crc ?? st.ConfigCRC;
            new DatabaseControl().Create_ActiveFieldStation(st);
        }

        StationDataManager Download(bool radio, int stationNumber = -1)
        {
            StationDataManager manager = new StationDataManager(radio, new List<string>(), "9600");
            manager.erManager = new LogManager(new TextWriterTraceListener(_log));
            manager.Process(true, stationNumber);
            manager.erManager.ProcessNetworkMessage(manager.LastNetworkReadName, manager.NetworkProcessLog);
            return manager;
        }

        string Sql(string sql)
        {
            return DatabaseTests.Sqlite3(_aqd, sql);
        }

        [Fact]
        public void ExampleStationLandsInTheAquaflexDatabaseAndASecondRunFetchesOnlyNewerRecords()
        {
            NetworkSettings ns;
            Process device = Start(" --direct", out ns);
            try
            {
                AddStation(ns, "");
                Download(false);

                // network 1, station 7: sensor id 107; Aquaflex sensors by serial number
                Assert.Equal("1|1150|0|24.31|1.51|18.2\n1|562|0|25.19|1.71|18.0\n4|107|0|17.1||\n5|107|0|50.0||\n6|107|0|3000.0||\n"
                    + "7|107|0|1.0||\n8|107|0|1.0||\n14|107|0|59.1397849462366||\n14|107|15|381.0||\n18|107|0|3000.0||\n"
                    + "19|107|0|1000.0||\n14|107|21|1.51||",
                    Sql("SELECT c.Type, d.SENSOR_ID, c.METER_ID, d.MOISTURE_RAW, d.CONDUCTIVITY, d.TEMPERATURE_RAW FROM tblLocationData d "
                        + "JOIN tblLocationConfig c USING (LOCATION_ID) WHERE d.DATE_TIME = '2024-06-03 13:45:00' ORDER BY c.LOCATION_ID").Replace("\r", ""));
                // 32 readings of 12 sensors and the battery voltage
                Assert.Equal("385|2024-06-03 06:00:00", Sql("SELECT COUNT(*), MIN(DATE_TIME) FROM tblLocationData"));
                Assert.Equal("2024-06-03 13:45:00|12.60|1", DatabaseTests.Sqlite3(new RegistryManager().StationDatabase,
                    "SELECT LastRecordTime, BatteryVoltage, UpToDate FROM tblASHUnits"));

                // readings the station already delivered are not asked for again
                Sql("DELETE FROM tblLocationData WHERE DATE_TIME > '2024-06-03 13:00:00' AND DATE_TIME < '2024-06-04'");
                Download(false);
                Assert.Equal("350", Sql("SELECT COUNT(*) FROM tblLocationData"));
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void EachDownloadWritesTheBatteryVoltageItReadToTheAquaflexDatabase()
        {
            NetworkSettings ns;
            Process device = Start(" --direct", out ns);
            string stations = Path.GetTempFileName();
            try
            {
                AddStation(ns, "");
                Download(false);
                device.Kill();
                File.WriteAllText(stations, File.ReadAllText(Path.Combine(device.StartInfo.WorkingDirectory,
                    "stubs", "stations.example.json")).Replace("\"battery\": 12.6,", "\"battery\": 11.4,"));
                device = DeviceTests.StartDevice(" --direct", out ns, stations);
                DatabaseTests.Sqlite3(new RegistryManager().StationDatabase, "UPDATE NetworkSettings SET Port = " + ns.PortNumber);
                Download(false);

                // the battery rows are stamped with the time of the download
                Assert.Equal("12.6\n11.4", Sql("SELECT MOISTURE_RAW FROM tblLocationData WHERE DATE_TIME > '2025-01-01 00:00' ORDER BY rowid").Replace("\r", ""));
            }
            finally
            {
                device.Kill();
                File.Delete(stations);
            }
        }

        [Fact]
        public void StationWhoseConfigurationCrcDiffersIsReportedForEachNetworkAndNothingIsStored()
        {
            NetworkSettings ns;
            Process device = Start(" --direct", out ns);
            try
            {
                AddStation(ns, "", "0000");
                // a second network reaches the same station
                new DatabaseControl().Create_Network(new NetworkSettings { NetworkCodeNumber = 2, NetworkName = "Hill", IPAddress = ns.IPAddress, PortNumber = ns.PortNumber });

                StationDataManager manager = Download(false);

                ArrayList station = (ArrayList)((ArrayList)manager.NetworkProcessLog[2])[0];
                Assert.Equal(LoggingManager.ERROR_CONFIG_FILE_CRC, ((LogEntry)station[3]).entryCode);
                Assert.Contains("Network: 1 - Station Name: 7 - The CRC in the Database does not match the Field Station CRC", _log.ToString());
                Assert.Contains("Network: 2 - Station Name: 7 - The CRC in the Database does not match the Field Station CRC", _log.ToString());
                Assert.Equal("0", Sql("SELECT COUNT(*) FROM tblLocationData"));
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void StationThatDoesNotAnswerIsRetriedAndReported()
        {
            NetworkSettings ns;
            Process device = Start("", out ns);
            try
            {
                AddStation(ns, "0038E868063A");
                new DatabaseControl().Update_AllNetworkCodesInFieldStation(1);
                // without routes the base station reaches no station
                BaseStationWorker bsw = new BaseStationWorker();
                bsw.NetworkSetting = ns;
                bsw.InitialiseAllRoutes();

                StationDataManager manager = Download(true, 8);

                ArrayList station = (ArrayList)((ArrayList)manager.NetworkProcessLog[1])[0];
                Assert.Equal(LoggingManager.ERROR_NO_STATION_RESPONSE, ((LogEntry)station[3]).entryCode);
                Assert.Contains("Network: 1 - Station Name: 8 - No Station Response", _log.ToString());
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void StatusCheckInRadioModeReportsAnOverdueStationAndItsLowBattery()
        {
            RegistryManager rm = new RegistryManager();
            string shown = null;
            ProgramWindows.WithMainWindow(() =>
            {
                DatabaseTests.StartWithoutStationDatabase();
                DataBlock_FieldStation st = DatabaseTests.Station("0038E8680639");
                st.BatteryVoltage = "11.20";
                DatabaseControl dc = new DatabaseControl();
                dc.Create_ActiveFieldStation(st);
                // hourly downloads allow six hours without data
                dc.UpdateFieldStation_LastRecordTime(st.RadioID, "12", DateTime.Now.AddHours(-7));
                rm.Mode = "1";
                rm.DownloadInterval = "1";
                rm.WarningBoxEnabled = "On";
            }, main =>
            {
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(frmMain).GetMethod("tmrStatusChecker_Tick", hidden).Invoke(main, new object[] { null, EventArgs.Empty });
                WarningMessageBox box = (WarningMessageBox)typeof(frmMain).GetField("_warnLastDownloadDate", hidden).GetValue(main);
                shown = ((TextBox)typeof(WarningMessageBox).GetField("textDisplay", hidden).GetValue(box)).Text;
                box.Dispose();
            });
            rm.Mode = "0";

            Assert.Contains("Station 12, Top paddock has not had any data downloads in the last 7 hours", shown);
            Assert.Contains("Station 12, Top paddock Low battery voltage detected", shown);
        }

        [Fact]
        public void StatusCheckThatFailsIsScheduledAgain()
        {
            RegistryManager rm = new RegistryManager();
            bool scheduled = false;
            ProgramWindows.WithMainWindow(() =>
            {
                DatabaseTests.StartWithoutStationDatabase();
                rm.Mode = "1";
                rm.DownloadInterval = "1";
            }, main =>
            {
                // the station database can no longer be read
                DatabaseTests.Sqlite3(rm.StationDatabase, "DROP TABLE tblASHUnits");
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(frmMain).GetMethod("tmrStatusChecker_Tick", hidden).Invoke(main, new object[] { null, EventArgs.Empty });
                scheduled = ((System.Windows.Forms.Timer)typeof(frmMain).GetField("tmrStatusChecker", hidden).GetValue(main)).Enabled;
            });
            rm.Mode = "0";

            Assert.True(scheduled);
        }
    }
}
