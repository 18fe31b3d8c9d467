/*
 * Drives a field station over the base DataWorker's serial link. The public read, write and
 * route-list operations send two-letter commands, prefixed # or, for the user-CRC form, %, through
 * SendAndReceive. DecodeDataManager dispatches each reply by command string to parsers that fill a
 * static DataBlock_FieldStation shared by all instances. The multi-command read and write set
 * _intermission to 2000 for their run, retry each command up to ten times and report progress
 * through OnUpdate, then restore 5000 and call CleanupSerial. Config data travels as a '*'-framed
 * hex string ending in '!' and a two-digit additive checksum. The two thread entry points wrap the
 * read and write, keep any exception text in _errorMessage and always report 90 at the end.
 */
namespace CyveVo.FieldStation
{
    using System;
    using System.Text;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Collections;


    /// <summary>
    /// This class provides support for performing device functions
    /// for a FieldStation.
    /// </summary>
    public class StationDataWorker : DataWorker
    {
        /// <summary>
        /// Static, so every StationDataWorker reads and writes the same block.
        /// ReadAllFieldStationDetails, Read_FieldStationDetails and WriteToCyveVo replace it, while
        /// ReadStatusFieldStationDetails and the decoders update whichever block it holds at the
        /// time.
        /// </summary>
        private static DataBlock_FieldStation _fieldStation = new DataBlock_FieldStation();


        public string RadioID
        {
            get { return _radioID; }
            set { _radioID = value; }
        }
        private string _radioID = "";

        #region CRC Format Commands


        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_CL(bool useCRC)
        {
            // The CRC form differs from the plain command only in its leading % instead of #, for
            // example #DC and %DC; each helper in this region picks between such a pair.
            if (useCRC)
                return _COMMAND_CL_CRC;
            else
                return _COMMAND_CL;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_DA(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_DA_CRC;
            else
                return _COMMAND_DA;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_DC(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_DC_CRC;
            else
                return _COMMAND_DC;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_DE(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_DE_CRC;
            else
                return _COMMAND_DE;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_DR(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_DR_CRC;
            else
                return _COMMAND_DR;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_RT(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_RT_CRC;
            else
                return _COMMAND_RT;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_ST(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_ST_CRC;
            else
                return _COMMAND_ST;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_UC(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_UC_CRC;
            else
                return _COMMAND_UC;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_VE(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_VE_CRC;
            else
                return _COMMAND_VE;
        }

        /// <summary>
        /// Gets the appropriate command for whether or not to use CRC
        /// </summary>
        /// <param name="useCRC">Indicates whether or not to use CRC</param>
        /// <returns>Command to use</returns>
        private string COMMAND_RV(bool useCRC)
        {
            if (useCRC)
                return _COMMAND_RV_CRC;
            else
                return _COMMAND_RV;
        }

        #endregion

        #region Constants


        #region Command Constants


        /// <summary>
        /// These exact strings are the case labels in DecodeDataManager, so the command passed to
        /// SendAndReceive selects which decoder parses the reply; #AR and #SE have no % form here.
        /// </summary>
        private const string _COMMAND_AR = "#AR";
        private const string _COMMAND_CL = "#CL";
        private const string _COMMAND_DA = "#DA";
        private const string _COMMAND_DC = "#DC";
        private const string _COMMAND_DE = "#DE";
        private const string _COMMAND_DR = "#DR";
        private const string _COMMAND_RT = "#RT";
        private const string _COMMAND_ST = "#ST";
        private const string _COMMAND_UC = "#UC";
        private const string _COMMAND_RV = "#RV";
        private const string _COMMAND_SE = "#SE";

        /// <summary>
        /// Only these % forms are inspected by check_bad_user_crc for BAD_CRC_RESPONSE; a reply to
        /// a # command is never checked for it.
        /// </summary>
        private const string _COMMAND_CL_CRC = "%CL";
        private const string _COMMAND_DA_CRC = "%DA";
        private const string _COMMAND_DC_CRC = "%DC";
        private const string _COMMAND_DE_CRC = "%DE";
        private const string _COMMAND_DR_CRC = "%DR";
        private const string _COMMAND_RT_CRC = "%RT";
        private const string _COMMAND_ST_CRC = "%ST";
        private const string _COMMAND_UC_CRC = "%UC";
        private const string _COMMAND_VE_CRC = "%VE";
        private const string _COMMAND_RV_CRC = "%RV";


        #endregion

        /// <summary>
        /// Matched anywhere in the reply text, case-sensitively.
        /// </summary>
        private const string BAD_CRC_RESPONSE = "Bad user CRC";


        #endregion

        #region Properties


        /// <summary>
        /// GetActiveRoutes and GetStationVersionNumber only ever set the backing flag to true,
        /// while the three detail readers overwrite it with their own outcome.
        /// </summary>
        public bool ReadSuccessful
        {
            get { return _readSuccess; }
        }
        /// <summary>
        /// Cleared at the start of WriteToCyveVo and set true only after all three write commands
        /// were acknowledged.
        /// </summary>
        public bool WriteSuccessful
        {
            get { return _writeSuccess; }
        }

        #endregion

        #region Class Variables


        private bool _readSuccess = false;
        private bool _writeSuccess = false;
        /// <summary>
        /// Receives the message of any exception caught by the two thread entry points, which do
        /// not rethrow; nothing in this class clears it.
        /// </summary>
        public string _errorMessage;
        /// <summary>
        /// Set only by Decode_StationVersionNoBlock and returned by GetStationVersionNumber, so a
        /// reply that fails to decode returns the value from an earlier successful read, or null if
        /// there was none.
        /// </summary>
        private string _stationVersionNumber;

        /// <summary>
        /// Null until the first #AR reply decodes; each successful decode replaces it with a new
        /// list of 12-character strings.
        /// </summary>
        private ArrayList _activeFieldStation;


        #endregion

        #region Constructors

        /// <summary>
        /// Passes the baud rate text to the base constructor; _radioMode decides in WriteToCyveVo
        /// whether the block's RadioID is prefixed to each data string.
        /// </summary>
        public StationDataWorker(bool RadioMode, string baudrate)
            : base(baudrate)
        {
            _radioMode = RadioMode;
        }

        /// <summary>
        /// Same as above, but leaves the link settings to the base class's parameterless
        /// constructor.
        /// </summary>
        public StationDataWorker(bool RadioMode)
        {
            _radioMode = RadioMode;
        }


        #endregion

        #region Public Methods




        /// <summary>
        /// Public accessor for the internal FieldStation
        /// </summary>
        public DataBlock_FieldStation FieldStation
        {
            get { return _fieldStation; }
            set { _fieldStation = value; }
        }

        /// <summary>
        /// Public accessor for the active field stations
        /// </summary>
        public ArrayList ActiveFieldStations
        {
            // Returns the stored list itself; a later #AR decode assigns a new list, so a
            // reference taken earlier keeps the old entries.
            get { return _activeFieldStation; }
        }

        /// <summary>
        /// Sends a command to read a list of active routes
        /// </summary>
        public void GetActiveRoutes()
        {
            try
            {
                // #AR goes out with no data and has no % form, so the route list is always
                // requested without a user CRC; the parsed routes are kept by
                // Decode_ActiveRouteList.
                if (this.SendAndReceive(_COMMAND_AR, "", true))
                {
                    _readSuccess = true;
                    this.OnUpdate(10);
                }
            }
            catch (Exception ex)   
            {
                // Only the message is carried into the new exception, not the original type or
                // stack trace; the other public read and write methods below do the same.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the serial link is released after every
                // request.
                base.CleanupSerial();
            }
        }

        /// <summary>
        /// Gets the Station Version Number
        /// </summary>
        /// <returns>Version number in X.XX format</returns>
        public string GetStationVersionNumber(bool useCRC)
        {
            // An empty radio ID is passed through as the data string of the request.
            return GetStationVersionNumber("", useCRC);
        }

        /// <summary>
        /// Gets the Station Version Number for a specific Station
        /// </summary>
        /// <param name="radioID">Radio ID</param>
        /// <returns>Version number in X.XX format</returns>
        public string GetStationVersionNumber(string radioID, bool useCRC)
        {
            try
            {
                // A successful decode stores the version in _stationVersionNumber, which is what
                // this method returns after the link is cleaned up.
                if (this.SendAndReceive(COMMAND_VE(useCRC), radioID, true))
                {
                    _readSuccess = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                base.CleanupSerial();
            }
            return _stationVersionNumber;
        }

        /// <summary>
        /// Method for working in a separate thread to get the Field Station information
        /// Including the '#DC', '#DE', '#RT', and '#VE' blocks in the process
        /// </summary>
        public void ReadAllFieldStationDetailsThread(object args)
        {
            // Clears any earlier cancel request so the new run can proceed; setting
            // _stopProcessing during the run makes the retry loop throw.
            _stopProcessing = false;

            try
            {
                // args must be a string array of radio ID, then the useCRC and secondTry flags as
                // text bool.Parse accepts, such as "True" or "false"; a bad cast or value ends up
                // in _errorMessage like any other failure.
                string[] values = (string[])args;
                this.ReadAllFieldStationDetails(values[0],bool.Parse(values[1]), bool.Parse(values[2]));
            }
            catch (Exception ex)
            {
                _errorMessage = ex.Message;
            }
            finally
            {
                // Reported even after a failure, so a listener sees the end of the run either way.
                this.OnUpdate(90);
            }
        }

        /// <summary>
        /// Method for working in a separate thread to write all the Station information
        /// Including the '#ST', '#UC', and '#DE' blocks in the process
        /// </summary>
        public void WriteToCyveVoThread(object writeinfothread)
        {
            _stopProcessing = false;

            try
            {
                // The boxed struct is unboxed once per field; wif_useSecondaryRoute is passed as
                // secondTry, which adds the #SE command before each write attempt.
                this.WriteToCyveVo(((struct_writeinfothread)writeinfothread).wit_datablock, ((struct_writeinfothread)writeinfothread).wif_useCRC, ((struct_writeinfothread)writeinfothread).wif_useSecondaryRoute);
            }
            catch (Exception ex)
            {
                _errorMessage = ex.Message;
            }
            finally
            {
                this.OnUpdate(90);
            }
        }
        /// <summary>
        /// Queries the logger for the Field Station information
        /// Including the '#DC', '#DE', '#RT', and '#VE' blocks in the process
        /// </summary>
        public void ReadAllFieldStationDetails(string radioID, bool useCRC, bool secondTry = false)
        {
            // Progress grows per acknowledged command: 50, 60, 70, 80 normally, or 45, 50, 55, 60
            // when secondTry adds the #SE step.
            int currentPercent = 40;
            bool success = false;
            int count = 0;

            try
            {
                // A new block so fields from an earlier station are not left behind; because the
                // field is static, this also replaces the block every other instance sees.
                _fieldStation = new DataBlock_FieldStation();

                string[] commandList = new string[]
                {
                    COMMAND_DC(useCRC),
                    COMMAND_DE(useCRC),
                    COMMAND_RT(useCRC),
                    COMMAND_VE(useCRC)
                };
                // Applies only to this sequence and is put back to 5000 in the finally block.
                _intermission = 2000;

                foreach (string command in commandList)
                {
                    
                    count = 0;
                    // The post-increment test lets count run 0 through 9, giving exactly ten
                    // attempts per command.
                    while (count++ < 10)
                    {
                        success = false;

                        // Checked before the inner try, so a cancellation escapes the retry loop
                        // and reaches the outer catch instead of being swallowed.
                        if (_stopProcessing)
                            throw new Exception("Operation cancelled by user");
                        
                        try
                        {
                            /// Sent preceeding switch to prevent problems
                            if (secondTry == true)
                            {
                                // Sent with the radio ID as its data; its result is ignored and
                                // only the following command's reply decides the attempt.
                                this.SendAndReceive(_COMMAND_SE, radioID, true);
                            }

                            // A false result or an exception thrown here counts as one failed
                            // attempt.
                            if (this.SendAndReceive(command, radioID, true))
                            {
                                success = true;
                                if (!secondTry)
                                {
                                    currentPercent += 10;
                                }
                                else
                                {
                                    currentPercent += 5;
                                }
                                this.OnUpdate(currentPercent);
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                    // A command that fails ten times stops the sequence, so later commands in the
                    // list are never sent.
                    if (!success)
                        throw new Exception("No data received from the Station after 10 attempts of command " + command);
                }

                // Cleared because this sequence does not send the RV command; only
                // Decode_RadioFirmwareVersion fills it otherwise.
                _fieldStation.RadioFirmwareVersion = "";
            }
            catch (Exception ex)
            {
                success = false;
                throw new Exception(ex.Message);
            }
            finally
            {
                _intermission = 5000;
                base.CleanupSerial();
                // Every failure throws before the loop ends, so success is true here only when all
                // four commands were acknowledged.
                _readSuccess = success;
            }
        }

        public void Read_FieldStationDetails(string radioID, bool useCRC)
        {
            // Replaces the shared block before any reply is decoded.
            _fieldStation = new DataBlock_FieldStation();
            int currentPercent = 0;
            bool success = true;

            try
            {
                string[] commandList = new string[]
                {
                    COMMAND_DC(useCRC),
                    COMMAND_DE(useCRC)
                };

                // Each command gets a single attempt with no retry or cancel check; a false reply
                // does not stop the loop, so the DE command is still sent after a failed DC.
                foreach (string command in commandList)
                {
                    if (this.SendAndReceive(command, radioID, true))
                    {
                        success = success && true;
                        // Progress reaches 30 after the first acknowledged command and 60 after
                        // the second.
                        currentPercent += 30;
                        this.OnUpdate(currentPercent);
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                _readSuccess = false;
                throw new Exception(ex.Message);
            }
            finally
            {
                base.CleanupSerial();
                // True only when both replies were acknowledged.
                _readSuccess = success;
            }
        }

        public void ReadStatusFieldStationDetails(string radioID, bool useCRC)
        {
            // Unlike the other readers this keeps the current block, so the DE and RT replies
            // update status, radio ID and time in place and config fields from an earlier read
            // remain.
            bool success = true;
            try
            {
                string[] commandList = new string[]
                {
                    COMMAND_DE(useCRC),
                    COMMAND_RT(useCRC)
                };

                foreach (string command in commandList)
                {
                    if (this.SendAndReceive(command, radioID, true))
                    {
                        success = success && true;
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Reports 100 whether or not the reads succeeded.
                this.OnUpdate(100);
                base.CleanupSerial();
                _readSuccess = success;
            }
        }

        /// <summary>
        /// Provides support for writing the entire configuration of
        /// the CyveVo to a Field Station
        /// </summary>
        /// <param name="fieldStationData">New data for CyveVo</param>
        /// <param name="useCRC">Whether or not to use a user CRC</param>
        public void WriteToCyveVo(DataBlock_FieldStation fieldStationData,bool useCRC, bool secondTry = false)
        {
            string stationNo = "";
            string dataBlock = "";
            string payload = "";
            int currentPercent = 0;

            // Cleared first so any thrown exception leaves it false.
            _writeSuccess = false;

            try
            {
                // In radio mode every data string starts with the block's RadioID; otherwise the
                // prefix stays empty.
                if (_radioMode) stationNo = fieldStationData.RadioID;

                // The shared block now refers to the caller's object, which is why
                // Encode_ConfigBlock's write to _fieldStation.ConfigCRC lands in fieldStationData.
                _fieldStation = fieldStationData;

                string[] commandList = new string[]
                {
                    COMMAND_ST(useCRC),     // Station Time command
                    COMMAND_UC(useCRC),     // User configuration command
                    COMMAND_DE(useCRC)
                };
                _intermission = 2000;

                foreach (string command in commandList)
                {
                    // Insert station time
                    if (command == _COMMAND_ST || command == _COMMAND_ST_CRC)
                    {
                        // Each command's data string is built once before its retries, so all ten
                        // attempts send the same text.
                        payload = this.Encode_TimeDateBlock();
                        dataBlock = stationNo + payload;
                    }

                    // User configuration is not a simple string hence incorporating the process code will not work
                    else if (command == _COMMAND_UC || command == _COMMAND_UC_CRC)
                    {
                        // See Encode_ConfigBlock for the framed hex layout; encoding also
                        // refreshes ConfigCRC.
                        payload = this.Encode_ConfigBlock(_fieldStation);
                        dataBlock = stationNo + payload;
                    }
                    else
                    {
                        // The DE command sends only the prefix, which is empty outside radio mode.
                        dataBlock = stationNo;
                    }

                    for (int retryAttempt = 0; retryAttempt < 10; retryAttempt++)
                    {
                        if (_stopProcessing)
                            throw new Exception("Operation cancelled by user");

                        try
                        {
                            /// Sent preceeding switch to prevent problems
                            if (secondTry == true)
                            {
                                // Unlike the read sequence, the switch command here carries the
                                // full data string of the command that follows, payload included.
                                this.SendAndReceive(_COMMAND_SE, dataBlock, true);
                            }

                            if (this.SendAndReceive(command, dataBlock, true))
                            {
                                if (!secondTry)
                                {
                                    // Steps of 25 give 25, 50, 75; with secondTry steps of 13 give
                                    // 13, 26, 39.
                                    currentPercent += 25;
                                }
                                else
                                {
                                    currentPercent += 13;
                                }
                                this.OnUpdate(currentPercent);
                                break;
                            }
                            else if (retryAttempt == 9)
                                throw new Exception("No data received from the Station after 10 attempts of command " + command);
                        }
                        catch (Exception ex)
                        {
                            // A failure on the time command ends the write at once, without
                            // retrying. Other commands fail only on the tenth attempt, whether
                            // the last one threw or went unacknowledged.
                            if (command == _COMMAND_ST || command == _COMMAND_ST_CRC)
                                throw new Exception(ex.Message);
                            else if (retryAttempt == 9)
                                throw new Exception("No data received from the Station after 10 attempts of command " + command);
                        }
                    }
                }

                // Reached only after every command in the list broke out of its retry loop on an
                // acknowledged reply.
                _writeSuccess = true;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                _intermission = 5000;
                base.CleanupSerial();
            }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Returns BAD_USER_CRC_ERROR before any decoding when a % command's reply reports a bad
        /// user CRC; otherwise the decoder chosen by the command string decides between SUCCESS and
        /// GENERIC_ERROR. Commands without a case here, such as the DA, DR and CL forms, yield
        /// GENERIC_ERROR unless the bad-CRC check fires first.
        /// </summary>
        protected override int DecodeDataManager(string dataBlock, string command)
        {

            bool decodeSuccessful = false;

            // Check if bad user CRC is present, or if return package has data error. 
            if (check_bad_user_crc(dataBlock, command))
            {
                return BAD_USER_CRC_ERROR;
            }

            // Determine which command was sent and decode the response
            switch (command)
            {
                case _COMMAND_AR:
                    decodeSuccessful = this.Decode_ActiveRouteList(dataBlock);
                    break;

                case _COMMAND_DC:
                case _COMMAND_DC_CRC:
                    decodeSuccessful = this.Decode_ConfigBlock(dataBlock);
                    break;

                case _COMMAND_DE:
                case _COMMAND_DE_CRC:
                    decodeSuccessful = this.Decode_FieldStationSpecificBlock(dataBlock);
                    break;

                case _COMMAND_RT:
                case _COMMAND_RT_CRC:
                    decodeSuccessful = this.Decode_TimeDateBlock(dataBlock);
                    break;

                case _COMMAND_ST:
                case _COMMAND_ST_CRC:
                    // The ST and UC commands only need an acknowledgement, judged by
                    // StationOK_Response.
                    decodeSuccessful = this.StationOK_Response(dataBlock);
                    break;

                case _COMMAND_UC:
                case _COMMAND_UC_CRC:
                    decodeSuccessful = this.StationOK_Response(dataBlock);
                    break;

                case _COMMAND_VE:
                case _COMMAND_VE_CRC:
                    decodeSuccessful = this.Decode_StationVersionNoBlock(dataBlock);
                    break;

                case _COMMAND_RV:
                case _COMMAND_RV_CRC:
                    decodeSuccessful = this.Decode_RadioFirmwareVersion(dataBlock);
                    break;

                case _COMMAND_SE:
                    // The switch command's reply is judged by StationPrompt_Response rather than
                    // decoded.
                    decodeSuccessful = this.StationPrompt_Response(dataBlock);
                    break;
            }

            if (decodeSuccessful)
                return SUCCESS;
            else
                return GENERIC_ERROR;
        }

        
        /// <summary>
        /// Decodes a Active Route List block
        /// </summary>
        private bool Decode_ActiveRouteList(string dataBlock)
        {
            bool success = false;
 
            char routeSeparator = '*';

            // Matches one or more adjacent groups of '*' followed by twelve uppercase hex digits;
            // lowercase hex or any other character between groups ends the run, and only the first
            // run is used.
            Regex regxActiveRouteList = new Regex(@"([*][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F][0-9A-F])+");
            Match matchFind = regxActiveRouteList.Match(dataBlock);

            if (matchFind.Success)
            {
                try
                {
                    dataBlock = matchFind.Value;

                    // Splitting on '*' yields an empty first piece before the leading separator,
                    // which the length test drops, so "*00000000000A*00000000000B" gives two
                    // entries.
                    string[] pieces = dataBlock.Split(routeSeparator);

                    // Replaced only after a match; with no match the previous list stays and false
                    // is returned.
                    _activeFieldStation = new ArrayList();

                    foreach (string activeFieldStation in pieces)
                    {
                        if (activeFieldStation.Length == 12)
                        {
                            _activeFieldStation.Add(activeFieldStation);
                        }
                    }

                    success = true;
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to decode an Active Route" + ex.Message);
                }
            }

            return success;

        }

        /// <summary>
        /// Decodes a Config block for Prilelor Stations
        /// </summary>
        private bool Decode_ConfigBlock(string dataBlock)
        {
            bool success = false;
            int frameLength = 0;

            // Takes everything from the first '*' up to the first '!' and the two hex digits after
            // it, so the match is '*', payload, '!', checksum.
            Regex regxConfigBlock = new Regex(@"[*][^!]+[!][A-F0-9][A-F0-9]");
            Match matchFind = regxConfigBlock.Match(dataBlock);

            if (matchFind.Success)
            {
                /// Determine is station is a 513 replacement
                bool is513 = IsStationOK513(dataBlock);

                // is513 was tested on the whole reply before it is narrowed here to the matched
                // frame.
                dataBlock = matchFind.Value;

                // Length - 4 drops the leading '*' and the trailing '!' with its two checksum
                // digits, leaving only the hex payload for GetCRC.
                _fieldStation.ConfigCRC = GetCRC(dataBlock.Substring(1, (dataBlock.Length - 4)));

                // The first payload byte, the hex digits at offsets 1 and 2, is the config
                // version; "*04..." gives 4.
                _fieldStation.ConfigVersion = Convert.ToInt32(dataBlock.Substring(1, 2), 16);

                // Frame length counts '*', payload, '!' and two checksum digits: version 4 has 76
                // payload characters, so 1 + 76 + 1 + 2 = 80; version 3 has 58, giving 62; any
                // other version has 54, giving 58. The matched text must be at least this long or
                // the substrings below throw.
                switch (_fieldStation.ConfigVersion)
                {
                    case 3:
                        frameLength = 62;
                        break;
                    case 4:
                        frameLength = 80;
                        break;
                    default:
                        frameLength = 58;
                        break;
                }

                if (frameLength == 0)
                {
                    throw new Exception("Config version could not be found\n");
                }

                int checkSum = 0;

                // Sums the character codes of the first frameLength - 2 characters, '*' through
                // '!', the same range Encode_ConfigBlock sums; the total mod 256 must equal the
                // two hex digits at frameLength - 2.
                char[] charArray = dataBlock.ToCharArray(0, (frameLength - 2));

                foreach (char character in charArray)
                {
                    checkSum += Convert.ToInt32(character);
                }

                // A reply containing the text 513> skips this comparison and is decoded
                // regardless.
                if (((checkSum % 256) == Convert.ToInt32(dataBlock.Substring(frameLength - 2, 2), 16)) || is513)
                {
                    // Offsets count from the '*': station number at 3, logging interval at 7,
                    // channel count at 11, sixteen channel bytes at 13 to 44, pulse volumes at 45
                    // and 49, network ID at 53.
                    _fieldStation.StationNumber = HexStringDecoder_TwoBytes_Unsigned(3, dataBlock);
                    _fieldStation.LoggingInterval = HexStringDecoder_TwoBytes_Unsigned(7, dataBlock);
                    _fieldStation.ChannelsInUse = Convert.ToInt32(dataBlock.Substring(11, 2), 16);
                    _fieldStation.Channels = new int[16];

                    int[] channels = new int[16];
                    for (int i = 0; i < 16; i++)
                    {
                        int j = 13 + (i * 2);
                        channels[i] = Convert.ToInt32(dataBlock.Substring(j, 2), 16);
                    }
                    channels.CopyTo(_fieldStation.Channels, 0);

                    _fieldStation.PulseInput1Vol = HexStringDecoder_TwoBytes_Unsigned(45, dataBlock);
                    _fieldStation.PulseInput2Vol = HexStringDecoder_TwoBytes_Unsigned(49, dataBlock);
                    // Two hex digits become one character by code point, so 41 gives "A".
                    _fieldStation.NetworkID = Char.ConvertFromUtf32(Convert.ToInt32(dataBlock.Substring(53, 2), 16));

                    // Version 3 and later add the two pulse input types at 55 and 57; version 4
                    // and later also carry a second network ID at 59 and two 8-digit floats at 61
                    // and 69.
                    if (_fieldStation.ConfigVersion > 2)
                    {
                        _fieldStation.PulseInput1Type = Convert.ToInt32(dataBlock.Substring(55, 2), 16);
                        _fieldStation.PulseInput2Type = Convert.ToInt32(dataBlock.Substring(57, 2), 16);
                    }
                    if (_fieldStation.ConfigVersion > 3)
                    {
                        _fieldStation.NetworkID2 = Char.ConvertFromUtf32(Convert.ToInt32(dataBlock.Substring(59, 2), 16));
                        // The eight hex digits are the bit pattern of a single-precision float:
                        // parsing to uint and reinterpreting the bytes turns "3F800000" into 1.0.
                        uint analogZero = uint.Parse(dataBlock.Substring(61, 8), NumberStyles.AllowHexSpecifier);
                        byte[] floatBytes;
                        floatBytes = BitConverter.GetBytes(analogZero);
                        _fieldStation.AnalogZero = BitConverter.ToSingle(floatBytes, 0);
                        // If any channel slot holds 14, the second float is the well sensor depth,
                        // otherwise the analog maximum; Encode_ConfigBlock applies the same test.
                        if (Array.IndexOf(channels, 14) < 0)
                        {
                            uint analogMax = uint.Parse(dataBlock.Substring(69, 8), NumberStyles.AllowHexSpecifier);
                            floatBytes = BitConverter.GetBytes(analogMax);
                            _fieldStation.AnalogMax = BitConverter.ToSingle(floatBytes, 0);
                        }
                        else
                        {
                            uint wellDepth = uint.Parse(dataBlock.Substring(69, 8), NumberStyles.AllowHexSpecifier);
                            floatBytes = BitConverter.GetBytes(wellDepth);
                            _fieldStation.WellSensorDepth = BitConverter.ToSingle(floatBytes, 0);
                        }
                    }

                    success = true;
                }
                else
                    throw new Exception("The checksum mismatch on the incoming Config block");
            }

            return success;
        }

        private bool IsStationOK513(string dataBlock)
        {
            bool value = false;
            // True when the text 513> appears anywhere in the reply, which lets Decode_ConfigBlock
            // accept a frame whose checksum does not match.
            if (dataBlock.Contains("513>"))
            {
                value = true;
            }
            return value;
        }

        /// <summary>
        /// Encodes a Config Block for Prilelor stations
        /// </summary>
        /// <param name="fieldStation">Struct of the field stations </param>
        /// <returns>Encoded config block</returns>
        private string Encode_ConfigBlock(DataBlock_FieldStation fieldStation)
        {
            string dataBlock = "";
            // Fields are appended in the order and widths Decode_ConfigBlock reads them: version
            // as two hex digits, station number and logging interval as four each, channel count
            // as two.
            dataBlock += string.Format("{0:X2}", fieldStation.ConfigVersion);
            dataBlock += HexStringEncoder_TwoBytes(fieldStation.StationNumber);
            dataBlock += HexStringEncoder_TwoBytes(fieldStation.LoggingInterval);
            dataBlock += string.Format("{0:X2}", fieldStation.ChannelsInUse);

            // Two hex digits per entry; the decoder reads exactly sixteen, so the array must hold
            // sixteen values for the frame to line up.
            foreach (int x in fieldStation.Channels)
            {
                dataBlock += string.Format("{0:X2}", x);
            }

            if (fieldStation.PulseInput1Type == 2)
            { // relay output, not volumetric
                if (fieldStation.ConfigVersion > 3)
                {
                    dataBlock += HexStringEncoder_TwoBytes(fieldStation.PulseInput1Vol);
                }
                else
                {
                    // Before version 4 a relay input sends a fixed volume of 1 instead of its
                    // stored value.
                    dataBlock += HexStringEncoder_TwoBytes(1);
                }
            }
            else
            {
                dataBlock += HexStringEncoder_TwoBytes(fieldStation.PulseInput1Vol);
            }

            if (fieldStation.PulseInput2Type == 2)
            { // relay output, not volumetric
                if (fieldStation.ConfigVersion > 3)
                {
                    dataBlock += HexStringEncoder_TwoBytes(fieldStation.PulseInput2Vol);
                }
                else
                {
                    dataBlock += HexStringEncoder_TwoBytes(1);
                }
            }
            else
            {
                dataBlock += HexStringEncoder_TwoBytes(fieldStation.PulseInput2Vol);
            }

            // NetworkID must hold at least one character; its code point is written as two hex
            // digits, the reverse of the decode.
            dataBlock += string.Format("{0:X2}", Char.ConvertToUtf32(fieldStation.NetworkID, 0));

            if (fieldStation.ConfigVersion > 2)
            {
                dataBlock += string.Format("{0:X2}", fieldStation.PulseInput1Type);
                dataBlock += string.Format("{0:X2}", fieldStation.PulseInput2Type);
            }
            if (fieldStation.ConfigVersion > 3)
            {
                // An empty second network ID is written as 00.
                if (fieldStation.NetworkID2.Length > 0)
                    dataBlock += string.Format("{0:X2}", Char.ConvertToUtf32(fieldStation.NetworkID2, 0));
                else
                    dataBlock += string.Format("{0:X2}", 0);
                byte[] floatBytes;
                int floatBits;
                floatBytes = BitConverter.GetBytes(fieldStation.AnalogZero);
                // The float's bits are reinterpreted as an int and printed as eight hex digits, so
                // 1.0 becomes 3F800000, matching the decoder's parse.
                floatBits = BitConverter.ToInt32(floatBytes, 0);
                dataBlock += string.Format("{0:X8}", floatBits);
                if (Array.IndexOf(fieldStation.Channels, 14) < 0)
                {
                    floatBytes = BitConverter.GetBytes(fieldStation.AnalogMax);
                    floatBits = BitConverter.ToInt32(floatBytes, 0);
                    dataBlock += string.Format("{0:X8}", floatBits);
                }
                else
                {
                    floatBytes = BitConverter.GetBytes(fieldStation.WellSensorDepth);
                    floatBits = BitConverter.ToInt32(floatBytes, 0);
                    dataBlock += string.Format("{0:X8}", floatBits);
                }
            }
            // The CRC covers the payload only, before framing, and is stored in the shared block
            // rather than in the fieldStation argument; WriteToCyveVo makes these the same object.
            _fieldStation.ConfigCRC = GetCRC(dataBlock);

            // Framing and checksum mirror Decode_ConfigBlock: the sum of the character codes of
            // '*', payload and '!' mod 256, as two hex digits; a sum of 700 appends BC.
            dataBlock = '*' + dataBlock + '!';

            int sum = 0;
            char[] charArray = dataBlock.ToCharArray(0, dataBlock.Length);
            foreach (char x in charArray)
            {
                sum += Convert.ToInt32(x);
            }
            dataBlock += string.Format("{0:X2}", sum % 256);

            return dataBlock;
        }

        /// <summary>
        /// Reads the string as consecutive hex byte pairs for RadioComputeCRC, then formats the
        /// result with HexStringEncoder_TwoBytes; an odd final character is ignored because the
        /// loop runs Length / 2 times.
        /// </summary>
        private string GetCRC(string dataBlock)
        {
            ArrayList values = new ArrayList();

            // Must do this to make byte array
            for (int i = 0; i < (dataBlock.Length / 2); i++)
            {
                values.Add(Convert.ToInt32(dataBlock.Substring((i * 2), 2), 16));
            }

            return this.HexStringEncoder_TwoBytes(this.RadioComputeCRC(values));
        }

        private bool Decode_TimeDateBlock(string dataBlock)
        {
            bool success = false;

            // Five digits, colon, two digits, colon, two digits make 11 characters, so the
            // substring below is exactly the matched text and is stored unchanged.
            Regex regxPartialTimeBlock = new Regex(@"[0-9][0-9][0-9][0-9][0-9][:][0-9][0-9][:][0-9][0-9]");
            Match matchFind = regxPartialTimeBlock.Match(dataBlock);

            if (matchFind.Success)
            {
                dataBlock = dataBlock.Substring(matchFind.Index, 11);

                _fieldStation.StationTime = dataBlock;

                success = true;
            }
            else
            {
                success = false;
            }

            return success;

        }

        /// <summary>
        /// Decodes a 'version number' block
        /// </summary>
        private bool Decode_StationVersionNoBlock(string dataBlock)
        {
            bool success = false;

            // Takes the first digit, dot, two-digit run in the reply; the result feeds both the
            // shared block and GetStationVersionNumber.
            Regex regxVersionNo = new Regex(@"[0-9][.][0-9][0-9]");
            Match matchFind = regxVersionNo.Match(dataBlock);

            if (matchFind.Success)
            {
                _stationVersionNumber = matchFind.Value;
                _fieldStation.StationVersion = matchFind.Value;
                success = true;
            }
            else
            {
                success = false;
            }

 

            return success;
        }

        /// <summary>
        /// Decodes a 'version number' block
        /// </summary>
        private bool Decode_RadioFirmwareVersion(string dataBlock)
        {
            bool success = false;

            // Two digits, dot, two digits; no match clears the stored version and returns false.
            Regex regxVersionNo = new Regex(@"[0-9][0-9][.][0-9][0-9]");
            //*61.00
            Match matchFind = regxVersionNo.Match(dataBlock);

            if (matchFind.Success)
            {
                _fieldStation.RadioFirmwareVersion = matchFind.Value;
                success = true;
            }
            else
            {
                _fieldStation.RadioFirmwareVersion = "";
            }

            return success;
        }

        /// <summary>
        /// Decodes a Field Station Specific block
        /// </summary>
        private bool Decode_FieldStationSpecificBlock(string dataBlock)
        {
            bool success = false;

            // The pattern allows short fields, but the code below reads fixed offsets from a
            // 40-character window, so it relies on full-width fields: two-digit value, space,
            // five-character voltage at 3, six-digit serials at 9 and 16, B at 23, L at 25, a
            // 12-character radio ID at 27, plus one more character.
            Regex regxDeployedStationStatusBlock = new Regex(@"[0-9]{1,2} [0-9]{1,2}.[0-9]{1,2} [0-9]{1,6} [0-9]{1,6} [Bb] [Ll] [0-9A-F]{1,12}");
            Match matchFind = regxDeployedStationStatusBlock.Match(dataBlock);

            if (matchFind.Success)
            {
                // If fewer than 40 characters follow the match start, Substring throws
                // ArgumentOutOfRangeException.
                dataBlock = dataBlock.Substring(matchFind.Index, 40);

                _fieldStation.BatteryVoltage = dataBlock.Substring(3, 5);
                _fieldStation.AquaflexSN1 = Convert.ToInt32(dataBlock.Substring(9, 6));
                _fieldStation.AquaflexSN2 = Convert.ToInt32(dataBlock.Substring(16, 6));

                // The regex also admits b and l, but these tests are case-sensitive, and this
                // method only ever sets the flags to true, never clears them.
                if (dataBlock.Substring(23, 1) == "B")
                {
                    _fieldStation.BatteryOK = true;
                }

                if (dataBlock.Substring(25, 1) == "L")
                {
                    _fieldStation.LoggingStarted = true;
                }

                _fieldStation.RadioID = dataBlock.Substring(27, 12);

                success = true;
            }
            else
            {
                success = false;
            }

            return success;
        }


        /// <summary>
        /// Checks if we must print error for bad user crc.
        /// </summary>
        private bool check_bad_user_crc(string dataBlock, string command)
        {
            // Only the % commands are checked; every # command, including AR and SE, which have no
            // % form, returns false whatever the reply.
            switch (command)
            {
                case _COMMAND_DE_CRC:
                case _COMMAND_DC_CRC:
                case _COMMAND_RT_CRC:
                case _COMMAND_ST_CRC:
                case _COMMAND_UC_CRC:
                case _COMMAND_VE_CRC:
                case _COMMAND_RV_CRC:
                case _COMMAND_DR_CRC:
                case _COMMAND_DA_CRC:
                case _COMMAND_CL_CRC:
                    if (dataBlock.Contains(BAD_CRC_RESPONSE))
                        return true;
                    break;
            }
            return false;
        }

        #endregion
    }
}
