/*
 * Drives one serial port for a device that exchanges text lines. The constructor picks a port
 * name, applies the line settings and wires the receive handler, but it does not open the port.
 * Callers then call OpenComPort, send with WriteLineToComPort or WriteToComPort, and read the
 * replies gathered so far from ComReturnData_String, emptying them with FlushCom. Received text is
 * appended on SerialPort's event thread under a lock on the port object, and FlushCom takes the
 * same lock. Sent lines are echoed into an optional RichTextBox, and open and close messages go to
 * a listener found by type name in Trace.Listeners.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Threading;


namespace CyveVo.Library
{
    public class CyveVoPorter : IDisposable
    {
        public event PortStatusChangedEventHandler HasChanged;
        private SerialPort _sp = new SerialPort();
        private TraceListener _serialListener;

        #region "Properties","Variables"
		/// <summary>
		/// Kept as strings because Initiate parses the stored baud rate; the high-speed value also
		/// selects the paced, character-by-character write path.
		/// </summary>
		public const string LOW_SPEED_BAUDRATE = "9600";
		public const string HIGH_SPEED_BAUDRATE = "115200";

        /// <summary>
        /// BaudRate, Parity, StopBits and DataBits only store strings; the port picks them up on
        /// the next Initiate, which means the constructor or ResetPort.
        /// </summary>
        private string _baudRate;
        /// <summary>
        /// Set to Aqua just before a sent line is echoed, and set to White by the echo delegate
        /// once the text has been appended.
        /// </summary>
        Color _messageColor = Color.Black;
        /// <summary>
        /// Enum.Parse accepts the numeric text, so "0" gives Parity.None and the "1" below gives
        /// StopBits.One.
        /// </summary>
        private string _parity = "0";
        private string _stopBits = "1";
        private string _dataBits = "8";
        private RichTextBox _displayWindow;
        /// <summary>
        /// Holds all text received since the last FlushCom; reads and writes go through lock(_sp).
        /// </summary>
        private String _comReturnData = string.Empty;
        private Boolean _isComPortSet = false;

        public string BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }

        public string Parity
        {
            get { return _parity; }
            set { _parity = value; }
        }

        public string StopBits
        {
            get { return _stopBits; }
            set { _stopBits = value; }
        }

        public string DataBits
        {
            get { return _dataBits; }
            set { _dataBits = value; }
        }

        public string PortName
        {
            get { return _sp.PortName; }
            // An open port is closed for the new name (SerialPort refuses it while open) and
            // reopened. The reopen throws if the new port cannot be opened.
            set 
            {
                bool wasOpen = _sp.IsOpen;
                if (wasOpen)
                {
                    _sp.Close();
                }
                _sp.PortName = value;
                if (wasOpen)
                {
                    _sp.Open();
                }
                _isComPortSet = true;
            }
        }

        public RichTextBox DisplayWindow
        {
            get { return _displayWindow; }
            set { _displayWindow = value; }
        }

        public string ComReturnData_String
        {
            get { return _comReturnData; }
        }

        public bool IsSerialPortOpen
        {
            get { return _sp.IsOpen; }
        }

        public bool IsComPortSet
        {
            get { return _isComPortSet; }
        }

        #endregion 


        /// <summary>
        /// The baud rate must parse as an int (for example "115200"), or Initiate throws
        /// FormatException before any event is wired.
        /// </summary>
        public CyveVoPorter(string baudrate)
        {
            _baudRate = baudrate;
            Initiate();
            _sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
            _sp.ErrorReceived += new SerialErrorReceivedEventHandler(sp_ErrorReceived);
            _sp.DtrEnable = true;
            _sp.RtsEnable = true;
            _sp.ReadTimeout = 20;
            _sp.WriteTimeout = -1;//Infinite Time

            // WriteLine at low speed therefore ends each line with a carriage return, the same
            // terminator the high-speed path adds by hand.
            _sp.NewLine = "\r";
            _sp.WriteBufferSize = 2048;
            _sp.ReadBufferSize = 2048;
            _sp.Handshake = System.IO.Ports.Handshake.None;

            // If several listeners match, the last one wins; if none match, _serialListener stays
            // null.
            foreach (TraceListener listener in Trace.Listeners)
            {
                if (listener.GetType().Name == "SerialTraceListener")
                {
                    _serialListener = listener;
                }
            }


            GC.KeepAlive(_sp);
        }

        /// <summary>
        /// SetDefaultPort runs first, so each call chooses the port name again from the registry
        /// setting or the port list. The stored strings are then parsed onto the port, and any
        /// value that does not parse throws.
        /// </summary>
        void Initiate()
        {
            SetDefaultPort();
            _sp.BaudRate = int.Parse(_baudRate);
            _sp.DataBits = int.Parse(_dataBits);
            _sp.StopBits = (StopBits)Enum.Parse(typeof(StopBits), _stopBits);
            _sp.Parity = (Parity)Enum.Parse(typeof(Parity), _parity);
        }

        private void sp_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
           
        }

        /// <summary>
        /// Raises HasChanged with the given args, and does nothing when there are no subscribers.
        /// </summary>
        protected virtual void PortStatusChanged(EventArgs e)
        {
            if (HasChanged != null)
            {
                HasChanged(this, e);
            }
        }

        /// <summary>
        /// Does nothing if the port is already open. Any failure is rethrown as a plain Exception
        /// carrying the port name, so the original exception type is lost. HasChanged is raised
        /// only here.
        /// </summary>
        public void OpenComPort()
        {
            if (!_sp.IsOpen)
            {
                try
                {
                    _sp.Open();
                    _serialListener.WriteLine("COM Port - "+_sp.PortName+" Open");
                    PortStatusChanged(EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    throw new Exception(("Unable to Open serial port " + _sp.PortName + "\n" + ex.Message));
                }
            }
        }

        public void CloseComPort()
        {
            if (_sp.IsOpen)
            {
                _sp.Close();
                _serialListener.WriteLine("COM Port - " + _sp.PortName + " Closed");
            }
        }

        /// <summary>
        /// The close must come first: Initiate assigns PortName, which SerialPort rejects while the
        /// port is open.
        /// </summary>
        public void ResetPort()
        {
            CloseComPort();
            Initiate();
            OpenComPort();
        }

        public void FlushCom()
        {
            if (_sp.IsOpen)
            {
                // The base stream is flushed before the discards, which then drop any unsent
                // output and any unread input.
                _sp.BaseStream.Flush();
                _sp.DiscardInBuffer();
                _sp.DiscardOutBuffer();
            }
            // The same lock as the receive handler's append, so neither the flush nor new data is lost.
            lock (_sp) _comReturnData = "";
        }

        /// <summary>
        /// Also prints the list to the console; SetDefaultPort calls this to choose a port.
        /// </summary>
        public String[] GetPortNames()
        {
            String[] ports = SerialPort.GetPortNames();                            // Get a list of serial port names.
            Console.WriteLine("The following serial ports were found:");

            // Display each port name to the console.
            foreach (string port in ports)
            {
                Console.WriteLine(port);
            }

            return ports;
        }

        void SetDefaultPort()
        {
            SystemEnviromentManager.RegistryManager rm = new SystemEnviromentManager.RegistryManager();
            string comType = rm.ComType;
            string[] ports = GetPortNames();
            foreach (string item in ports)
            {
                // Only the port name is upper-cased, so a match needs ComType stored in upper
                // case. Example: with ports {"COM1","COM3"}, a ComType of "COM3" selects COM3,
                // while "COM9" falls through and COM1 is used.
                if (item.ToUpper() == comType)
                {
                    _sp.PortName = item.ToUpper();
                    _isComPortSet = true;
                    return;
                }
            }
            // With no ports, ports[0] throws and the error is swallowed. PortName then keeps
            // SerialPort's default and IsComPortSet stays false.
            try
            {
                _sp.PortName = ports[0].ToUpper();
                _isComPortSet = true;
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Does nothing while the port is closed, so no error is raised and nothing is echoed.
        /// </summary>
        public void WriteLineToComPort(string message)
        {
            if (_sp.IsOpen)
            {
                // At high speed each character goes out as its own write, with a 20 ms sleep after
                // it. Example: "AB" becomes "A", "B", "\r", which is three writes and about 60 ms.
                if (_sp.BaudRate == int.Parse(HIGH_SPEED_BAUDRATE))
                {

                    // Added by hand because the per-character path bypasses WriteLine and its
                    // NewLine.
                    message = message + "\r";
                    char[] charray = message.ToCharArray();
                    for (int i = 0; i < charray.Length; i++)
                    {
                        _sp.Write(charray[i].ToString());
                        Thread.Sleep(20);

                    }
                }
                else
                {
                    _sp.WriteLine(message);
                }
                _messageColor = Color.Aqua;
              
                // The echoed text ends with "\r" after a high-speed send but not after a low-speed
                // one.
                DisplayData(message);
            }
        }

        /// <summary>
        /// Same pacing as WriteLineToComPort, but with no terminator and no echo to the display
        /// window.
        /// </summary>
        public void WriteToComPort(string message)
        {
            if (_sp.IsOpen)
            {
                if (_sp.BaudRate == int.Parse(HIGH_SPEED_BAUDRATE))
                {
                    char[] charray = message.ToCharArray();
                    for (int i = 0; i < charray.Length; i++)
                    {
                        _sp.Write(charray[i].ToString());
                        Thread.Sleep(20);

                    }
                }
                else
                {
                    _sp.Write(message);
                }
            }
        }

        /// <summary>
        /// Reads only what is buffered at that moment; a reply that arrives split over several
        /// events is joined in _comReturnData. ASCIIEncoding turns bytes above 0x7F into '?'.
        /// </summary>
        void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int bytesToRead = _sp.BytesToRead;
            Byte[] receiveBytes = new byte[bytesToRead];
            int bytesread = _sp.Read(receiveBytes, 0, bytesToRead);
            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
            String readstring = ascii.GetString(receiveBytes,0,bytesread);
            lock (_sp) _comReturnData += readstring;
            Console.Write(readstring);
        }

        [STAThread]
        void DisplayData(string message)
        {
            // The update runs on the window's thread. BeginInvoke queues it without waiting, so
            // the sending thread is not held up by the UI.
            MethodInvoker inv = null;
            // Any exception raised while building or queueing the echo is swallowed.
            try
            {
                if (_displayWindow != null)
                {
                    inv = new MethodInvoker
                    (() =>
                        {
                            _displayWindow.SelectionBackColor = _messageColor;
                            _displayWindow.AppendText(message);
                            _displayWindow.Refresh();
                            _displayWindow.ScrollToCaret();
                            _messageColor = Color.White;
                        }
                    );
                    // On the window's own thread the echo is written straight away.
                    if (_displayWindow.InvokeRequired)
                        _displayWindow.BeginInvoke(inv);
                    else
                        inv();
                }
            }
            catch
            { }

        }

        #region "dispose"

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only on an explicit Dispose. It disposes the trace listener found at construction,
        /// then closes and disposes the port, and any exception on the way is swallowed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (_serialListener != null)
                    {
                        _serialListener.Dispose();
                    }
                    
                    if (_sp != null)
                    {
                        if (_sp.IsOpen)
                        {
                            GC.ReRegisterForFinalize(_sp.BaseStream);
                            _sp.Close();
                        }
                        _sp.Dispose();
                    }
                    GC.ReRegisterForFinalize(this);
                }
                catch
                {

                }
            }
        }

        #endregion
    }
}
