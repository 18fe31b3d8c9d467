using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
            ProgramWindows.Ensure();
            RegistryManager rm = new RegistryManager();
            rm.ComType = "";   // no device detection
            int listeners = Trace.Listeners.OfType<DebugTraceListener>().Count();

            // its own %PUBLIC% has no station database yet
            string db = ProgramWindows.WithMainWindow(null, main => { });

            Assert.True(File.Exists(db) && new FileInfo(db).Length > 0);
            Assert.Equal(listeners + 1, Trace.Listeners.OfType<DebugTraceListener>().Count());
        }
    }
}
