using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

// The tests share the station database, the registry and the trace listeners: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyveVo.Tests
{
    /// <summary>
    /// Test helper: builds the program's log windows (which register the debug and serial trace
    /// listeners the workers look up) on a thread of their own that pumps messages, as the
    /// program's UI thread does, so the listeners' Invoke calls are served.
    /// </summary>
    static class ProgramWindows
    {
        static readonly object _lock = new object();
        static frmDebugWindow _debug;

        public static void Ensure()
        {
            lock (_lock)
            {
                if (_debug != null)
                    return;
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread ui = new Thread(() =>
                {
                    _debug = new frmDebugWindow();
                    IntPtr handle = _debug.Handle;   // so OnUiThread can Invoke on it
                    new frmSerialWindowView();
                    ready.Set();
                    Application.Run();
                });
                ui.IsBackground = true;
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                ready.WaitOne();
            }
        }

        /// <summary>
        /// Runs the action on the windows' UI thread, as the program runs its forms.
        /// </summary>
        public static void OnUiThread(MethodInvoker action)
        {
            Ensure();
            _debug.Invoke(action);
        }

        /// <summary>
        /// Starts the main window as Program.Main does, under a %PUBLIC% of its own (the test
        /// windows' serial log stays in the old one), after prepare has run there. Then it hands
        /// the window to use on the UI thread and disposes it as at exit, its scheduled download
        /// stopped so that it does not run in later tests. %PUBLIC% and the registry's station
        /// database path are put back; the station database the start used is returned.
        /// </summary>
        public static string WithMainWindow(Action prepare, Action<frmMain> use)
        {
            Ensure();
            string oldPublic = Environment.GetEnvironmentVariable("PUBLIC");
            Environment.SetEnvironmentVariable("PUBLIC", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            RegistryManager rm = new RegistryManager();
            string oldStationDatabase = rm.StationDatabase;
            prepare?.Invoke();
            OnUiThread(() =>
            {
                frmMain main = new frmMain();
                use(main);
                ((System.Timers.Timer)typeof(frmMain).GetField("_sensorDownload", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).Dispose();
                main.Dispose();
            });
            MachineDetails md = new MachineDetails();
            string db = md.DefaultInstallPath + md.StationDatabaseName;
            Environment.SetEnvironmentVariable("PUBLIC", oldPublic);
            rm.StationDatabase = oldStationDatabase;
            return db;
        }
    }
}
