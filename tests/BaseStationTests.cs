using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CyveVo.BaseStation;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// Base station routes over TCP/IP against the device stand-in (stubs/device_standin.py with
    /// its example file), through BaseStationWorker as the NewRoute form and Show All Routes use it.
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
                    Assert.True(worker.NewRoute("2 0038E868063B 0038E8680639", false));
                    ArrayList routes = worker.GetActiveDetails();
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
    }
}
