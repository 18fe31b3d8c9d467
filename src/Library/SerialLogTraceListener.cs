/*
 * Forwards trace output to a StreamWriter: Write and WriteLine first check that the writer's
 * underlying stream can still be written, then pass the text through a delegate to SendString,
 * which writes it, and failures are printed to the console instead of reaching the tracing caller.
 */
#region Using Statements

using System;
using System.Diagnostics;
using System.IO;
using CyveVo;

#endregion

namespace CyveVo.Library
{
    public class SerialLogTraceListener :TraceListener
    {
        private delegate void StringSendDelegate(string message);

        /// <summary>
        /// The listener never flushes or closes this writer; that is left to whoever created it.
        /// </summary>
        private StreamWriter _target;
        private StringSendDelegate _invokeWrite;

        public SerialLogTraceListener(StreamWriter sw)
        {
            _target = sw;
            _invokeWrite = SendString;
        }

        public override void Write(string message)
        {
            try
            {
                // Skips the write when the stream cannot be written, for example after it has been
                // closed (a closed writer has no BaseStream).
                if (_target != null && _target.BaseStream != null && _target.BaseStream.CanWrite)
                {
                    _invokeWrite(message);
                }
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception in the Serial Trace Listener" + "\n" + e.Message);
            }

        }

        public override void WriteLine(string message)
        {
            try
            {
                if (_target != null && _target.BaseStream != null && _target.BaseStream.CanWrite)
                {
                    // The newline is appended here, and the text then takes the same write path as
                    // Write.
                    _invokeWrite(message + Environment.NewLine);
                }
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception in the Serial Trace Listener" + "\n" + e.Message);
            }

            
        }

        private void SendString(string message)
        {
            try
            {
                if (_target != null)
                {
                    _target.Write(message);
                }
            }
            catch (Exception e)
            {
                // Any error from the write itself is caught here, so it never reaches Write or
                // WriteLine.
                Console.WriteLine("Exception in the Serial Trace Listener" + "\n" + e.Message);
            }
        }
    }
}
