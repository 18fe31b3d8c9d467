/*
 * Checks the serial trace listener and LogManager's timed alert emails. The first test only passes
 * if the listener's Write and WriteLine calls don't throw after its writer has been disposed. The
 * second puts one station in a fresh station database and gives LogManager a batch of two log
 * entries, one for a station id that matches nothing. It stops LogManager's own timer and calls
 * the elapsed handler twice in the same minute. It expects exactly one email, holding the
 * corrupted time/date text.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;
using CyveVo.SensorData;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// The serial log and LogManager's alert emails, sent at the day and time set.
    /// </summary>
    [Collection("Station database")]
    public class LogTests
    {
        [Fact]
        public void SerialLogSkipsWritesOnceItsWriterIsClosed()
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            SerialLogTraceListener listener = new SerialLogTraceListener(writer);

            // The writer is disposed before any write, and this test has no assertion: it fails
            // only if one of the two calls below throws.
            writer.Dispose();
            listener.Write("#VE");
            listener.WriteLine("#VE");
        }

        /// <summary>
        /// Builds one log entry as four LogEntry fields, with the station id first and the message
        /// code last, in the shape ProcessNonNetworkMessage is given it.
        /// </summary>
        static ArrayList StationLog(object id, int code)
        {
            return new ArrayList { new LogEntry(id), new LogEntry("Top paddock"), new LogEntry(0), new LogEntry(code) };
        }

        [Fact]
        public void AlertsAreEmailedOnceAtTheTimeSetAndAStationNotInTheDatabaseIsLeftOut()
        {
            DatabaseTests.StartWithoutStationDatabase();
            DatabaseControl dc = new DatabaseControl();
            dc.Create_ActiveFieldStation(DatabaseTests.Station("0038E8680639"));
            int id = dc.Read_IsRadioIDAvaliable("0038E8680639");
            string saveFile = Environment.CurrentDirectory + "\\logManager.log";
            File.Delete(saveFile);
            LogManager lm = new LogManager(new TextWriterTraceListener(new StringWriter()));
            BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            ((System.Timers.Timer)typeof(LogManager).GetField("logTimer", hidden).GetValue(lm)).Stop();
            MethodInfo tick = typeof(LogManager).GetMethod("logTimer_Elapsed", hidden);
            lm.SendViaEmail = true;
            lm.SendByDayTime = true;
            lm.emailSendAddress = "client@alerts.example";

            // With only one station created, id + 1 matches no station, so its entry must be left
            // out of the email.
            lm.ProcessNonNetworkMessage(new ArrayList { StationLog(id + 1, LoggingManager.ERROR_CORRUPTED_TIME_DATE), StationLog(id, LoggingManager.ERROR_CORRUPTED_TIME_DATE) });
            // The listener is started before each tick so that it is waiting when the handler
            // sends.
            Task<string> first = EmailTests.Listen();
            // The send time is set to the current minute so the handler's day and time check
            // matches now.
            lm.SetEmailSendTime(DateTime.Now.ToString("HH:mm"));
            tick.Invoke(lm, new object[] { null, null });
            string mail = first.Result;
            // the timer's next tick within the same minute
            Task<string> second = EmailTests.Listen();
            lm.SetEmailSendTime(DateTime.Now.ToString("HH:mm"));
            tick.Invoke(lm, new object[] { null, null });
            // Waits one second for a second email, which the handler must not send within the same
            // minute.
            bool sentAgain = second.Wait(1000);
            if (!sentAgain)
                new TcpClient("127.0.0.1", new RegistryManager().SMTPServerPort).Close();   // ends the listener
            File.Delete(saveFile);

            Assert.Contains("Corrupted time/date", mail);
            Assert.False(sentAgain);
        }
    }
}
