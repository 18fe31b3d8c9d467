/*
 * Opens frmConfigure and frmNetworkDatabaseView, sets their controls the way a user would, and
 * checks what lands in the registry, the station database and the status strip. OpenDialog resets
 * the registry values the dialog starts from and runs Install.StartUp with no com type before the
 * dialog is built, so each dialog test begins from the same settings. Private event handlers are
 * reached by reflection through Call or GetMethod. The class is in the "Station database" xUnit
 * collection, so xUnit does not run it in parallel with other tests of that collection, which
 * rewrite the same database and registry values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyveVo;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// The Configure dialog, filled in through its own controls as a user fills them.
    /// </summary>
    [Collection("Station database")]
    public class ConfigureTests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches child controls recursively and takes the first match; an unknown name
            // throws on the [0] index and a control of another type throws on the cast.
            return (T)form.Controls.Find(name, true)[0];
        }

        static frmConfigure OpenDialog(StatusStrip strip)
        {
            ProgramWindows.Ensure();
            RegistryManager rm = new RegistryManager();
            rm.SetupRegistry();
            rm.DownloadIntervalMinutes = "5";
            rm.Mode = "0";
            // An empty com type makes Install.StartUp skip device detection.
            rm.ComType = "";
            new Install().StartUp();
            // The dialog opens at the low baud rate, so the save test can see it change to the
            // high one.
            frmConfigure configure = new frmConfigure(false, CyveVoPorter.LOW_SPEED_BAUDRATE);
            configure.DisplayWindow = strip;
            return configure;
        }

        [Fact]
        public void SaveWritesTheSettingsTheProgramReadsBack()
        {
            StatusStrip strip = new StatusStrip();
            // Five labels are added so each index the dialog writes to exists; the test reads the
            // first three.
            for (int i = 0; i < 5; i++)
                strip.Items.Add(new ToolStripStatusLabel());
            bool? radio = null;
            frmConfigure configure = OpenDialog(strip);
            // Records the value ModeChanged raises, so the test can check that the event fired
            // with true for Radio mode.
            configure.ModeChanged += b => radio = b;

            Find<ComboBox>(configure, "cmbComType").SelectedItem = CONSTANTS.TCP_IP;
            Find<RadioButton>(configure, "rbRadio").Checked = true;
            Find<ComboBox>(configure, "cmbBaudRate").SelectedItem = CyveVoPorter.HIGH_SPEED_BAUDRATE;
            // 4 in the interval box and 30 in the minutes box produce the third label, Download
            // Interval 4 hours - 30 mins past hour.
            Find<ComboBox>(configure, "cmbDownloadInterval").SelectedItem = "4";
            Find<NumericUpDown>(configure, "nudDownloadIntervalMinutes").Value = 30;
            Find<CheckBox>(configure, "chkWarningBox").Checked = false;
            Find<TextBox>(configure, "txtFrostCritical").Text = "2";
            Find<TextBox>(configure, "txtSMTPPort").Text = "2525";

            // SaveSettings returns true on success; the checks below read through a new
            // RegistryManager, so they see what was stored.
            Assert.True(configure.SaveSettings());

            RegistryManager rm = new RegistryManager();
            Assert.Equal(CONSTANTS.TCP_IP, rm.ComType);
            // Choosing rbRadio stores mode 1, where OpenDialog had set 0.
            Assert.Equal("1", rm.Mode);
            Assert.Equal(CONSTANTS.OFF, rm.WarningBoxEnabled);
            Assert.Equal("2", rm.FrostThreshold_Critical);
            Assert.Equal(2525, rm.SMTPServerPort);
            Assert.Equal(CyveVoPorter.HIGH_SPEED_BAUDRATE, configure.BaudRate);
            Assert.True(radio);
            Assert.Equal("TCP/IP|Radio Mode|Download Interval 4 hours - 30 mins past hour",
                strip.Items[0].Text + "|" + strip.Items[1].Text + "|" + strip.Items[2].Text);
        }

        [Fact]
        public void IPEndPointAddsTheNetworkAndMakesItCurrent()
        {
            frmConfigure configure = OpenDialog(new StatusStrip());
            // Starts at 1000 and steps past each code that already has a name, since
            // Read_NetworkName gives an empty string for an unused code; Farm plus the code then
            // gives a name no earlier run has used.
            int code = 1000;
            while (new DatabaseControl().Read_NetworkName(code).Length > 0)
                code++;
            Find<TextBox>(configure, "txtNetworkName").Text = "Farm " + code;
            Find<TextBox>(configure, "txtNetworkCode").Text = code.ToString();
            Find<TextBox>(configure, "txtIPNumber").Text = "127.0.0.1";
            Find<TextBox>(configure, "txtPort").Text = "5001";

            // Adding stores the network, makes its code the registry's current network and selects
            // its name in cmbNetwork, as the asserts after it check.
            Assert.True(configure.AddIPEndPoint());

            Assert.Equal(code.ToString(), new RegistryManager().NetworkCode);
            NetworkSettings ns = new DatabaseControl().Read_NetworkSettings(code);
            Assert.Equal("Farm " + code, ns.NetworkName);
            Assert.Equal("127.0.0.1", ns.IPAddress);
            Assert.Equal(5001, ns.PortNumber);
            Assert.Equal("Farm " + code, Find<ComboBox>(configure, "cmbNetwork").SelectedItem);
        }

        [Fact]
        public void IPEndPointWithAPortTheStationDatabaseCannotHoldShowsItsErrorAndTheNetworkViewListsAndDeletesTheOthers()
        {
            // Starts from a newly created database, so networks 1 and 3 are its only rows.
            DatabaseTests.StartWithoutStationDatabase();
            new DatabaseControl().Create_Network(new NetworkSettings { NetworkCodeNumber = 1, NetworkName = "Farm", IPAddress = "127.0.0.1", PortNumber = 5001 });
            new DatabaseControl().Create_Network(new NetworkSettings { NetworkCodeNumber = 3, NetworkName = "Creek", IPAddress = "127.0.0.1", PortNumber = 5003 });
            frmConfigure configure = OpenDialog(new StatusStrip());
            Find<TextBox>(configure, "txtNetworkName").Text = "Hill";
            Find<TextBox>(configure, "txtNetworkCode").Text = "2";
            Find<TextBox>(configure, "txtIPNumber").Text = "127.0.0.1";
            // 40000 is above 32767, the most the station database's SMALLINT port column holds, so
            // storing network 2 fails.
            Find<TextBox>(configure, "txtPort").Text = "40000";
            List<string> shown = new List<string>();
            string listed, left;
            using (StationDatabaseViewTests.Answer(DialogResult.Yes, shown))
            {
                // AddIPEndPoint returns false and network 2 is never written, as the read of its
                // name below confirms.
                Assert.False(configure.AddIPEndPoint());
                using (frmNetworkDatabaseView view = new frmNetworkDatabaseView())
                {
                    view.Show();
                    // DoEvents processes the messages queued by Show before the grid is read.
                    Application.DoEvents();
                    DataGridView grid = (DataGridView)view.Controls["dataGridView1"];
                    listed = string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Network Name"].Value));
                    // Row 0 is Farm, so the delete handler removes Farm and leaves Creek in both
                    // the grid and the database.
                    grid.CurrentCell = grid.Rows[0].Cells["Network Name"];
                    typeof(frmNetworkDatabaseView).GetMethod("btnDeleteRecord_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
                    left = string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Network Name"].Value));
                }
            }

            Assert.Equal(2, shown.Count);   // the error, then the question before the delete
            Assert.StartsWith("Unable to add the network due to a Station Database error", shown[0]);
            Assert.Equal("", new DatabaseControl().Read_NetworkName(2));
            Assert.Equal("Farm,Creek", listed);
            Assert.Equal("Creek", left);
            Assert.Equal("Creek", string.Join(",", new DatabaseControl().Read_AllNetworkNames().Cast<string>()));
        }

        static void Call(frmNetworkDatabaseView view, string handler, object sender)
        {
            // Invokes a private handler by name with the given sender and EventArgs.Empty; an
            // unknown name gives a null method and the call throws.
            typeof(frmNetworkDatabaseView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { sender, EventArgs.Empty });
        }

        [Fact]
        public void NetworkViewOfAMissingStationDatabaseShowsItsErrorAndAnEmptyListTakesADoubleClick()
        {
            DatabaseTests.StartWithoutStationDatabase();
            ProgramWindows.Ensure();
            using (frmNetworkDatabaseView view = new frmNetworkDatabaseView())
            {
                view.Show();
                Application.DoEvents();
                DataGridView grid = (DataGridView)view.Controls["dataGridView1"];
                // The new database holds no networks, so the grid is empty and the double-click
                // handler runs with no row to act on.
                Assert.Equal(0, grid.Rows.Count);
                Call(view, "dataGridView1_DoubleClick", grid);
            }

            RegistryManager rm = new RegistryManager();
            string stationDatabase = rm.StationDatabase;
            // Last throws if no listener of that type name is registered; the listener is removed
            // for the call and added back in the finally block.
            TraceListener debug = Trace.Listeners.Cast<TraceListener>().Last(l => l.GetType().Name == "DebugTraceListener");
            List<string> shown = new List<string>();
            // A random name under the temp folder points the registry at a database file that does
            // not exist.
            rm.StationDatabase = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Trace.Listeners.Remove(debug);
            try
            {
                using (StationDatabaseViewTests.Answer(DialogResult.OK, shown))
                using (frmNetworkDatabaseView view = new frmNetworkDatabaseView())
                    Call(view, "DataForm_Shown", view);
            }
            finally
            {
                Trace.Listeners.Add(debug);
                // Restores the registry path so later tests find the station database again.
                rm.StationDatabase = stationDatabase;
            }

            // Exactly one message is expected: the viewing error raised from DataForm_Shown.
            Assert.StartsWith("There is a problem with viewing the Station database", Assert.Single(shown));
        }

        [Fact]
        public void SettingsReadBackUnchangedWhileThreeThreadsUseTheRegistryAtOnce()
        {
            // These three values are the ones every thread must read back unchanged.
            RegistryManager rm = new RegistryManager();
            rm.SMTPServerHost = "127.0.0.1";
            rm.SMTPServerFromEmailAddress = "cyvevo@example.org";
            rm.DownloadIntervalMinutes = "5";
            ConcurrentBag<string> wrong = new ConcurrentBag<string>();
            // as the UI thread saves while the download timer and the email worker read
            Thread[] threads = new Thread[3];
            for (int t = 0; t < threads.Length; t++)
            {
                // Only thread 0 writes; the flag is a fresh copy per loop pass, whereas all three
                // lambdas would share the single for variable t.
                bool writes = t == 0;
                threads[t] = new Thread(() =>
                {
                    for (int i = 0; i < 2000; i++)
                    {
                        RegistryManager r = new RegistryManager();
                        // Every 10th of 2000 passes, 200 writes in all, sets DownloadInterval,
                        // which must not disturb the minutes or the mail settings read next.
                        if (writes && i % 10 == 0)
                            r.DownloadInterval = "1";
                        string read = r.SMTPServerHost + "|" + r.SMTPServerFromEmailAddress + "|" + r.DownloadIntervalMinutes;
                        // Each mismatch is kept, so a failure shows what was read.
                        if (read != "127.0.0.1|cyvevo@example.org|5")
                            wrong.Add(read);
                    }
                });
                threads[t].Start();
            }
            foreach (Thread thread in threads)
                thread.Join();

            Assert.Empty(wrong);
            // The instance created before the threads still reads the mail values after they
            // finish.
            Assert.Equal("127.0.0.1|cyvevo@example.org", rm.SMTPServerHost + "|" + rm.SMTPServerFromEmailAddress);
        }
    }
}
