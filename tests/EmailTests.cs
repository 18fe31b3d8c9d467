using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CyveVo;
using CyveVo.Library.SystemEnviromentManager;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// EmailEngine sends through the SMTP settings in the registry: to a listener the test opens,
    /// and to a port where nothing listens.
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
    }
}
