/*
 * Drives base-station route handling and setup against a device process on the loopback interface,
 * started per test by DeviceTests.StartDevice and killed in a finally block so a failed assertion
 * does not leave it listening. Each test points a BaseStationWorker, or the worker inside a form,
 * at the returned NetworkSettings before any call that talks to the device. The route tests read
 * rows back through GetActiveDetails and the routes window. The setup test builds its form through
 * ProgramWindows.OnUiThread and polls on that thread until the device's answer is displayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using CyveVo.BaseStation;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// Base station routes over TCP/IP against the device stand-in (stubs/device_standin.py with
    /// its example file), through BaseStationWorker as the NewRoute form and Show All Routes use it,
    /// and through the routes window Show All Routes opens.
    /// </summary>
    public class BaseStationTests
    {
        [Fact]
        public void NewRouteIsReadBackAmongTheActiveRoutes()
        {
            NetworkSettings ns;
            Process device = DeviceTests.StartDevice("", out ns);
            try
            {
                using (BaseStationWorker worker = new BaseStationWorker())
                {
                    worker.NetworkSetting = ns;
                    // The route string is the leading number, then the radio ID the row is read
                    // back under, then a second radio ID; the asserts below expect them in columns
                    // 5, 1 and 6 of that row.
                    Assert.True(worker.NewRoute("2 0038E868063B 0038E8680639", false));
                    ArrayList routes = worker.GetActiveDetails();
                    // Single throws if the radio ID matches no row or more than one, so a
                    // duplicated route also fails here.
                    string[] route = routes.Cast<string[]>().Single(r => r[1] == "0038E868063B");
                    Assert.Equal("2", route[5]);
                    Assert.Equal("0038E8680639", route[6]);
                }
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void TwoRemovalsInOneRoutesWindowRemoveTheTwoRoutesChosen()
        {
            NetworkSettings ns;
            Process device = DeviceTests.StartDevice("", out ns);
            try
            {
                using (BaseStationWorker worker = new BaseStationWorker())
                using (frmActiveRoutesDetail window = new frmActiveRoutesDetail(true, ns))
                {
                    worker.NetworkSetting = ns;
                    // Adds a route for a third radio ID, so one Primary row remains after the two
                    // removals.
                    Assert.True(worker.NewRoute("1 0038E868063E", false));
                    // The window holds only what SetData gives it, so it is filled from the worker
                    // before Show.
                    window.SetData(worker.GetActiveDetails(), worker.GetSecondaryActiveDetails());
                    window.Show();
                    ListView list = (ListView)window.Controls["lvRoutes"];
                    List<string> shown = new List<string>();
                    using (StationDatabaseViewTests.Answer(DialogResult.OK, shown))
                    {
                        foreach (string radioID in new[] { "0038E8680639", "0038E868063A" })
                        {
                            // The item is looked up afresh for each radio ID, so the second pick
                            // is made in the list as it stands after the first removal; First
                            // throws if that Primary row is absent.
                            list.Items.Cast<ListViewItem>().First(i => i.Text == "Primary" && i.SubItems[2].Text == radioID).Selected = true;
                            // The private click handler is invoked by reflection with a null
                            // sender and empty event arguments.
                            typeof(frmActiveRoutesDetail).GetMethod("btnRemoveRoute_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
                        }
                    }

                    // No text reached the list handed to Answer during either removal.
                    Assert.Empty(shown);
                    Assert.Equal(new[] { "0038E868063E" }, worker.GetActiveDetails().Cast<string[]>().Select(r => r[1]));
                    // Rows are compared as type, column 1 and radio ID; 063A remains in the list
                    // as a Secondary row.
                    Assert.Equal(new[] { "Primary 1 0038E868063E", "Secondary 1 0038E868063A" },
                        list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text));
                }
            }
            finally
            {
                device.Kill();
            }
        }

        [Fact]
        public void ResetOfABaseStationThatDoesNotAnswerFails()
        {
            NetworkSettings ns;
            // The process is killed at once, so ns names a port on which the device no longer
            // answers.
            DeviceTests.StartDevice("", out ns).Kill();
            using (BaseStationWorker worker = new BaseStationWorker())
            {
                worker.NetworkSetting = ns;
                Assert.False(worker.ManualResetProcedure());
            }
        }

        [Theory]
        [InlineData("2.20", "", false)]
        [InlineData("2.31", "de-DE", true)]
        public void BaseStationSetupOffersASecondNetworkLetterOnlyAboveVersion25(string version, string culture, bool offered)
        {
            NetworkSettings ns;
            string stations = Path.GetTempFileName();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build output until an ancestor folder holds the example file.
            while (!File.Exists(Path.Combine(dir, "stubs", "stations.example.json")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            // Copies the example with its version value swapped for this case's; for 2.31 the
            // replace changes nothing, and it matches only that exact spacing, so other formatting
            // leaves 2.31 in place and the 2.20 case fails at the version assert.
            File.WriteAllText(stations, File.ReadAllText(Path.Combine(dir, "stubs", "stations.example.json")).Replace("\"version\": \"2.31\"", "\"version\": \"" + version + "\""));
            Process device = DeviceTests.StartDevice("", out ns, stations);
            System.Globalization.CultureInfo old = null;
            frmBaseStationSetup form = null;
            try
            {
                // Culture is changed on the UI thread, where the form is built, and the old
                // culture is kept for the finally block.
                ProgramWindows.OnUiThread(() =>
                {
                    old = System.Threading.Thread.CurrentThread.CurrentCulture;
                    // The de-DE case reads the dotted version under a culture whose decimal
                    // separator is a comma; the empty name gives the invariant culture.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(culture);
                    // After construction the form's private _bs worker is reached by reflection
                    // and pointed at the device before Show.
                    form = new frmBaseStationSetup(true);
                    ((BaseStationWorker)typeof(frmBaseStationSetup).GetField("_bs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).NetworkSetting = ns;
                    form.Show();
                });
                string shown = "";
                // Polls up to 100 times, 300 ms apart, about 30 seconds, until the version label
                // is no longer empty; each read runs on the UI thread.
                for (int i = 0; i < 100 && shown == ""; i++)
                {
                    System.Threading.Thread.Sleep(300);
                    ProgramWindows.OnUiThread(() => shown = form.Controls.Find("lblSoftwareVersionValue", true)[0].Text);
                }
                Assert.Equal(version, shown);
                ProgramWindows.OnUiThread(() =>
                {
                    Assert.Equal(offered, form.Controls.Find("cmbNetworkID2", true)[0].Visible);
                    // With the second box shown, the first box is 38 wide; otherwise it is 77.
                    Assert.Equal(offered ? 38 : 77, form.Controls.Find("cmbNetworkID", true)[0].Width);
                });
            }
            finally
            {
                ProgramWindows.OnUiThread(() =>
                {
                    // form stays null if construction failed, hence the null check; culture is
                    // restored on the same thread it was changed on.
                    form?.Dispose();
                    System.Threading.Thread.CurrentThread.CurrentCulture = old;
                });
                device.Kill();
                File.Delete(stations);
            }
        }
    }
}
