using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using CyveVo.Library.SystemEnviromentManager;

namespace CyveVo.Tests
{
    /// <summary>
    /// Starts the device stand-in (stubs/device_standin.py with its example file or another) over TCP/IP on a
    /// free port of 127.0.0.1 (below 32768, as the Port columns are SMALLINT) and sets the program to TCP/IP.
    /// </summary>
    static class DeviceStandIn
    {
        public static Process Start(string extra, out NetworkSettings ns, string file = "stubs/stations.example.json")
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "device_standin.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            // a free port that fits the station database's SMALLINT Port column
            int port = 20000 + Process.GetCurrentProcess().Id % 10000;
            while (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port))
                port++;
            ProcessStartInfo psi = new ProcessStartInfo("python3",
                "stubs/device_standin.py " + file + " " + port + extra);
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process device = Process.Start(psi);
            device.StandardOutput.ReadLine(); // listening
            ProgramWindows.Ensure();
            new RegistryManager().ComType = "TCP/IP";
            ns = new NetworkSettings { IPAddress = "127.0.0.1", PortNumber = port };
            return device;
        }
    }
}
