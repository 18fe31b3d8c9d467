using System;
using System.Threading;
using System.Windows.Forms;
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
    }
}
