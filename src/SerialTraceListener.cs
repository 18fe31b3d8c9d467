/*
 * Sends Write and WriteLine text to a RichTextBox and to a serial log file with one file per day.
 * Calls from any thread are marshalled through Invoke to the box's thread. There SendString
 * appends the message to the box, then writes it to the log with a timestamp and flushes. Messages
 * are logged only when they reach SendString.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using CyveVo.Library;
using System.IO;

namespace CyveVo
{
    public class SerialTraceListener : TraceListener
    {
        private delegate void StringSendDelegate(string message);
        private RichTextBox _target;
        private StringSendDelegate _invokeWrite;
        private StreamWriter _logWriter;

        public SerialTraceListener(RichTextBox target)
        {
            _target = target;
            // Reading Handle forces the control's window handle to be created, so the
            // IsHandleCreated checks pass and Invoke can be used.
            IntPtr handle = _target.Handle;
            _invokeWrite = new StringSendDelegate(SendString);
            Library.SystemEnviromentManager.MachineDetails md = new CyveVo.Library.SystemEnviromentManager.MachineDetails();
            String logDir = md.LogsDirPath;
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }

            // The name is year-month-day with no zero padding, joined to LogsDirPath with no
            // separator, so that path must already end in one. The file is opened for appending.
            _logWriter = new StreamWriter(logDir + DateTime.Now.Date.Year + "-" + DateTime.Now.Date.Month + "-" + DateTime.Now.Date.Day + " Serial.log", true, System.Text.Encoding.Default);

        }

        public override void Write(string message)
        {
            try
            {
                // Messages written while there is no target or no handle are dropped and are not
                // logged either.
                if ((_target != null) && (_target.IsHandleCreated))
                {
                    // Invoke is synchronous, so the tracing thread waits until the text has been
                    // appended and logged.
                    _target.Invoke(_invokeWrite, new object[] { message });
                }
            }
            catch (InvalidOperationException iox)
            {
                Console.WriteLine("Exception in the Serial Trace Listener" + "\n" + iox.Message);
            }
        }

        public override void WriteLine(string message)
        {
            try
            {
                if ((_target != null) && (_target.IsHandleCreated))
                {
                    _target.Invoke(_invokeWrite, new object[] { message + Environment.NewLine });
                }
            }
            catch (InvalidOperationException iox)
            {
                Console.WriteLine("Exception in the Serial Trace Listener" + "\n" + iox.Message);
            }
        }
        private void SendString(string message)
        {
            try
            {
                if (_target != null)
                {
                    _target.AppendText(message);
                    _target.ScrollToCaret();
                    _target.Refresh();

                }
                if (_logWriter != null)
                {
                    _logWriter.WriteLine(DateTime.Now.ToString() + Environment.NewLine + message);
                    _logWriter.Flush();
                }
            }
            catch (Exception iox)
            {
                Console.WriteLine("Exception in the Serial Trace Listener" + "\n" + iox.Message);
            }
        }

        /// <summary>
        /// Closes the log writer after the base listener; the target box is left untouched.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_logWriter != null)
            {
                _logWriter.Close();
            }
        }


      }
}
