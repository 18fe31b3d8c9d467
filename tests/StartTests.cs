using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    // Runs alone: the start changes %PUBLIC% and the station database path in the registry.
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection { }

    /// <summary>
    /// Starts the main window as Program.Main does, on a machine with no station database.
    /// </summary>
    [Collection("Start")]
    public class StartTests
    {
        [Fact]
        public void StartCreatesTheStationDatabaseAndRegistersTheDebugListener()
        {
            ProgramWindows.Ensure();   // its serial log stays under the old %PUBLIC%
            // A %PUBLIC% of its own: no station database yet, and a serial log no other listener holds.
            string oldPublic = Environment.GetEnvironmentVariable("PUBLIC");
            Environment.SetEnvironmentVariable("PUBLIC", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            RegistryManager rm = new RegistryManager();
            string oldStationDatabase = rm.StationDatabase;
            rm.ComType = "";   // no device detection
            int listeners = Trace.Listeners.OfType<DebugTraceListener>().Count();

            // On the UI thread, as Main runs it; disposed as at exit, so the tray icon goes with it,
            // and its scheduled download stopped, which would otherwise run in later tests.
            ProgramWindows.OnUiThread(() =>
            {
                frmMain main = new frmMain();
                ((System.Timers.Timer)typeof(frmMain).GetField("_sensorDownload", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).Dispose();
                main.Dispose();
            });

            MachineDetails md = new MachineDetails();
            string db = md.DefaultInstallPath + md.StationDatabaseName;
            Environment.SetEnvironmentVariable("PUBLIC", oldPublic);
            rm.StationDatabase = oldStationDatabase;

            Assert.True(File.Exists(db) && new FileInfo(db).Length > 0);
            Assert.Equal(listeners + 1, Trace.Listeners.OfType<DebugTraceListener>().Count());
        }
    }
}
