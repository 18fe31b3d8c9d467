using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyveVo;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// EmailEngine sends through the SMTP settings in the registry: to a listener the test opens,
    /// and to a port where nothing listens; the main window's email worker sends frost alerts.
    /// </summary>
    public class EmailTests
    {
        /// <summary>
        /// Points the SMTP settings at a one-mail SMTP listener on 127.0.0.1 and returns what the
        /// client sent it.
        /// </summary>
        internal static Task<string> Listen()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            SetSmtpPort(((IPEndPoint)listener.LocalEndpoint).Port);
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader r = new StreamReader(client.GetStream()))
                using (StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    string mail = "", line;
                    bool data = false;
                    w.WriteLine("220 test");
                    while ((line = r.ReadLine()) != null && !line.StartsWith("QUIT"))
                    {
                        mail += line + "\n";
                        if (line == "DATA")
                            w.WriteLine("354 go on");
                        else if (!data || line == ".")
                            w.WriteLine("250 ok");
                        data = line == "DATA" || (data && line != ".");
                    }
                    w.WriteLine("221 bye");
                    listener.Stop();
                    return mail;
                }
            });
        }

        static void SetSmtpPort(int port)
        {
            RegistryManager rm = new RegistryManager();
            rm.SMTPServerHost = "127.0.0.1";
            rm.SMTPServerPort = port;
            rm.SMTPServerUser = "";
            rm.SMTPServerFromEmailAddress = "cyvevo@alerts.example";
        }

        [Fact]
        public void MessageReachesTheServerWithItsAddressSubjectAndBody()
        {
            Task<string> received = Listen();
            EmailEngine ee = new EmailEngine("client@alerts.example", "Station no.7 is not logging", false);
            ee.EmailSubject = "Station alerts from North Farm";

            ee.SendEmail();

            Assert.True(ee.EmailSentOK, ee.ExceptionMessages);
            string mail = received.Result;
            Assert.Contains("RCPT TO:<client@alerts.example>", mail);
            Assert.Contains("Subject: Station alerts from North Farm", mail);
            Assert.Contains("Station no.7 is not logging", mail);
        }

        [Fact]
        public void SendToAClosedPortFailsWithTheReasonAndDoesNotThrow()
        {
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            SetSmtpPort(((IPEndPoint)closed.LocalEndpoint).Port);
            closed.Stop();
            EmailEngine ee = new EmailEngine("client@alerts.example", "body", false);

            ee.SendEmail();

            Assert.False(ee.EmailSentOK);
            Assert.Contains("refused", ee.ExceptionMessages);
        }

        [Fact]
        public void FrostAlertsGoOutWhileAnEarlierEmailIsStillBeingSent()
        {
            TcpListener slow = new TcpListener(IPAddress.Loopback, 0);
            slow.Start();
            SetSmtpPort(((IPEndPoint)slow.LocalEndpoint).Port);
            string mail = null;
            ProgramWindows.WithMainWindow(() =>
            {
                DatabaseTests.StartWithoutStationDatabase();
                new RegistryManager().FrostAlertMobilePhoneNumber = "frost@alerts.example";
            }, main =>
            {
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
                BackgroundWorker worker = (BackgroundWorker)typeof(frmMain).GetField("EmailbackgroundWorker1", hidden).GetValue(main);
                // the earlier email waits for the server's greeting
                worker.RunWorkerAsync(new EmailEngine("client@alerts.example", "earlier", false));
                TcpClient held = slow.AcceptTcpClient();
                try
                {
                    Task<string> received = Listen();
                    ArrayList stations = new ArrayList { new DataBlock_FieldStationDownloadImmediate { StationNumber = 8, StationName = "South Block", IsCritical = true } };
                    typeof(frmMain).GetMethod("PrepareToSendFrostAlerts_ToEmail", hidden).Invoke(main, new object[] { stations });
                    mail = received.Wait(30000) ? received.Result : "";
                }
                finally
                {
                    held.Close();
                    slow.Stop();
                }
                // the earlier send ends and reports before the window goes
                for (int i = 0; i < 300 && worker.IsBusy; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Application.DoEvents();
            });

            Assert.Contains("South Block (number 8) is at or below the critical", mail);
        }
    }
}
