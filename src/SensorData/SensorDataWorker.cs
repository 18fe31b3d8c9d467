#region Using Statements

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace CyveVo.SensorData
{
    /// <summary>
    /// Class to get sensor data from a field station using port COMMS
    /// It inherits the DataWorker class from which it extracts a few essential 
    /// Utility methods for decoding purposes
    /// </summary>
    public class SensorDataWorker : DataWorker
    {
        #region Constants

        /// <summary>
        /// Plain command codes; the station answers them without checking a user CRC.
        /// </summary>
        private const string _COMMAND_AR = "#AR";
        private const string _COMMAND_DA = "#DA";
        private const string _COMMAND_DE = "#DE";
        private const string _COMMAND_DI = "#DI";
        private const string _COMMAND_DR = "#DR";
        private const string _COMMAND_RT = "#RT";
        private const string _COMMAND_ST = "#ST";
        private const string _COMMAND_XDC = "#DC";
        private const string _COMMAND_XUC = "#UC";
        private const string _COMMAND_SE = "#SE";
        private const string _COMMAND_STATION_NUMBER = "#";
        private const string _COMMAND_STATION_OK = "##";

        /// <summary>
        /// CRC variants of the commands; a reply to any of these that contains BAD_CRC_RESPONSE
        /// makes DecodeDataManager return -1 before decoding.
        /// </summary>
        private const string _COMMAND_DA_CRC = "%DA";
        private const string _COMMAND_DE_CRC = "%DE";
        private const string _COMMAND_DI_CRC = "%DI";
        private const string _COMMAND_DR_CRC = "%DR";
        private const string _COMMAND_RT_CRC = "%RT";
        private const string _COMMAND_ST_CRC = "%ST";
        private const string _COMMAND_XDC_CRC = "%DC";
        private const string _COMMAND_XUC_CRC = "%UC";

        private const string BAD_CRC_RESPONSE = "Bad user CRC";

        #endregion
        /// <summary>
        /// Picks the CRC or plain form of a command. The returned constant is also the key
        /// DecodeDataManager switches on, so both forms must stay listed there.
        /// </summary>
        private string COMMAND_DA(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_DA_CRC;
            }
            return _COMMAND_DA;
        }
        private string COMMAND_DE(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_DE_CRC;
            }
            return _COMMAND_DE;
        }
        private string COMMAND_DI(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_DI_CRC;
            }
            return _COMMAND_DI;
        }

        private string COMMAND_DR(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_DR_CRC;
            }
            return _COMMAND_DR;
        }

        private string COMMAND_RT(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_RT_CRC;
            }
            return _COMMAND_RT;
        }
        private string COMMAND_ST(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_ST_CRC;
            }
            return _COMMAND_ST;
        }

        private string COMMAND_XDC(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_XDC_CRC;
            }
            return _COMMAND_XDC;
        }
        private string COMMAND_XUC(bool useCRC)
        {
            if (useCRC)
            {
                return _COMMAND_XUC_CRC;
            }
            return _COMMAND_XUC;
        }

        #region Class Variables

        /// <summary>
        /// Static, so the last decoded record is shared by every SensorDataWorker instance.
        /// Decode_SensorData replaces it on each download.
        /// </summary>
        private static DataBlock_FieldStationRecord _fieldStationRecord;
        private DataBlock_FieldStationDownloadImmediate _fieldStationDownloadImmediate;

        private bool _readSuccess;
        private string _time;
        private int _stationNumber;
        /// <summary>
        /// Static and shared across instances. The read methods replace it before sending, and
        /// Decode_TimeDateBlock writes into it.
        /// </summary>
        private static DataBlock_FieldStation _fieldStation;
        private StringCollection _activeFieldStation;
        private string _radioID = "";

        #endregion

        #region Debug info Managment

        /// <summary>
        /// Queue of LogEntry items read one at a time through GetErrorMessageSingle;
        /// _errorLogPointer is the index of the next entry to return.
        /// </summary>
        private ArrayList _errorLog = new ArrayList();
        private int _errorLogPointer = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Sets the Radio ID for commands that require it
        /// </summary>
        public string RadioID
        {
            set { _radioID = value; }
            get { return _radioID;}
        }

        /// <summary>
        /// returns whether last port communications session was a success, if one has 
        /// already been carried out. It is best to check this after each action.
        /// </summary>
        public bool ReadSuccessful
        {
            get { return _readSuccess; }
        }

        /// <summary>
        /// Return whether last Read/Write request was a success
        /// If another action has not been carried out, returns True
        /// </summary>
        public bool WriteSuccessful
        {
            // Reports the same flag as ReadSuccessful, so a write action and a read action share
            // one status.
            get { return _readSuccess; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor allows you to set the radio mode
        /// </summary>
        /// <param name="RadioMode">Sets the operation mode to SetRadioModeEnabled() or SetDownloadModeEnabled</param>
        /// <param name="baudrate">The communications baudrate</param>
        public SensorDataWorker(bool RadioMode, string baudrate) : base(baudrate)
        {
            _radioMode = RadioMode;
        }


        /// <summary>
        /// This constructor allows you to set the radio mode
        /// </summary>
        /// <param name="RadioMode">enable radio mode or not</param>
        public SensorDataWorker(bool RadioMode)
        {
            _radioMode = RadioMode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Used to access the FieldStation received by a COMMAND_DE. The created 
        /// FieldStation object contains the variables that were received from a 
        /// particular FieldStation
        /// </summary>
        public DataBlock_FieldStation FieldStation
        {
            get { return _fieldStation; }
            set { _fieldStation = value; }
        }

        /// <summary>
        /// Used to gain access to all received active field stations
        /// </summary>
        public StringCollection ActiveFieldStations
        {
            get { return _activeFieldStation; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This is an accessor method which allows you to access the downloaded sensor data received by 
        /// predefined commands that return field station logged data.
        /// </summary>
        /// <returns>A DataBlock_FieldStationRecord object that was received from the Field Station</returns>
        public DataBlock_FieldStationRecord GetFieldStationRecordBlock()
        {
            return _fieldStationRecord;
        }

        /// <summary>
        /// Queries how many field stations are active
        /// </summary>
        /// <returns>A StringCollection of active field stations</returns>
        public StringCollection GetActiveRoutes()
        {
            // _readSuccess is true only when this query succeeds. The station list comes from
            // Decode_ActiveRouteList and is null when the reply held no station ID.
            _readSuccess = false;
            try
            {
                // Problems using the port will throw an exception here
                if (SendAndReceive(_COMMAND_AR, "",true))
                {
                    _readSuccess = true;
                }
            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                // Rethrowing keeps only the message and drops the original exception type and
                // stack trace.
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
            }

            return _activeFieldStation;
        }

        /// <summary>
        /// Queries the current time-from the station
        /// </summary>
        /// <returns>A timestamp</returns>
        internal string GetStationTime(string rID, bool secondTry, bool useCRC)
        {
            // Cleared first so a reply that does not decode returns an empty string rather than an
            // earlier time.
            _time = "";

            try
            {

                // On a retry, #SE is sent first, ahead of the time request, using the same radio
                // ID.
                if (secondTry)
                {
                    // Problems using the port will throw an exception here
                    if (SendAndReceive(_COMMAND_SE, rID, true))
                    {
                        _readSuccess = true;
                    }
                }

                // Problems using the port will throw an exception here
                _readSuccess = false;
                if (SendAndReceive(COMMAND_RT(useCRC), rID,true))
                {
                    _readSuccess = true;
                }


            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
            }

            return _time;
        }

        /// <summary>
        /// Queries the current station number
        /// </summary>
        /// <returns>The station number, -1 if it could not be read</returns>
        internal int GetStationNumber()
        {
            // -1 stays the result unless Decode_StationNumber parses a number from the reply.
            _stationNumber = -1;
            _readSuccess = false;

            try
            {
                // Problems using the port will throw an exception here
                if (SendAndReceive(_COMMAND_STATION_NUMBER, "",true))
                {
                    _readSuccess = true;
                }
            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
            }
            return _stationNumber;
        }


        public bool ResetLoggingRoutine(string radioID, bool useCRC)
        {
            bool ok = false;

            // Stored so that UploadRawConfig, called while the reply is decoded, prefixes the same
            // radio ID to the upload.
            _radioID = radioID;

            try
            {
                // Problems using the port will throw an exception here
                if (SendAndReceive(COMMAND_XDC(useCRC), radioID, true))
                {
                    ok = true;
                }
            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                // Only the failure path writes _readSuccess; on success it keeps whatever value it
                // already had.
                _readSuccess = ok;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
            }

            return ok;
        }


        internal bool IsStationOK()
        {
            bool reply = false;
            try
            {
                reply = SendAndReceive(_COMMAND_STATION_OK, "", true);
            }
            catch (Exception e)
            {
                _readSuccess = false;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
            }

            return reply;
        }

        private bool UploadRawConfig(string dataBlock, bool useCRC)
        {
            // The download-config reply must hold a '*...!' block followed by a two-digit
            // uppercase hex checksum. Only the matched part is sent back, so any text around it is
            // dropped.
            bool _flag = false;
            #region Match a regular expression with the returned field station detail string

            // Expect this kind of block:
            Regex rx = new Regex(@"[*][^!]+[!][A-F0-9][A-F0-9]");

            // Here is where we try and match the above pattern with the DataBlock sent in
            Match m = rx.Match(dataBlock);
            if (m.Success)
            {
                dataBlock = m.Value;
            }
            else
            {
                throw new Exception("The Stations Config is unreadable!\r\n");
            }

            #endregion

            try
            {
                // Problems using the port will throw an exception here
                if (SendAndReceive(COMMAND_XUC(useCRC), _radioID + dataBlock, true))
                {
                    _flag = true;
                }

            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
                // Set in finally so the status reflects the upload even when SendAndReceive
                // throws.
                _readSuccess = _flag;
            }

            return _flag;
        }

        #endregion

        #region Data2 Block Accessor methods

        /// <summary>
        /// Retreives static field station data
        /// </summary>
        /// <returns></returns>
        public DataBlock_FieldStation Read_FieldStationDetails(bool useCRC)
        {
            // A new object is created before sending, so a failed decode returns empty details
            // instead of stale ones.
            _fieldStation = new DataBlock_FieldStation();
            bool ok = true;

            try
            {

                // Problems using the port will throw an exception here
                SendAndReceive(COMMAND_DE(useCRC), "", true);

            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                ok = false;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
                _readSuccess = ok;
            }
            return _fieldStation;
        }

        /// <summary>
        /// Method to get status and battery voltage from field station. Can 
        /// be called repeatedly to update battery voltage display
        /// </summary>
        /// <returns>A DataBlock_FieldStation object</returns>
        public DataBlock_FieldStation ReadStatusFieldStationDetails(string radioID, bool secondTry, bool useCRC)
        {
            bool ok = true;
            string[] stationCommands = null;
            _fieldStation = new DataBlock_FieldStation();
            try
            {
                if (!secondTry)
                {
                    stationCommands = new string[] { COMMAND_DE(useCRC) };
                }
                else
                {
                    // On a retry, #SE is sent ahead of the details request.
                    stationCommands = new string[] { _COMMAND_SE, COMMAND_DE(useCRC) };
                }


                foreach (string command in stationCommands)
                {
                    // Problems using the port will throw an exception here
                    if (SendAndReceive(command, radioID, true))
                    {
                        // On success ok keeps its value; one failed command keeps the whole
                        // sequence false.
                        ok = ok;
                    }
                    else
                    {
                        ok = false;
                    }
                }

            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                ok = false;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
                _readSuccess = ok;
            }

            return _fieldStation;
        }

        /// <summary>
        /// Allows you to ask for all/some of the logged sensor data from a field station
        /// </summary>
        /// <param name="lastTime">Start time of sensor readings!.  If this is an empty string then all sensor events will be downloaded..</param>
        /// <returns>A DataBlock_FieldStationRecord object that check-summed okay, otherwise an exception is thrown</returns>
        public DataBlock_FieldStationRecord RetrieveFieldStationSensorData(string radioID,
            string lastTime, bool secondTry, bool useCRC)
        {
            bool ok = true;

            try
            {

                if (secondTry)
                {
                    // Problems using the port will throw an exception here
                    if (SendAndReceive(_COMMAND_SE, radioID, true))
                    {
                        ok = ok;
                    }
                    else
                    {
                        ok = false;
                    }
                }
                // With no start time, every logged reading is requested (#DA). Otherwise the time
                // is appended to the radio ID for #DR.
                if ((lastTime == null) || (lastTime.Length == 0))
                {
                    if (SendAndReceive(COMMAND_DA(useCRC), radioID, true))
                    {
                        ok = ok;
                    }
                    else
                    {
                        ok = false;
                    }
                }
                else
                {
                    // Problems using the port will throw an exception here
                    if (SendAndReceive(COMMAND_DR(useCRC), radioID + lastTime, true))
                    {
                        ok = ok;
                    }
                    else
                    {
                        ok = false;
                    }
                }
            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                ok = false;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
                _readSuccess = ok;
            }

            // Returns the static record. If the reply had no readings or did not match, this can
            // be the object from an earlier download.
            return _fieldStationRecord;
        }

        /// <summary>
        /// Allows you to ask for all/some of the logged sensor data from a field station
        /// </summary>
        /// <param name="lastTime">Start time of sensor readings!.  If this is an empty string then all sensor events will be downloaded..</param>
        /// <returns>A DataBlock_FieldStationRecord object that check-summed okay, otherwise an exception is thrown</returns>
        public DataBlock_FieldStationRecord RetrieveFieldStationSensorDataTwice(string radioID,
            string lastTime, bool secondTry, bool useCRC)
        {
            // Downloads the data more than once and compares consecutive copies until two agree,
            // so a block that passed its checksum but is still corrupt is not accepted.
            bool ok = true;

            // Data download and verification retries
            uint repeat = 0;
            const uint SECOND_RETRY = 2;
            const uint THIRD_RETRY = 4;
            // Without CRC the data is downloaded at least twice. Each mismatch adds one more pass,
            // up to THIRD_RETRY (4) passes. With CRC only one pass is made and nothing is
            // compared.
            uint retries = SECOND_RETRY;

            List<DataBlock_FieldStationRecord> records = new List<DataBlock_FieldStationRecord>();
            if (useCRC)
            {
                retries = 1;
            }
            try
            {
                //Download from field station. Continue framing until repeat indicates we should stop
                while (repeat < retries)
                {
                    repeat++;

                    if (secondTry)
                    {
                        // Problems using the port will throw an exception here
                        if (SendAndReceive(_COMMAND_SE, radioID, true))
                        {
                            ok = ok;
                        }
                        else
                        {
                            ok = false;
                        }
                    }
                    if ((lastTime == null) || (lastTime.Length == 0))
                    {
                        if (SendAndReceive(COMMAND_DA(useCRC), radioID, true))
                        {
                            ok = ok;
                        }
                        else
                        {
                            ok = false;
                        }
                    }
                    else
                    {
                        // Problems using the port will throw an exception here
                        if (SendAndReceive(COMMAND_DR(useCRC), radioID + lastTime, true))
                        {
                            ok = ok;
                        }
                        else
                        {
                            ok = false;
                        }
                    }

                    //If we have trouble downloading from the station, stop downloading
                    if (!ok)
                    {
                        // Stops after the first failed exchange. The record from the last
                        // successful decode is still returned, and _readSuccess is false.
                        break;
                    }

                    //First record, just save it
                    if (records.Count < 1)
                    {
                        // A copy is stored because the next decode replaces _fieldStationRecord
                        // with a new object.
                        records.Add(_fieldStationRecord.Copy());
                        int suggestedRecordCount = _fieldStationRecord.Records.Count;

                    }

                    //Second or later record
                    else
                    {
                        // Compares the new download with the one just before it, not with the
                        // first.
                        DataBlock_CompareResult match = DataBlock_FieldStationRecord.Compare(_fieldStationRecord, records[records.Count - 1]);
                        switch (match)
                        {
                            // meant to test for corrupt data. We will get full corrupted packets, the station
                            // thinks it has sent good data and thinks it can discard it. We can't have that.
                            case DataBlock_CompareResult.NOTMATCH:
                                {
                                    // retries grows by one per mismatch. Example: passes 1 and 2
                                    // differ, so retries becomes 3; passes 2 and 3 differ, so it
                                    // becomes 4; passes 3 and 4 differ, so it throws.
                                    if (retries < THIRD_RETRY)
                                    {
                                        retries++;
                                        records.Add(_fieldStationRecord.Copy());
                                    }
                                    else
                                    {
                                        throw new Exception("Field Station reached the max download retries due to corrupt records");
                                    }

                                    // LogEntry 22 records which pass produced the mismatch;
                                    // GetErrorMessageSingle reads it later.
                                    _errorLog.Add(new LogEntry(DownloadExceptions.CORRUPTED_RADIO_MESSAGE, repeat));
                                    break;
                                }
                            // the stations memory gets full, we have connect to the station again and
                            // download a third time.
                            case DataBlock_CompareResult.RECORDCOUNTNOTSAME:
                                {
                                    if (retries < THIRD_RETRY)
                                    {
                                        retries++;
                                        records.Add(_fieldStationRecord.Copy());
                                    }
                                    else
                                    {
                                        throw new Exception("Field Station reached the max download retries due to corrupt records");
                                    }

                                    break;
                                }
                        }
                        // When two consecutive downloads agree, the loop ends and the latest
                        // record is returned.
                        if (match == DataBlock_CompareResult.ISMATCH) break;
                    }
                }
            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                ok = false;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
                _readSuccess = ok;
            }

            return _fieldStationRecord;
        }



        /// <summary>
        /// Returns the entries in order, one per call. After the last one, the next call clears the
        /// log and returns null, so a caller reads until null.
        /// </summary>
        public LogEntry GetErrorMessageSingle()
        {

            if (_errorLogPointer >= _errorLog.Count)
            {
                _errorLog.Clear();
                _errorLogPointer = 0;
                return null;
            }
            _errorLogPointer++;
            return (LogEntry)_errorLog[_errorLogPointer - 1];

        }

        /// <summary>
        /// Gets data from the hardware sensors and sends it back immediately .. not logged to the field station
        /// </summary>
        /// <returns>A DataBlock containing data from hardware sensors</returns>
        public DataBlock_FieldStationDownloadImmediate GetFieldStationDownloadImmediate(string radioId, bool useCRC)
        {
            bool ok = true;

            try
            {
                // Problems using the port will throw an exception here
                SendAndReceive(COMMAND_DI(useCRC), radioId, true);

            }
                // Catch all for all exceptions that may occur on the port during coms
                // generates an exception breadcrumb for tracing
            catch (Exception e)
            {
                ok = false;
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
                _readSuccess = ok;
            }
            return _fieldStationDownloadImmediate;
        }

        /// <summary>
        /// Writes the current system time to the field station
        /// </summary>
        /// <returns>A boolean, true if command was successfull, false otherwise</returns>
        public bool Write_TimeToCyvevo(string radioID, bool useCRC)
        {
            bool reply = false;
            try
            {
                // The time block comes from Encode_TimeDateBlock and is appended directly after
                // the radio ID.
                string dataToSend = Encode_TimeDateBlock();
                if (SendAndReceive(COMMAND_ST(useCRC), radioID + dataToSend, true))
                {
                    reply = true;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // clean up ports
                CleanupSerial();
            }
            return reply;
        }
        #endregion

        #region Decoder method implementations


        /// <summary>
        /// Only the '%' (CRC) commands are checked for the bad-CRC text; replies to plain commands
        /// are never treated as a CRC failure.
        /// </summary>
        private Boolean check_bad_user_crc(string dataBlock, string command)
{
            switch (command)
            {
                case _COMMAND_DA_CRC:
                case _COMMAND_DE_CRC:
                case _COMMAND_DI_CRC:
                case _COMMAND_DR_CRC:
                case _COMMAND_RT_CRC:
                case _COMMAND_ST_CRC:
                case _COMMAND_XDC_CRC:
                case _COMMAND_XUC_CRC:
                    if (dataBlock.Contains(BAD_CRC_RESPONSE))
                    {
                        return true;
                    }
                    break;


            }
            return false;
}


        /// <summary>
        /// Decodes a return data block based on a command sent
        /// </summary>
        /// <param name="dataBlock">Block to decode</param>
        /// <param name="command">Associated command to dataBlock</param>
        /// <returns>1 if decode success, 0 if not, -1 if the station reported a bad CRC</returns>
        protected override int DecodeDataManager(string dataBlock, string command)
        {
            bool _flag = false;
            // Checked before any decoding, so a bad-CRC reply never reaches a decoder and leaves
            // the earlier decoded state unchanged.
            if (check_bad_user_crc(dataBlock, command))
            {
                return -1;
            }
            switch (command)
            {
                // Invoke the correct decoder method based on the command string
                case _COMMAND_AR:
                    _flag = Decode_ActiveRouteList(dataBlock);
                    break;
                case _COMMAND_DA:
                case _COMMAND_DA_CRC:
                    _flag = Decode_SensorData(dataBlock);
                    break;
                case _COMMAND_DE:
                case _COMMAND_DE_CRC:
                    _flag = Decode_FieldStationSpecificBlock(dataBlock);
                    break;
                case _COMMAND_DI:
                case _COMMAND_DI_CRC:
                    _flag = Decode_SensorDataImmediate(dataBlock);
                    break;
                case _COMMAND_DR:
                case _COMMAND_DR_CRC:
                    _flag = Decode_SensorData(dataBlock);
                    break;
                case _COMMAND_RT:
                case _COMMAND_RT_CRC:
                    _flag = Decode_TimeDateBlock(dataBlock);
                    break;
                case _COMMAND_ST:
                case _COMMAND_ST_CRC:
                    _flag = StationOK_Response(dataBlock);
                    break;
                case _COMMAND_STATION_OK:
                    _flag = Decode_StationType(dataBlock);
                    break;
                case _COMMAND_STATION_NUMBER:
                    _flag = Decode_StationNumber(dataBlock);
                    break;
                case _COMMAND_XDC:
                    // A #DC reply is not stored. It is uploaded straight back with #UC, with the
                    // CRC form matching the form that was sent.
                    _flag = UploadRawConfig(dataBlock, false);
                    break;
                case _COMMAND_XDC_CRC:
                    _flag = UploadRawConfig(dataBlock, true);
                    break;
                case _COMMAND_XUC:
                case _COMMAND_XUC_CRC:
                    _flag = StationOK_Response(dataBlock);
                    break;
                case _COMMAND_SE:
                    _flag = StationPrompt_Response(dataBlock);
                    break;
            }

            // Commands with no case here leave _flag false and return 0.
            if (_flag)
            {
                return 1;
            }
            return 0;

        }

        /// <summary>
        /// Decoding routing for the dataBlock sent after a #AR command request
        /// </summary>
        /// <param name="dataBlock">The string that represents a DataBlock of sensor data</param>
        /// <returns>Returns true of decode of datablock was successfull, false otherwise</returns>
        private bool Decode_ActiveRouteList(string dataBlock)
        {
            bool _flag = false;

            // Each station ID in the reply is preceded by '*'.
            char separator = '*';
            #region Match a regular expression with the returned field station detail string

            // Expect this kind of block:
            //*000000000000*000000000005*000000000006(end)
            Regex rx = new Regex(@"([*][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F])+");

            // Here is where we try and match the above pattern with the DataBlock sent in
            Match m = rx.Match(dataBlock);
            _activeFieldStation = null;
            if (m.Success)
            {

                try
                {
                    dataBlock = m.Value;
                    string[] fieldStations = dataBlock.Split(separator);
                    _activeFieldStation = new StringCollection();
                    foreach (string str in fieldStations)
                    {
                        // Splitting on '*' gives an empty first piece; the length check keeps only
                        // the 12-character IDs.
                        if (str.Length == 12)
                        {
                            _activeFieldStation.Add(str);    
                        }
                    }
                    _flag = true;
                }
                catch (Exception e)
                {
                    throw new Exception("Unable to decode an Active Route" + e.Message);
                }
#endregion

            }
            // Returns false when no station ID matches; _activeFieldStation is then null.
            return _flag;
        }


        /// <summary>
        /// Decoding routing for the dataBlock sent after a #DA or #DR command action
        /// </summary>
        /// <param name="dataBlock">The DataBlock to decode</param>
        /// <returns>TRUE if decode success.. FALSE if not</returns>
        private bool Decode_SensorData(string dataBlock)
        {
            bool _flag = false;
            // Initialise the DataBlock structure
            _fieldStationRecord = new DataBlock_FieldStationRecord();

            #region Strip the data block

            // Expect this kind of block:
            // #086A0008970BE00000BE100BDE0BDF0BE70BE00BE70BD90BCC0BC50BC80BC50BC70BC40BC40BC30BC10BC30BC00BC00BBE0BBD0BBE0BBC0BBC0BC70BDA0BDE0BE0*4DC1

            // Match a regular expression with the returned Sensor data block
            Regex rx = new Regex("\r\n[#][^!]+[!][A-F0-9][A-F0-9]");
            Match m = rx.Match(dataBlock);


            // Here is where we try and match the above pattern with the DataBlock sent in
            if (m.Success)
            {
                dataBlock = m.Value.Replace("\r\n", "");

                // Grab all bytes minus the last two, so the entire header and all but the checksum
                int _check_sum = 0;

                // The checksum is the sum of every character except the last two, taken mod 256.
                // For example, "#A!" sums to 35+65+33 = 133, so the block ends in "85".
                char[] array = dataBlock.ToCharArray(0, dataBlock.Length - 2 );
                foreach (char c in array)
                {
                    _check_sum += Convert.ToInt32(c);
                }

                // match up the data block with the checksum - it must match 
                if (_check_sum % 256 == Convert.ToInt32(dataBlock.Substring(dataBlock.Length - 2, 2), 16))
                {
                    #region Try and strip the dataBlock into its constituent bytes

                    // grab a structure that we're going to store all sensor records packets into.

                    _fieldStationRecord.MoreToCome = false;
                    // Header layout: [1..2] block version, [3..6] config CRC, [7..10] station
                    // number in hex, [11..12] channel count in hex.
                    _fieldStationRecord.BlockVersion = dataBlock.Substring(1, 2);
                    _fieldStationRecord.ConfigBlockCRC = dataBlock.Substring(3, 4);
                    _fieldStationRecord.StationNumber = HexStringDecoder_TwoBytes_Unsigned(7, dataBlock);
                    _fieldStationRecord.NumChannels = Convert.ToInt32(dataBlock.Substring(11, 2), 16);

                    // An 'x' four characters from the end makes the decode throw "1100".
                    if (dataBlock.Substring(dataBlock.Length - 4, 1) == "x")
                    {
                        throw new Exception("1100");
                    }

                    // (Strip off the checksum and header) Now chunk the datablock into  
                    // packets, each packet contains the timestam and the sensor reads

                    dataBlock = dataBlock.Substring(8 + 6, dataBlock.Length - 17);
                    #endregion

                    // Check if at least one record was received
                    if (dataBlock.Length != 0)
                    {
                        // Each '*'-separated piece is one timestamped reading.
                        string[] records = dataBlock.Split( '*');

                            // Get the record type
                            ArrayList dayRecords = new ArrayList();
                            // DataRecords is a struct, so each Add below stores a copy of this record.
                            DataRecords dr = new DataRecords();
                            System.Console.WriteLine("Received " + records.Length.ToString() + " records");
                    
                    _debugListener.Flush();
                            _debugListener.WriteLine("Received " + records.Length.ToString() + " records");

                            for (int i = 0; i < records.Length; ++i)
                            {

                                string record = records[i];
                                try
                                {
//2=0038E8680639,///
//    2=070803E90AD0,00C70AD10ABE,00C50AD00AD0,00C40AD00AD00AD00AD00AD00AD00ACF,///
//    3=000803EA086A0874086908650865,00C408650865,00C408650864,00C408650864,00C30864,///
//    4=000803EC08640863086308630863,00C30863,00C30863,00C20863,00C20863,///
//    5=000803ED08640863086300,00C00864086308630863086308630863086308630864086408630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630863086308630864086408640864086308630862086208620861,///
//7F=

                                // get the Timestamp...
                                int day = HexStringDecoder_TwoBytes_Unsigned(0, record);
                                // Record layout: [0..3] day, [4..5] hour, [6..7] minute, then one
                                // 4-digit hex value per channel starting at index 8.
                                int hours = Convert.ToInt32(record.Substring(4, 2), 16);
                                int mins = Convert.ToInt32(record.Substring(6, 2), 16);

                                _fieldStationRecord.LastTime =
                                    string.Format("{0:0000#}", day) + ":" +
                                                        string.Format("{0:0#}", hours) + ":" +
                                                            string.Format("{0:0#}", mins);
                                // assign the record timestamp

                                dr.DayInt = day;
                                dr.DayDouble = day;
                                dr.Hour = hours;
                                dr.Min = mins;
                                // MoreToCome follows only the last record, since each record
                                // overwrites it.
                                if (record.Substring(record.Length - 1, 1) == "M")
                                {
                                    _fieldStationRecord.MoreToCome = true;
                                }
                                else
                                {
                                    _fieldStationRecord.MoreToCome = false;
                                }

                                // get an array ready to store our sensor reads
                                int[] temp = new int[_fieldStationRecord.NumChannels];

                                // start decoding from byte 8
                                int st = 8;
                                for (int tcount = 0; tcount < _fieldStationRecord.NumChannels; tcount++)
                                {
                                    // Example: channel 2 is read from index 8 + 2*4 = 16.
                                    temp[tcount] = HexStringDecoder_TwoBytes(st + (tcount * 4), record);
                                }

                                // assign the read array to our datastructure
                                dr.Records = temp;

                              





                                // add the decoded datablock record to a linked list placed
                                // later on our field station record structure                      
                                dayRecords.Add(dr);
                            }
                            catch
                            {
                                // One bad record makes the whole block fail, and no Records list
                                // is set.
                                _fieldStationRecord.MoreToCome = false;
                                return false;
                            }


                        }

                        _fieldStationRecord.Records = new ArrayList();
                        // All readings go in as a single ArrayList, so Records.Count is 1 whenever
                        // the decode succeeds.
                        _fieldStationRecord.Records.Add(dayRecords);

                        _flag = true;
                    }
                    else
                    {
                        // An empty body returns false while leaving a new record whose Records is
                        // not set.
                        Console.WriteLine("No sensor readings data to download");
                    }

                }
                else
                {
                    throw new Exception("Checksum mismatch on the incoming sensor data block");
                }

            }

            #endregion

            return _flag;
        }

        /// <summary>
        /// Decoding routing for the dataBlock sent after a #DI command action
        /// </summary>
        /// <param name="dataBlock">The DataBlock to decode</param>
        /// <returns>true if decode was success.. FALSE if not</returns>
        private bool Decode_SensorDataImmediate(string dataBlock)
        {
            bool flag = false;

            #region Strip the data block

            // Match a regular expression with the returned field station detail string
            Regex rx = new Regex(@"[*][^!]+[!][A-F0-9][A-F0-9]");
            Match m = rx.Match(dataBlock);
            Console.WriteLine(dataBlock);
            if (m.Success)
            {
                // Created only when the reply matches, so a non-matching reply leaves the previous
                // immediate reading in place.
                _fieldStationDownloadImmediate = new DataBlock_FieldStationDownloadImmediate();
                dataBlock = m.Value;

                // Grab all bytes minus the last two, so the entire header and all but the checksum
                int _check_sum = 0;
                char[] array = dataBlock.ToCharArray(0, dataBlock.Length - 2 );
                foreach (char c in array)
                {
                    _check_sum += Convert.ToInt32(c);
                }

                // match up the data block with the checksum - it must match 
                if (_check_sum % 256 == Convert.ToInt32(dataBlock.Substring(dataBlock.Length - 2, 2), 16))
                {
                    #region Try and strip the dataBlock into its constituent bytes

                    //Set what the block version is first
                    _fieldStationDownloadImmediate.BlockVersion = Convert.ToInt32(dataBlock.Substring(1, 2), 16);


                    // Get the Version number and and CRC
                    if (_fieldStationDownloadImmediate.BlockVersion == 0)
                    {
                        _fieldStationDownloadImmediate.StationNumber = HexStringDecoder_TwoBytes_Unsigned(7, dataBlock);
                        _fieldStationDownloadImmediate.AirTempValue = HexStringDecoder_TwoBytes(11, dataBlock);
                        _fieldStationDownloadImmediate.State1Value = HexStringDecoder_TwoBytes_Unsigned(15, dataBlock);
                        _fieldStationDownloadImmediate.State2Value = HexStringDecoder_TwoBytes_Unsigned(19, dataBlock);

                        // data decoded okay so return true
                        flag = true;
                        Console.WriteLine("Air Temp: " + _fieldStationDownloadImmediate.AirTempValue.ToString());

                    }


                    #endregion
                }
                else
                {
                    throw new Exception("Checksum mismatch on the incoming sensor data block");
                }
            }
            else
            {
                flag = false;
            }

            #endregion

            return flag;
        }


        /// <summary>
        /// Decoding for the dataBlock sent after a #DE command action
        /// </summary>
        /// <param name="dataBlock">The data block to decode</param>
        /// <returns>TRUE if the decode was a success.. FALSE if not</returns>
        private bool Decode_FieldStationSpecificBlock(string dataBlock)
        {
            bool _flag = false;

            #region Match a regular expression with the returned field station detail string

            // Expect this kind of block:
            //0 1.06 001150 000562 B L 0038E8680639\r\n
            Regex rx = new Regex(@"([0-9]{1,2}) ([0-9]{1,2}.[0-9]{1,2}) ([0-9]{1,6}) ([0-9]{1,6}) ([Bb]) ([Ll]) ([0-9A-F]{1,12})");

            // Here is where we try and match the above pattern with the DataBlock sent in
            Match m = rx.Match(dataBlock);
            if (m.Success)
            {
                // Each field is read from its own group of the match, whatever its width.
                _fieldStation.ConfigVersion = System.Convert.ToInt32(m.Groups[1].Value);
                _fieldStation.BatteryVoltage = m.Groups[2].Value;
                _fieldStation.AquaflexSN1 = System.Convert.ToInt32(m.Groups[3].Value);
                _fieldStation.AquaflexSN2 = System.Convert.ToInt32(m.Groups[4].Value);
                // The flags are only ever set to true; a new DataBlock_FieldStation supplies the
                // false default.
                if (m.Groups[5].Value == "B")
                    _fieldStation.BatteryOK = true;
                if (m.Groups[6].Value == "L")
                    _fieldStation.LoggingStarted = true;
                _fieldStation.RadioID = m.Groups[7].Value;
                _flag = true;
            }
            #endregion

            return _flag;
        }


        /// <summary>
        /// Decoding routing for the dataBlock sent after a #RT command response
        /// </summary>
        /// <param name="dataBlock">The data block to decode the time block from</param>
        /// <returns>true if the decoding succeeded. false otherwise</returns>
        private bool Decode_TimeDateBlock(string dataBlock)
        {
            bool _flag = false;
            #region Match a regular expression with the returned field station detail string

            // Expect this kind of block: SI.88 015 RT 07:50:00
            Regex rx = new Regex(@"[0-9][0-9][0-9][0-9][0-9][:][0-9][0-9][:][0-9][0-9]");

            // Here is where we try and match the above pattern with the DataBlock sent in
            Match m = rx.Match(dataBlock);
            if (m.Success)
            {
                _time = m.Value;
                _fieldStation.StationTime = m.Value;
                _flag = true;
            }
            #endregion

            return _flag;
        }


        /// <summary>
        /// Decoding routing for the dataBlock sent after a # command response
        /// </summary>
        /// <param name="dataBlock">The data block to decode the station number from</param>
        /// <returns>true if the decoding succeeded. false otherwise</returns>
        private bool Decode_StationNumber(string dataBlock)
        {
            bool _flag = false;
            #region Match a regular expression with the returned field station detail string

            // Expect this kind of block: SI.08 016>
            Regex rx = new Regex(@"SI.88 ([0-9]{3})>");

            // Here is where we try and match the above pattern with the DataBlock sent in
            Match m = rx.Match(dataBlock);
            if (m.Success)
            {
                // Characters 6 to 8 of a match such as "SI.88 016>" give "016", which becomes
                // station number 16.
                _flag = int.TryParse(m.Value.Substring(6, 3), out  _stationNumber);
            }
            #endregion

            return _flag;
        }

        #endregion
    }
}
