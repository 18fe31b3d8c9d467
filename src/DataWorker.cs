/*
 * Sends text commands to a station over either a TCP socket or a serial port and waits for a reply
 * ending in the '>' prompt. The transport is chosen by the ComType value read from the registry
 * manager: TCP/IP goes through SocketSendAndReceive, and serial goes through the
 * Library.CyveVoPorter port object. SendAndReceive is the shared entry point. It passes each
 * complete reply to the overridable DecodeDataManager, turns timeouts, cancellation and bad CRC
 * results into exceptions, and closes the serial port afterwards. Reset and baud-rate routines
 * drive multi-step exchanges, report progress through the Updated event, and rebuild the port
 * object when the link speed or state changes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;

namespace CyveVo
{
    /// <summary>
    /// Base worker meant to be derived from: subclasses supply DecodeDataManager and use the
    /// protected send, CRC and hex helpers, while the serial port, network settings and trace
    /// listeners are shared state across all methods.
    /// </summary>
    public class DataWorker:IDisposable
    {

        #region Delegate Section

        #region Events/Handlers

        /// <summary>
        /// Raised through OnUpdate with a rough percentage of progress through a reset or speed
        /// change, for example 30, 60 and 80 during a serial reset.
        /// </summary>
        public event Progress Updated;

        #endregion

        #endregion

        #region Constant Declarations
        protected const string _COMMAND_STATION_TYPE = "#";
        /// <summary>
        /// Result codes returned by DecodeDataManager. SendAndReceive throws on BAD_USER_CRC_ERROR,
        /// treats SUCCESS as acknowledged, and returns false for GENERIC_ERROR or any other value.
        /// </summary>
        protected const Int32 BAD_USER_CRC_ERROR = -1;
        protected const Int32 GENERIC_ERROR = 0;
        protected const Int32 SUCCESS = 1;
        /// <summary>
        /// Commands sent by SerialChangeSpeed to switch the station to 115200 or 9600 baud;
        /// _COMMAND_VE is the probe CheckSerialBaudrate uses to confirm the new speed answers with
        /// a prompt.
        /// </summary>
        protected const string _COMMAND_HS = "#hs";
        protected const string _COMMAND_LS = "#ls";
        protected const string _COMMAND_VE = "#VE";
        #endregion

        #region Variable Declarations

        protected Library.SystemEnviromentManager.RegistryManager _reg = new Library.SystemEnviromentManager.RegistryManager();
        /// <summary>
        /// Milliseconds to pause before reopening the serial port when RadioMode is on.
        /// </summary>
        protected Int32 _intermission = 5000;
        /// <summary>
        /// Both listeners are picked out of Trace.Listeners by type name in the constructor and
        /// stay null if no such listener is registered; most methods write to them without a null
        /// check.
        /// </summary>
        protected TraceListener _serialListener;
        protected TraceListener _debugListener;
        /// <summary>
        /// Null when the registry selects TCP/IP, because the constructor returns before creating
        /// it; any member that touches it must either check for null or run only in serial mode.
        /// </summary>
        protected Library.CyveVoPorter  _serialPort;
        protected internal bool _radioMode;
        /// <summary>
        /// -1 means unknown; Decode_StationType sets 0 for an SI.88 reply and 1 for an SI.92 reply.
        /// </summary>
        protected Int32 _stationType = -1;
        protected Int32 _portNumber;
        protected string _ipAddress = string.Empty;
        /// <summary>
        /// Endpoint for TCP/IP mode; SendAndReceive reloads it from the database when the address
        /// is empty or the port is below 1.
        /// </summary>
        protected NetworkSettings _networkSettings;
        /// <summary>
        /// Cancellation flag polled by the serial wait loop in SendAndReceive; setting it true ends
        /// the wait and makes the call throw "Operation cancelled by user".
        /// </summary>
        public bool _stopProcessing=false;
        #endregion

        #region Accessors

        public bool RadioMode
        {
            get { return _radioMode; }
            set { _radioMode = value; }
        }

        #endregion

        #region Constructors

        public DataWorker():this("9600")
        {
        }

        /// <summary>
        /// Reads ComType from a fresh registry manager rather than the _reg field. In TCP/IP mode
        /// it stops before building the serial port, so only serial mode gets a port opened at the
        /// given baud rate.
        /// </summary>
        public DataWorker(string baudrate)
        {
            // Set trace/debug switches
            foreach (TraceListener listener in Trace.Listeners)
            {
                if (listener.GetType().Name == "SerialTraceListener")
                {
                    _serialListener = listener;
                }
                if (listener.GetType().Name == "DebugTraceListener")
                {
                    _debugListener = listener;
                }
            }

            Console.WriteLine("");

            #region TCP/IP Initilization
            _networkSettings = new NetworkSettings();  
            #endregion

            Library.SystemEnviromentManager.RegistryManager reg = new Library.SystemEnviromentManager.RegistryManager();

            if (reg.ComType == CONSTANTS.TCP_IP)
            {
                return; 
            }
            this._serialPort = new Library.CyveVoPorter (baudrate);
        }

        #endregion

        #region Events
        /// <summary>
        /// Raises Updated only when a handler is attached, passing this worker as sender.
        /// </summary>
        protected virtual void OnUpdate(Int32 value)
        {
            if (Updated != null)
                Updated(this, value);
        }

        #endregion

        #region Gets/Sets

        public string Station_IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public Int32 Station_PortNumber
        {
            get { return _portNumber; }
            set { _portNumber = value; }
        }

        /// <summary>
        /// Returns null in TCP/IP mode, where no serial port object exists.
        /// </summary>
        public string Station_BaudRate
        {
            get 
            {
                if (_serialPort != null)
                {
                    return _serialPort.BaudRate;
                }
                else
                {
                    return null;
                }
            }
        }

        public NetworkSettings NetworkSetting
        {
            set
            {
                _networkSettings = value;
            }
        }

        #endregion
        /// <summary>
        /// Primarily used to call the ResetPort function manually incase it wasn't implemented when comport was called. 
        /// Generally partnered with the  _serialPort.Dispose() function, and then the _intermission pause before reconnecting.
        /// </summary>
        public void ResetComPort()
        {

            // The null check keeps this harmless in TCP/IP mode, where no serial port was created.
            if (_serialPort != null) 
            {
               _serialPort.ResetPort(); 

            }
        }
        /// <summary>
        /// Sends command ascii string as a single command and returns the ascii command response. If a CR can be attached, do so.
        /// Uses try, catch, and finally blocks to ensure that the socket is properly closed. 
        /// </summary>
        /// <param name="command"></param>
        /// <param name="returnedData"></param>
        /// <param name="attachCR"></param>
        /// <returns></returns>
        protected bool SocketSendAndReceive(string command, ref string returnedData, bool attachCR)
        {
            bool rv = false;


            Socket tcpSocket=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
  
          
            // IPAddress.Parse throws FormatException on a malformed address before the try block,
            // so that error bypasses the socket cleanup and the SocketException handler.
            IPEndPoint tcpHost=new IPEndPoint(IPAddress.Parse(_networkSettings.IPAddress), _networkSettings.PortNumber);

            try
            {
                // Clears the caller's buffer first, so text from an earlier call is never mixed
                // into this reply.
                returnedData = "";

                System.Threading.Thread.Sleep(2000); // Let TCP/IP Radios settle down with regards to encryption, etc.

                tcpSocket.SendTimeout = 2000;
                // The send must go out within 2 s, and a blocking receive may wait up to 26 s.
                tcpSocket.ReceiveTimeout = 26000;

                tcpSocket.Connect(tcpHost);
                
                byte[] writeData;
                if (attachCR)
                {
                    writeData = Encoding.ASCII.GetBytes(command+"\r");//added CR for radios commands.
                }
                else
                {
                    writeData = Encoding.ASCII.GetBytes(command);

                }
                // The start time is taken before sending, so the logged duration includes the send
                // and every 500 ms poll.
                byte[] readData = new byte[1024 * 8];
                DateTime start = DateTime.Now;

                tcpSocket.Send(writeData, writeData.Length, SocketFlags.None);

                Int32 bytesRead = 0;

                // A forced reset returns straight after sending. The finally block still closes
                // the socket, and no reply is read.
                if (command == "#FR") //if it's a hard Reset the response may lag the entry so just return here.
                {
                    return true;
                }

                Int32 attempts = 0;
                string str;
                // Polls up to 60 times at 500 ms, about 30 s in total, appending whatever has
                // arrived. The loop stops as soon as the accumulated text ends with '>', and rv
                // stays false if it never does.
                do                {

                    str = string.Empty;
                    System.Threading.Thread.Sleep(500);

                    // Reads only what has already arrived, at most the 8 KB the buffer holds; the
                    // rest is read on the next poll.
                    bytesRead = tcpSocket.Receive(readData, Math.Min(tcpSocket.Available, readData.Length), SocketFlags.None);

                    str = Encoding.ASCII.GetString(readData, 0, bytesRead);
                    returnedData += str;
                    Console.Write(str);

                    if (returnedData.EndsWith(">"))
                    {
                        TimeSpan ts = DateTime.Now.Subtract(start);
                        Console.WriteLine("Success '>' terminator returned in {0} seconds", ts.Seconds);
                        _debugListener.WriteLine("Success '>' terminator returned in " + ts.Seconds + " seconds");
                        rv = true;
                        break;
                    }
                    attempts++;
                } while (attempts < 60);

            }
            catch (SocketException ex)
            {
                Console.WriteLine("Socket Exception: {0}\nError Code - {1}", ex.Message, ex.ErrorCode);
                // Rethrown after logging so the caller can map it to its own message; the finally
                // block still closes the socket.
                throw (ex);
            }
            finally 
            {
                if (tcpSocket != null)
                {
                    // Shutdown is only valid on a connected socket. Close(1) then allows up to one
                    // second for queued data to be sent before the socket is released.
                    if (tcpSocket.Connected)
                        tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close(1); 
                }
            }

            return rv;
        }

        /// <summary>
        /// Uses System.IO.Ports to open the serial port and attempts to send the command and param. Handles errors in opening and closing the port. 
        /// Throws an exception when no data is received before the time out.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="param"></param>
        /// <param name="displayErrorBoxOnTimeout"></param>
        /// <returns></returns>
        protected bool SendAndReceive(string command, string param, bool displayErrorBoxOnTimeout=true) 
        {
            bool retval = false;
            bool ACKdone = false;
            string returnedData = "";

            DateTime start = DateTime.Now;
            // Serial poll count at 100 ms each: 200 gives about 20 s, and radio mode raises it to
            // 250, about 25 s. TCP/IP mode uses the socket routine's own 60 × 500 ms loop instead.
            Int32 sleepReadWait= 200;

            if (_radioMode )
            {
                sleepReadWait = 250;
            }

            _debugListener.WriteLine("Sending " + command +  param + " command to the Station");

            if (_reg.ComType == CONSTANTS.TCP_IP)
            {

               // find network settings ip of current station number.
                if (_networkSettings.IPAddress == null || _networkSettings.IPAddress.Length <1 || _networkSettings.PortNumber <1 )
                {
                    Library.DatabaseControl dbControl = new Library.DatabaseControl(); 
                    Int32 networkCode;
                    // The registry network code must parse as an integer to look up settings. If
                    // it doesn't, _networkSettings keeps its old values and the checks below
                    // throw.
                    bool isNumber = Int32.TryParse(_reg.NetworkCode,out  networkCode);

                    if (isNumber)
                    {
                         _networkSettings = dbControl.Read_NetworkSettings(networkCode);
                    }
                }

                // The null test is kept apart from the length test so that Length is never read on
                // a null address.
                if (_networkSettings.IPAddress == null )
                {
                    throw new Exception("You are in TCP/IP mode and need both the IP address and a port number to continue\r\nPlease set up using the IP End Point button");
                }

                if (_networkSettings.IPAddress.Length < 1 || _networkSettings.PortNumber < 1)
                {
                    throw new Exception("You are in TCP/IP mode and need both the IP address and a port number to continue\r\nPlease set up using the IP End Point button");
                }

                try
                {
                    // TCP commands always get a carriage return appended, so param should not
                    // carry its own line ending.
                    retval = SocketSendAndReceive(command + param, ref returnedData, true);

                }
                catch (SocketException ex)
                {
                    Console.WriteLine("Socket Exception: {0}\nError Code - {1}", ex.Message, ex.ErrorCode);
                    _debugListener.WriteLine("Unable to connect to station via TCP/IP" + Environment.NewLine);
                    // Socket errors are replaced by a fixed message, while other exceptions are
                    // rethrown with their message only; in both cases the original exception and
                    // stack trace are dropped.
                    throw new Exception("Unable to connect to station via TCP/IP");
                }
                catch (Exception ex) 
                {
                    Console.WriteLine("Exception: {0}", ex.Message);
                    throw new Exception(ex.Message);
                }

            }
            else
            {
                 // The port is closed and reopened on every call so each command starts from a
                 // freshly opened, flushed port; in radio mode the _intermission pause sits
                 // between the close and the reopen.
                 if (_serialPort.IsSerialPortOpen)
                {
                   _serialPort.CloseComPort();

                }

                 if (_radioMode)
                 {
                     System.Threading.Thread.Sleep(_intermission);
                 }

                _serialPort.OpenComPort();

                _serialPort.FlushCom();
            
                _serialPort.WriteLineToComPort(command + param);
                Int32 attempts =0;

                // Each pass sleeps 100 ms and rereads the port's accumulated reply string. It
                // stops early on the cancel flag or when the reply ends with '>'.
                for (attempts = 0; attempts < sleepReadWait; attempts++)
                {
                    if(this._stopProcessing){
                        break;                
                    }
                    System.Threading.Thread.Sleep(100);

                    returnedData = _serialPort.ComReturnData_String;
                    if (returnedData != null)
                    {
                        if (returnedData.EndsWith(">"))
                        {
                            DateTime stop = DateTime.Now;
                            TimeSpan ts = stop.Subtract(start);
                            Console.WriteLine("Time taken to receive data from serial port - {0}m: {1}s: {2}ms", ts.Minutes, ts.Seconds, ts.Milliseconds);
                            _debugListener.WriteLine("Response time from the station was - " + ts.Minutes + "m: " + ts.Seconds + "s: " + ts.Milliseconds + "ms");
                            retval = true;
                            break;
                        }
                    }
                }

            }
            // Reaching here with retval false means either cancellation or timeout. Both throw, so
            // the decoding below only ever sees a complete reply.
            if (!retval)
            {
                 if(this._stopProcessing){
                  throw new Exception("Operation cancelled by user"); 
                 }else{ 
                    DateTime stop = DateTime.Now;
                    TimeSpan ts = stop.Subtract(start);
                
                    if (displayErrorBoxOnTimeout == true)
                    {
                        _debugListener.WriteLine("No data received from the Station after " + ts.Seconds.ToString() + " seconds");
                        throw new Exception("No data received from the Station after " + ts.Seconds.ToString() + " seconds");
                    }
                    else
                    {
                        _debugListener.WriteLine("No data received from the Station after " + ts.Seconds.ToString() + " seconds");
                        throw new Exception("No data received from the Station after " + ts.Seconds.ToString() + " seconds");
                    }
                 }
            }

            // The serial listener records every successful reply, in TCP/IP mode as well, before
            // decoding.
            _serialListener.WriteLine(returnedData);
            _serialListener.Flush();

            Int32 decodeValue = DecodeDataManager(returnedData, command);

            if (decodeValue == SUCCESS)
            {
                // Cleared so the decoded reply is not kept once the subclass has accepted it.
                returnedData = "";
                ACKdone = true;
            }
            else
            {
                ACKdone = false;

                if (decodeValue == BAD_USER_CRC_ERROR)
                {
                    _debugListener.WriteLine("Bad user CRC");
                    throw new Exception("Bad user CRC");
                }
            }

            // Closes the serial port after every completed exchange; with no serial port, as in
            // TCP/IP mode, it does nothing.
            CleanupSerial();

            retval = retval && ACKdone;

            return retval;
        }
        
        /// <summary>
        /// Closes the serial port only if it exists and is open, so it can be called freely from
        /// finally blocks and in TCP/IP mode.
        /// </summary>
        protected void CleanupSerial()
        {
            if (_serialPort != null)
            {
                if (_serialPort.IsSerialPortOpen)
                {
                    _serialPort.CloseComPort();
                }
            }
        }

        /// <summary>
        /// Empty function that can be overwritten by the calling function
        /// </summary>
        /// <param name="dataBlock">Response data from the station</param>
        /// <param name="command">Original Command sent to the station</param>
        /// <returns></returns>
        protected virtual Int32 DecodeDataManager(string dataBlock, string command)
        {
            return SUCCESS;
        }

        /// <summary>
        /// Searches a response from a station for an 'OK' string indicating the command was sent correctly
        /// </summary>
        /// <param name="dataBlock">Response data from a Station</param>
        /// <returns></returns>
        public bool StationOK_Response(string dataBlock)
        {
            bool retVal=false;

            if (dataBlock.Contains("OK"))
            {
                retVal = true;

            }
            else
            {
                throw new System.Exception("The command sent to the Station was not processed");
            }

            return retVal;
        }

        /// <summary>
        /// Searches a response from a station for the default gt ">" character
        /// </summary>
        /// <param name="dataBlock">Response data from a Station</param>
        /// <returns></returns>
        public bool StationPrompt_Response(string dataBlock)
        {
            bool retVal = false;

            if (dataBlock.Contains(">"))
            {
                retVal = true;

            }
            else
            {
                throw new System.Exception("The command sent to the Station was not processed");
            }

            return retVal;
        }

        /// <summary>
        /// Searches a response from a station for "SI.88" or "SI.92" string to indicate the type of unit being communicated with. Returns false if an unknown type is sent.
        /// </summary>
        /// <param name="dataBlock"></param>
        /// <returns></returns>
        public bool Decode_StationType(string dataBlock)
        {
            _stationType = -1;
            bool rv = true;

            if (dataBlock.Contains("SI.88"))
            {
                _stationType = 0;
            }
            if (dataBlock.Contains("SI.92"))
            {
                _stationType = 1;
            }

            if (_stationType == -1)
            {
                rv = false;
            }

            return rv;
        }

        /// <summary>
        /// Handles Force Reset Command to a Station
        /// </summary>
        /// <returns></returns>
        public bool TCP_IPManualReset()
        {
            bool retVal = true;
            string returnedData=string.Empty; 

            try
            {
                retVal   = SocketSendAndReceive("x", ref returnedData, false);

                SocketSendAndReceive("#FR", ref returnedData, true);   

                System.Threading.Thread.Sleep(10000); //wait 10 seconds

                retVal = SocketSendAndReceive("#", ref returnedData, true) && retVal;
            }
            catch (Exception ex)
            {
                retVal = false;
                _debugListener.WriteLine("Manual Reset of the base Station Failed\r\n" + ex.Message + Environment.NewLine + ex.Message);
            }
            
            return retVal;
        }

        /// <summary>
        /// Handles Force Reset Command to a Station
        /// </summary>
        /// <returns></returns>
        public bool SerialManualReset()
        {
            string retFailed = "";
            bool retVal = true;
            try
            {
                if (_serialPort.IsSerialPortOpen == false)
                {
                    _serialPort.OpenComPort();
                }

                _serialPort.FlushCom();

                OnUpdate(30);

                // Written without a line ending, unlike the commands that follow.
                _serialPort.WriteToComPort("x");
                _serialListener.Write("x");

                if (!BaseResetSendandReceive())
                {
                    retFailed = "No response after 8 seconds when sending 'x' char";
                    _serialListener.WriteLine("\r\nNo response after 8 seconds when sending 'x' char");

                    return false;
                }


                _serialPort.FlushCom();

                OnUpdate(60);

                _serialPort.WriteLineToComPort("#FR");
                _serialListener.WriteLine("#FR");

                System.Threading.Thread.Sleep(100);

                // The baud rate is read before Dispose so the replacement port can be built at the
                // same speed.
                string baudRate= _serialPort.BaudRate;
                _serialPort.Dispose();

                System.Threading.Thread.Sleep(10000);

                this._serialPort = new Library.CyveVoPorter(baudRate);

                if (_serialPort.IsSerialPortOpen == false)
                {
                    _serialPort.OpenComPort();
                }

                OnUpdate(80);

                _serialPort.WriteLineToComPort("#");
                _serialListener.WriteLine("#");

                if (!BaseResetSendandReceive())
                {
                    retFailed += "\r\nNo response after 10 seconds using the Force Reset command";
                    retVal = false;
                }

                if (retFailed.Length > 0)
                {
                    retVal = false;
                    _debugListener.WriteLine("Manual Reset of the base Station Failed\r\n" + retFailed + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                _debugListener.WriteLine("Manual Reset of the base Station Failed\r\n" + retFailed + Environment.NewLine + ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
              CleanupSerial();
            }

            return retVal;
        }

        /// <summary>
        /// Only "115200" and "9600" are accepted; any other text is logged and returns false
        /// without touching the port. After the station confirms the change within 50 polls of 100
        /// ms, about 5 s, the port is rebuilt at the new speed and checked with
        /// CheckSerialBaudrate. Exceptions are logged rather than thrown, and the result comes back
        /// as the return value.
        /// </summary>
        public bool SerialChangeSpeed(string speed)
        {
            string returnedMessage = "";
            
            String send;
            string expectedReply = null;   
            string response= null; 
            bool retCheck = false;

            // Maps the requested speed to its command and to the text the station must echo, for
            // example "9600" sends #ls and expects "Changing to 9600 baud".
            switch (speed)
            {
                case ("115200"):
                    send = _COMMAND_HS;
                    expectedReply = "Changing to 115,200 baud";
                    break;
                case ("9600"):
                    send = _COMMAND_LS;
                    expectedReply = "Changing to 9600 baud";
                    break;
                default:
                    returnedMessage = "Unsupported baudrate " + speed;
                    _debugListener.WriteLine(returnedMessage);
                    return retCheck;
            }
            try
            {
                if (!this._serialPort.IsSerialPortOpen)
                {
                    this._serialPort.OpenComPort();
                }

                this._serialPort.WriteLineToComPort(send);
                _debugListener.WriteLine("Sending " + send + " command to the Station");

                for (Int32 attempts = 0; attempts < 50; attempts++)
                {
                    System.Threading.Thread.Sleep(100);

                    response = this._serialPort.ComReturnData_String;

                    if (response != null)
                    {
                        // Contains is used rather than EndsWith, so the confirmation may appear
                        // anywhere in what has been read so far.
                        if (response.Contains(expectedReply))
                        {
                            retCheck = true;
                            _serialListener.WriteLine(response);
                            break;
                        }
                    }
                }

                if (!retCheck)
                {
                    returnedMessage = expectedReply + " is missing from response.";
            
                    _serialListener.WriteLine(response);
                    throw new Exception(returnedMessage);
                }
                // Reported once the station has accepted the command but before the new speed is
                // confirmed; 100 follows after the finally block for every supported speed,
                // whether it succeeded or failed.
                OnUpdate(50);

                if (this._serialPort.IsSerialPortOpen)
                {
                    this._serialPort.Dispose();
                }

                // From here on the shared _serialPort runs at the new speed, even if the check
                // below then fails.
                this._serialPort = new Library.CyveVoPorter(speed);

                if (!this.CheckSerialBaudrate())
                {
                    retCheck = false;
                    returnedMessage = " Could not change to the specified baudrate";
                    throw new Exception(returnedMessage);
                }               
            }
            catch (Exception ex)
            {
                _debugListener.WriteLine("Serial Change Speed of the Station to " + speed +" baud Failed \r\n" + Environment.NewLine + ex.Message);
            }
            finally
            {
                CleanupSerial();
            }
            _serialListener.Flush();
            OnUpdate(100);
            return retCheck;
        }

        /// <summary>
        /// Flushes, sends #VE and polls 40 times at 100 ms, about 4 s, for a reply ending in
        /// '&gt;'. Exceptions are logged and give false, and the port is always closed before
        /// returning.
        /// </summary>
        public bool CheckSerialBaudrate()
        {
            bool retCheck = false;
            string response = "";

            try
            {
                if (_serialPort.IsSerialPortOpen == false)
                {
                    _serialPort.OpenComPort();
                }

                _serialPort.FlushCom();
                _serialPort.WriteLineToComPort(_COMMAND_VE);

                for (Int32 attempts = 0; attempts < 40; attempts++)
                {
                    System.Threading.Thread.Sleep(100);

                    response = _serialPort.ComReturnData_String;

                    if (response != null)
                    {
                        if (response.EndsWith(">"))
                        {
                            retCheck = true;
                            break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                _debugListener.WriteLine("Unabled to determine baudrate \r\n" + Environment.NewLine + ex.Message );
            }
            finally
            {
                CleanupSerial();
            }
            // The last reply read is logged even when the check failed.
            _serialListener.WriteLine(response);

            return retCheck;
        }

        /// <summary>
        /// Chooses the TCP/IP or serial reset by the registry ComType. Exceptions are rethrown with
        /// their message only, and the serial port is closed either way.
        /// </summary>
        public bool ManualResetProcedure()
        {
            bool retFinal = true;

            try
            {
                if (_reg.ComType == CONSTANTS.TCP_IP)
                {
                  retFinal =  TCP_IPManualReset();
                }
                else
                {
                   retFinal =  SerialManualReset();
                }
            }
            catch (Exception ex)
            {
               throw new Exception(ex.Message);
            }
            finally
            {
                CleanupSerial();
            }

            return retFinal;
        }

        /// <summary>
        /// Polls the serial reply once a second for up to nine tries. Any reply without "SI.92&gt;"
        /// is treated as empty, so the loop exits only on a match, which returns true, or after the
        /// ninth try, which returns false.
        /// </summary>
        private bool BaseResetSendandReceive()
        {
            string retMessage = null;

            bool retCheck = false;
            Int32 attempts = 0;
            do
            {

                System.Threading.Thread.Sleep(1000);

                retMessage = _serialPort.ComReturnData_String;

                if (retMessage != null)
                {
                    if (retMessage.Contains("SI.92>"))
                    {
                        _serialListener.WriteLine("SI.92>");
                        retCheck = true;
                        break;
                    }
                    else
                    {
                        retCheck = false;
                        retMessage = "";

                    }
                }
                else
                {
                    retCheck = false;
                    retMessage = "";
                    
                }
                attempts++;
            } while (retMessage.Length == 0 && attempts < 9);

            return retCheck;
        }
        /// <summary>
        /// Builds "&lt;days&gt;:&lt;HH:mm&gt;". The date part is the OLE Automation day count of
        /// the adjusted local date at midnight, so it is a whole number. The time part uses 24-hour
        /// hours and minutes, for example 14:05. Formatting with "d" and parsing back with
        /// Convert.ToDateTime both use the current culture, which is what drops the time of day.
        /// </summary>
        protected string Encode_TimeDateBlock()
        {
            DayLightSaving clock = new DayLightSaving();
            DateTime localTime = clock.LocalAdjustedTime;

            // Omit the time portion of the DateTime structure, setting time for Midnight
            DateTime dt = Convert.ToDateTime(string.Format("{0:d}", localTime));

            string retTimeDate = dt.ToOADate().ToString();

            return retTimeDate + ":" + string.Format("{0:HH:mm}", localTime);

        }

       /// <summary>
       /// CRC-16 over a list of byte values using the reflected CCITT polynomial 0x8408, a start
       /// value of 0 and no final XOR. Each value is XORed into the low bits and then shifted right
       /// eight times, folding in the polynomial when a 1 bit drops out. For example, a frame
       /// holding only 0x01 gives 0x1189. A null frame gives 0, and an entry that is not an Int32
       /// throws InvalidCastException.
       /// </summary>
       protected Int32 RadioComputeCRC(System.Collections.ArrayList frame)
        {
            Int32 CRC = 0;
            Int32 RadioMSG_POLY = 0x8408;
            Int32 flag = 0;    
       
            if (frame != null) 
            {
                foreach (Int32 items in frame)
                {
                    CRC = CRC ^ items;
                    int i = 0;
                    for (; i < 8; i++)
                    {

                        flag = CRC & 1;
                        // For the non-negative values this loop produces, dividing by 2 is a
                        // one-bit right shift.
                        CRC = CRC / 2;
                        if (Convert.ToBoolean(flag))
                        {
                            CRC = CRC ^ RadioMSG_POLY;
                        }


                    }
                }
            }
            return CRC;
        }

       /// <summary>
       /// Reads four hex digits as a little-endian 16-bit value and sign-extends it. For example,
       /// "3412" gives 0x34 + 256 × 0x12 = 4660, and "FFFF" gives 65535, which the Int16 cast turns
       /// into -1. A string that is too short or not hex returns 0, which cannot be told apart from
       /// a real zero.
       /// </summary>
       protected Int32 HexStringDecoder_TwoBytes(Int32 start, string data)
       {
           try
           {
               Int32 a = Convert.ToInt32(data.Substring(start, 2), 16);
               Int32 b = Convert.ToInt32(data.Substring(start + 2, 2), 16);
               return (Int16)(a + 256 * b);
           }
           catch 
           {
               return 0;
           }
       }

       /// <summary>
       /// Same byte order as the signed decoder without the Int16 cast, so "FFFF" gives 65535; bad
       /// input also returns 0.
       /// </summary>
       protected Int32 HexStringDecoder_TwoBytes_Unsigned(Int32 start, string data)
       {
           try
           {

            Int32 a = Convert.ToInt32(data.Substring(start, 2), 16);
            Int32 b = Convert.ToInt32(data.Substring(start + 2, 2), 16);
            return a + 256 * b;
           }
           catch
           {
               return 0;
           }
       }

       /// <summary>
       /// Inverse of the decoders for values 0 to 65535: 4660 formats as "1234" and is returned
       /// byte-swapped as "3412". The swap assumes X4 produced exactly four digits.
       /// </summary>
       protected string HexStringEncoder_TwoBytes(Int32 num)
       {

           string hexValue = String.Format("{0:X4}", num);

           return hexValue.Substring(2, 2) + hexValue.Substring(0, 2);
       }

        #region IDisposable Members
        /// <summary>
        /// Disposes the two trace listeners and the serial port, ignoring any error. The
        /// re-registration for finalization is cancelled by the SuppressFinalize call in Dispose()
        /// that follows it.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                if (_serialListener != null)
                {
                    this._serialListener.Dispose(); 
                }

                if (this._debugListener != null)
                {
                    this._debugListener.Dispose();
                }

                if (_serialPort != null)
                {
                    this._serialPort.Dispose(); 
                
                }

                GC.ReRegisterForFinalize(this);
            }
            catch
            { 

            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Runs after Dispose(true), so it overrides the re-registration made there and the
            // object is not finalized.
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
