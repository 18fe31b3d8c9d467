using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using CyveVo;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using CyveVo.SensorData;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// Fast download cycles through FastDownloadManager against the device stand-in, whose example
    /// file has station 7 at 2.5 °C and station 8 at -1.5 °C; the thresholds vary instead.
    /// </summary>
    public class FrostTests
    {
        static string _aqd = Path.Combine(Path.GetTempPath(), "FrostTests.AQD");

        /// <summary>
        /// A fresh station database whose frost-monitored stations (SQL values) sit on a network
        /// served by the stand-in, an empty Aquaflex database and the given thresholds.
        /// </summary>
        static Process Setup(string stations, string lower, string critical, string warning, string reArm)
        {
            string db = DatabaseTests.StartWithoutStationDatabase();
            NetworkSettings ns;
            Process device = DeviceTests.StartDevice("", out ns);
            DatabaseTests.Sqlite3(db, "INSERT INTO NetworkSettings (NetworkCode, IPNumber, Port) VALUES (1, '127.0.0.1', " + ns.PortNumber + ");" +
                "INSERT INTO tblASHUnits (StationNumber, RadioID, StationName, StationVersion, Active, FrostMonitor) VALUES " + stations);
            File.Delete(_aqd);
            DatabaseTests.Sqlite3(_aqd, ".read '" + DatabaseTests.AquaflexSchema() + "'");
            RegistryManager rm = new RegistryManager();
            rm.NetworkCode = "1";
            rm.AquaflexDatabaseSelection = "False";
            rm.AquaflexDatabase = _aqd;
            rm.LowerFrostThreshold = lower;
            rm.FrostThreshold_Critical = critical;
            rm.FrostThreshold_Warning = warning;
            rm.FrostThreshold_ReArm = reArm;
            return device;
        }

        [Fact]
        public void CrossingsAlertOnceAndTheAirTemperatureIsStored()
        {
            Process device = Setup("(7, '0038E8680639', 'North Block', '2.41', 1, 1), (8, '0038E868063A', 'South Block', '2.41', 1, 1)", "5", "1", "3", "4");
            try
            {
                FastDownloadManager fm = new FastDownloadManager();
                fm.Process(false);

                Assert.True(fm.ContinueFastDownloadMode);
                Assert.Equal(2, fm.FieldStations.Count);
                DataBlock_FieldStationDownloadImmediate north = (DataBlock_FieldStationDownloadImmediate)fm.FieldStations[0];
                DataBlock_FieldStationDownloadImmediate south = (DataBlock_FieldStationDownloadImmediate)fm.FieldStations[1];
                Assert.True(north.IsWarning && !north.IsCritical);
                Assert.True(south.IsCritical);
                Assert.Equal("-1.5\n2.5", DatabaseTests.Sqlite3(_aqd, "SELECT MOISTURE_RAW FROM tblLocationData WHERE SENSOR_ID IN (7, 8) AND LOCATION_ID IN (SELECT LOCATION_ID FROM tblLocationConfig WHERE Type = 4) ORDER BY 1"));

                // the alert email records the alerts sent, so the next cycle queues none
                Task<string> mail = EmailTests.Listen();
                EmailEngine ee = new EmailEngine("frost@alerts.example", "", true);
                ee.FrostMonitorStations = fm.FieldStations;
                ee.SendEmail();
                Assert.Contains("South Block (number 8) is at or below the critical", mail.Result);
                fm = new FastDownloadManager();
                fm.Process(false);
                Assert.True(fm.ContinueFastDownloadMode);
                Assert.Empty(fm.FieldStations);
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void ThresholdsOfZeroAndBelowApply()
        {
            Process device = Setup("(8, '0038E868063A', 'South Block', '2.41', 1, 1)", "0", "-1", "Off", "Off");
            try
            {
                FastDownloadManager fm = new FastDownloadManager();
                fm.Process(false);

                Assert.True(fm.ContinueFastDownloadMode);
                Assert.True(((DataBlock_FieldStationDownloadImmediate)Assert.Single(fm.FieldStations)).IsCritical);
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void AboveReArmTheAlertsAreReArmedAndAboveLowerFastModeEnds()
        {
            Process device = Setup("(7, '0038E8680639', 'North Block', '2.41', 1, 1)", "2", "Off", "Off", "2");
            try
            {
                new DatabaseControl().Update_FrostMonitor_ReArm(true, true, 1);

                FastDownloadManager fm = new FastDownloadManager();
                fm.Process(false);

                Assert.False(fm.ContinueFastDownloadMode);
                DataBlock_FieldStationDownloadImmediate north = (DataBlock_FieldStationDownloadImmediate)new DatabaseControl().Read_FieldStation_WithFrostMonitor()[0];
                Assert.False(north.CriticalAlarmSent || north.WarningAlarmSent);
            }
            finally
            {
                device.Kill();
            }
        }
    }
}
