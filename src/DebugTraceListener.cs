#region Using Statements

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace CyveVo
{
    public class DebugTraceListener :TraceListener
    {
        private delegate void StringSendDelegate(string message);

        private RichTextBox _target;
        private StringSendDelegate _invokeWrite;
        private Font _boldFont;
        private Font _regularFont;

        public DebugTraceListener(RichTextBox target)
        {
            _target = target;
            // Reading Handle forces the window handle to be created, so IsHandleCreated is true
            // and Invoke works from other threads.
            IntPtr handle = _target.Handle;
            _invokeWrite = SendString;
        }

        public override void Write(string message)
        {
            try
            {
                if (_target != null && _target.IsHandleCreated)
                {
                    // Invoke moves the write onto the UI thread and blocks the calling thread
                    // until it has finished.
                    _target.Invoke(_invokeWrite, new object[] {message});
                }
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception in the Debug Trace Listener" + "\n" + e.Message);
            }

        }

        public override void WriteLine(string message)
        {
            try
            {
                if (_target != null && _target.IsHandleCreated)
                {
                    _target.Invoke(_invokeWrite, new object[] {message + Environment.NewLine});
                }
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception in the Debug Trace Listener" + "\n" + e.Message);
            }

            
        }

        private void SendString(string message)
        {
            try
            {
                if (_target != null)
                {
                    // A leading '$' is removed and that message is written in bold.
                    if (message.StartsWith("$"))
                    {    // if the message starts with a dollar sign - it is seen as a disclaimer msg
                        message = message.Remove(0, 1);
                        // the bold and regular fonts are made once and reused by every such message
                        if (_boldFont == null)
                        {
                            _boldFont = new Font(_target.SelectionFont, FontStyle.Bold);
                            _regularFont = new Font(_target.SelectionFont, FontStyle.Regular);
                        }
                        // we want the disclaimer in bold font, so set it to bold and write message..
                        _target.SelectionFont = _boldFont;
                        _target.AppendText(String.Format("{0:dd/MM/yy HH:mm:ss}",DateTime.Now) + " - " + message);
                        // ..then set it back to Regular font for the next call to write or WriteLine
                        _target.SelectionFont = _regularFont;
                    }
                    else
                    {
                        // just write the message to the selected richTexBox in regular font
                        _target.AppendText(String.Format("{0:dd/MM/yy HH:mm:ss}", DateTime.Now) + " - " + message);
                    }
                    // Keeps the newest text in view. Refresh repaints straight away, because the
                    // UI thread may be busy.
                    _target.ScrollToCaret();
                    _target.Refresh();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return;
            }
        }
    }
}
