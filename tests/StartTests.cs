using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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

        /// <summary>Serves the window manager's replies for up to two seconds, until done.</summary>
        static bool PumpUntil(Func<bool> done)
        {
            for (int i = 0; i < 40 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        [Fact]
        public void MinimiseHidesTheMainWindowAndADoubleClickOnTheTrayIconBringsItBack()
        {
            new RegistryManager().ComType = "";
            bool hidden = false, restored = false;
            ProgramWindows.WithMainWindow(null, main =>
            {
                main.Show();
                PumpUntil(() => false);
                main.WindowState = FormWindowState.Minimized;
                hidden = PumpUntil(() => !main.Visible);
                typeof(frmMain).GetMethod("notifyIcon_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
                PumpUntil(() => false);
                restored = main.Visible && main.WindowState == FormWindowState.Normal;
            });

            Assert.Equal("True True", hidden + " " + restored);
        }
    }
}
