/*
 * Starts the Python device process and talks to it over TCP/IP through BaseStationWorker and
 * SensorDataWorker, and drives CyveVoPorter over a pseudo-terminal made by socat. StartDevice,
 * which BaseStationTests also uses, picks a port, waits for the process's first output line, sets
 * the registry com type to TCP/IP and returns settings for the loopback address; callers must kill
 * the returned process. The download test makes two calls, the second passing the first result's
 * LastTime.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CyveVo;
using CyveVo.BaseStation;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using CyveVo.SensorData;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// Talks TCP/IP to the device stand-in (stubs/device_standin.py with its example file) through
    /// the program's workers.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// Radio ID whose download reports station number 7.
        /// </summary>
        const string Station7 = "0038E8680639";

        /// <summary>
        /// extra is appended right after the port, so it must start with a space, as in "
        /// --direct"; a relative stations path resolves against the folder holding the script, and
        /// an absolute one such as a temp file is used as given.
        /// </summary>
        internal static Process StartDevice(string extra, out NetworkSettings ns, string stations = "stubs/stations.example.json")
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "device_standin.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            // Binding port 0 lets the system choose a free port, and the listener is stopped
            // before the device starts.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // halved, a free port of the ephemeral range falls below it and below 32768, the most
            // the station database's SMALLINT NetworkSettings.Port holds
            int port = ((IPEndPoint)probe.LocalEndpoint).Port / 2;
            probe.Stop();
            ProcessStartInfo psi = new ProcessStartInfo("python3",
                "stubs/device_standin.py \"" + stations + "\" " + port + extra);
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process device = Process.Start(psi);
            device.StandardOutput.ReadLine(); // listening
            ProgramWindows.Ensure();
            new RegistryManager().ComType = "TCP/IP";
            // Only the address and port are set; the network code and name stay unset.
            ns = new NetworkSettings { IPAddress = "127.0.0.1", PortNumber = port };
            return device;
        }

        static int ModeOf(string extra)
        {
            NetworkSettings ns;
            Process device = StartDevice(extra, out ns);
            // -1 is returned if nothing writes the mode before a failure.
            int mode = -1;
            try
            {
                BaseStationWorker worker = new BaseStationWorker();
                worker.NetworkSetting = ns;
                // mode is an out argument, so a value written before an exception is still seen
                // here.
                worker.GetBaseStationVersion(out mode);
            }
            catch (Exception)
            {
                // a field station has no base station version; the mode is still reported
            }
            finally
            {
                device.Kill();
            }
            return mode;
        }

        [Fact]
        public void VersionQueryTellsBaseStationFromFieldStationAlone()
        {
            Assert.Equal(1, ModeOf(""));
            // With --direct the device answers as a field station and reports mode 0; without it,
            // as a base station with mode 1.
            Assert.Equal(0, ModeOf(" --direct"));
        }

        [Fact]
        public void SensorDataDownloadsInBlocksAndContinuesAfterTheLastTime()
        {
            NetworkSettings ns;
            Process device = StartDevice("", out ns);
            try
            {
                SensorDataWorker worker = new SensorDataWorker(true);
                worker.NetworkSetting = ns;

                // The first call passes an empty last time.
                DataBlock_FieldStationRecord first = worker.RetrieveFieldStationSensorData(Station7, "", false, false);
                ArrayList records = (ArrayList)first.Records[0];
                DataRecords r0 = (DataRecords)records[0];
                Assert.Equal(7, first.StationNumber);
                Assert.Equal(16, first.NumChannels);
                // 24 records at 15-minute steps run from 06:00 to 11:45, the FormattedLastTime
                // checked below, with MoreToCome set.
                Assert.Equal(24, records.Count);
                Assert.True(first.MoreToCome);
                Assert.Equal(new DateTime(2024, 6, 3).ToOADate(), r0.DayDouble);
                Assert.Equal(6, r0.Hour);
                Assert.Equal(0, r0.Min);
                Assert.Equal(new[] { 2400, 150, 120, 2550, 170, 118, -15, 0, 0, 0, 0, 512, 350, 0, 0, 1200 }, r0.Records);
                Assert.Equal(new DateTime(2024, 6, 3, 11, 45, 0), first.FormattedLastTime);

                // The second call resumes from first.LastTime and returns the remaining 8 records,
                // 12:00 to 13:45, with MoreToCome cleared and the same configuration CRC as the
                // first block.
                DataBlock_FieldStationRecord rest = worker.RetrieveFieldStationSensorData(Station7, first.LastTime, false, false);
                records = (ArrayList)rest.Records[0];
                DataRecords last = (DataRecords)records[records.Count - 1];
                Assert.Equal(8, records.Count);
                Assert.False(rest.MoreToCome);
                Assert.Equal(first.ConfigBlockCRC, rest.ConfigBlockCRC);
                Assert.Equal(13, last.Hour);
                Assert.Equal(45, last.Min);
                Assert.Equal(new[] { 2431, 151, 182, 2519, 171, 180, 171, 5, 3, 1, 1, 605, 381, 3, 1, 1510 }, last.Records);
            }
            finally
            {
                device.Kill();
            }
        }

        /// <summary>
        /// A serial device at path that sends back what it is sent (socat linking a pty to cat).
        /// </summary>
        static Process EchoDevice(string path)
        {
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + path + " EXEC:cat") { UseShellExecute = false });
            // Waits up to 100 polls of 50 ms, 5 seconds, for socat to create the link, and returns
            // even if the link never appears.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(50);
            return socat;
        }

        [Fact]
        public void SerialPortTakesANewNameWhileOpenEchoesEachCommandAndKeepsTheReply()
        {
            ProgramWindows.Ensure();
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "port"), echo = Path.Combine(dir, "echo");
            // An empty ordinary file is opened as the first port.
            File.WriteAllText(file, "");
            Process device = EchoDevice(echo);
            RichTextBox uiWindow = null;
            // The handle is forced on the UI thread so this box belongs to that thread.
            ProgramWindows.OnUiThread(() => { uiWindow = new RichTextBox(); IntPtr h = uiWindow.Handle; });
            try
            {
                using (CyveVoPorter porter = new CyveVoPorter(CyveVoPorter.LOW_SPEED_BAUDRATE))
                using (RichTextBox window = new RichTextBox())
                {
                    // Forces the handle on the test thread, so this box is written from its own
                    // thread.
                    IntPtr handle = window.Handle;
                    porter.PortName = file;
                    porter.OpenComPort();
                    porter.DisplayWindow = window;   // written from the window's own thread
                    porter.WriteLineToComPort("#VE");
                    Assert.Contains("#VE", window.Text);

                    // The port name changes while the port is open.
                    porter.PortName = echo;
                    porter.DisplayWindow = uiWindow;   // written from another thread, as the workers write
                    // repeated, as a reply is lost only when it comes in before the echo is written
                    for (int i = 0; i < 20; i++)
                    {
                        porter.FlushCom();
                        porter.WriteLineToComPort("#VE");
                        // Waits up to 50 × 20 ms, one second, for four characters: the echoed #VE
                        // and its carriage return.
                        for (int t = 0; t < 50 && porter.ComReturnData_String.Length < 4; t++)
                            Thread.Sleep(20);
                        Assert.Equal("#VE\r", porter.ComReturnData_String);
                    }
                    Assert.True(porter.IsSerialPortOpen);
                    // The file holds a single #VE\r, so after the rename every write went to the
                    // echo device and none to the file.
                    Assert.Equal("#VE\r", File.ReadAllText(file));
                }
            }
            finally
            {
                device.Kill();
                // The box is disposed on the thread that created it.
                ProgramWindows.OnUiThread(() => uiWindow.Dispose());
                Directory.Delete(dir, true);
            }
        }
    }
}
