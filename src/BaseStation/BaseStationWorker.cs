using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using System.IO.Ports;

namespace CyveVo.BaseStation
{
    //  ********************************************************************
    //  Base Station worker class
    //  ********************************************************************
    public class BaseStationWorker : DataWorker
    {

        //  Station commands
        const string _COMMAND_AD = "#AD";
        const string _COMMAND_BV = "#BV";
        const string _COMMAND_IR = "#IR";
        const string _COMMAND_RA = "#RA";
        const string _COMMAND_RN = "#RN";
        const string _COMMAND_RR = "#RR";
        const string _COMMAND_SN = "#SN";
        const string _COMMAND_NR = "#NR";

        //  V3.29  Back open two way
        const string _COMMAND_A2 = "#A2";
        const string _COMMAND_N2 = "#N2";
        const string _COMMAND_R2 = "#R2";

        //  Routing list
        ArrayList _activeRoutedetails;
        ArrayList _secondaryActiveRoutedetails;
        //  Station details - NetworkID / Serial Number / ProtocolType / VersionNumber
        StringCollection _baseStationInfo;

        public StringCollection BaseStationInfo
        {
            get { return _baseStationInfo; }
            set { _baseStationInfo = value; }
        }

        //  ========================================================================
        public bool GetBaseStationInfo()
        {
            int progress = 20;
            bool result = true;
            // Entries go in command order: [0] version, [1] network ID, [2] serial number. Each
            // step adds exactly one entry, even on a fallback, so these indexes stay fixed; a
            // failed step ends the loop and the result is false.
            _baseStationInfo = new StringCollection();
            
            string[] commands = new string[] { _COMMAND_BV, _COMMAND_RN, _COMMAND_RA };
            try
            {
                // Progress starts at 20 and each successful command adds 25. With all three
                // commands that gives 45, 70 and 95.
                OnUpdate(20);
                foreach (string command in commands)
                {
                    //  V3.25  Firmware update - original firmware cannot receive Get Serial Number command
                    if (command == _COMMAND_RA)
                    {
                        //  Version number
                        string[] decoded = _baseStationInfo[0].Split('.');
                        // The text after the dot is parsed. For "1.07" that is "07", so major is 7
                        // and below 8. For "2.10" it is 10, so #RA is sent. If parsing fails,
                        // major is 0 and #RA is skipped.
                        int major;
                        int.TryParse(decoded[1], out major);
                        if (major < 8)
                        {
                            // An empty serial keeps [2] present for callers. The break ends the
                            // loop because #RA is the last command.
                            _baseStationInfo.Add("");
                            break;
                        }
                    }
                    if (SendAndReceive(command, "", true))
                    {
                        progress += 25;
                        result = result && true; 
                        OnUpdate(progress);
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // On failure CleanupSerial runs here and again in finally. Callers get a plain
                // Exception carrying only the original message.
                CleanupSerial();
                throw new Exception(e.Message);

            }
            finally
            {
                CleanupSerial();
            }
            return result;
        }

        /// <summary>
        /// Get the Base Station Version Number
        /// </summary>
        /// <param name="stationType">Receives the station type reported by the station</param>
        public string GetBaseStationVersion(out int stationType)
        {
            bool result = true;
            stationType = -1;
            _baseStationInfo = new StringCollection();
            try
            {
                if (SendAndReceive(_COMMAND_BV, "", true))
                {
                    result = result && true;
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // This is set in finally, so stationType holds _stationType even when the send
                // throws. It is -1 only if nothing has set _stationType.
                stationType = _stationType;
                CleanupSerial();
            }
            // Only the version is returned, or an empty string when the station gave none. #BV
            // also updates _stationType through Decode_StationType.
            if (!result) return "";
            return _baseStationInfo[0]; // Return version number
        }

        public string GetBaseStationVersion()
        {
            int stationType;
            return GetBaseStationVersion(out stationType);
        }
        /// <summary>
        /// Check station type consistency
        /// </summary>
        public int StationType()
        {
            bool result = true;
            try
            {
                //  V3.30 Corruption after code update.  Use old "send and receive" command for TalkTo
                if (SendAndReceive(_COMMAND_STATION_TYPE, "", true))
                {
                    result = result && true;
                    OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return _stationType;
        }
        //  ========================================================================
        public void GetRoutingTables()
        {
        }
        //  V3.34  Changed private to public
        public bool SetNetworkID(string id)
        {
            //  V2.18 Data worker now returns boolean result
            bool result = true;
            try
            {
                if (SendAndReceive(_COMMAND_SN, id, true))
                {
                    result = result && true;
                    OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return result;
        }
        //  ========================================================================
        public bool NewRoute(string radioList, bool partialUpdate = false)
        {
            //  V2.18 Data worker now returns boolean result
            bool result = true;
            try
            {
                //  V3.39  If rebuilding the route for a RP20 Monitor we want to show a little progress
                //         before that action takes long enough to show progress
                if (partialUpdate) OnUpdate(20);
                else OnUpdate(40);
                if (SendAndReceive(_COMMAND_NR, radioList, true))
                {
                    result = result && true;
                    //  V3.39  If rebuilding the route for a RP20 Monitor then assume another step will advance the
                    //         progress bar
                    if (partialUpdate) OnUpdate(40);
                    else OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return result;
        }

        /// <summary>
        /// V3.29 Back open two way
        /// </summary>
        public bool NewSecondaryRoute(string radioList, bool partialUpdate = false)
        {
            //  V2.18 Data worker now returns boolean result
            bool result = true;
            try
            {
                //  V3.39  If rebuilding the route for a RP20 Monitor we want to show a little progress
                //         before that action takes long enough to show progress
                if (partialUpdate) OnUpdate(20);
                else OnUpdate(40);
                // This matches NewRoute but sends #N2, whose reply is also checked only with
                // StationOK_Response.
                if (SendAndReceive(_COMMAND_N2, radioList, true))
                {
                    result = result && true;
                    //  V3.39  If rebuilding the route for a RP20 Monitor then assume another step will advance the
                    //         progress bar
                    if (partialUpdate) OnUpdate(40);
                    else OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return result;
        }

        //  ========================================================================
        public ArrayList GetActiveDetails()
        {
            _activeRoutedetails = new ArrayList();
            bool result = true;
            try
            {
                // No else branch here. A false send still returns the list, which is empty or
                // holds only the records decoded so far.
                if (SendAndReceive(_COMMAND_AD, "", true))
                {
                    result = result && true;
                    OnUpdate(60);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return _activeRoutedetails;
        }
        //  ========================================================================
        /// <summary>
        /// V3.29 Back open two way
        /// Get active routes of two way secondary radio worker
        /// </summary>
        /// <returns>A collection of routes</returns>
        public ArrayList GetSecondaryActiveDetails()
        {
            _secondaryActiveRoutedetails = new ArrayList();
            bool result = true;
            try
            {
                // Any exception is swallowed, so a station that does not answer #A2 returns an
                // empty list instead of failing.
                if (SendAndReceive(_COMMAND_A2, "", true))
                {
                    result = result && true;
                    OnUpdate(90);
                }
            }
            catch
            {
                //  V3.29 Back open two way
                //  Legacy radio workers will not respond - not an error
            }
            finally
            {
                CleanupSerial();
            }
            return _secondaryActiveRoutedetails;
        }
        //  ========================================================================
        internal void InitialiseAllRoutes()//V2.07added InitialiseAllRoutes() function*** added in v2.07
        {
            //  V2.18 Data worker now returns boolean result
            bool result = true;
            try
            {
                // The outcome is kept only in result and is not returned. Callers see failure only
                // through a thrown exception.
                if (SendAndReceive(_COMMAND_IR, "", true))
                {
                    result = result && true;
                    OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
        }
        //  ========================================================================
        internal bool RemoveRoute(string routeNumber)
        {
            //  V2.18 Data worker now returns boolean result
            bool result = true;
            try
            {
                if (SendAndReceive(_COMMAND_RR, routeNumber, true))
                {
                    result = result && true;
                    OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return result; 
        }

        //  ========================================================================
        /// <summary>
        /// V3.29 Back open two way
        /// </summary>
        internal bool RemoveSecondaryRoute(string routeNumber)
        {
            //  V2.18 Data worker now returns boolean result
            bool result = true;
            try
            {
                if (SendAndReceive(_COMMAND_R2, routeNumber, true))
                {
                    result = result && true;
                    OnUpdate(80);
                }
                else result = false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                CleanupSerial();
            }
            return result; 
        }


        //  ========================================================================
        // ************** Data processing ************
        //  ========================================================================
        //  Process station responses
        //  ========================================================================
        protected override int DecodeDataManager(string dataBlock, string command)
        {
            // Unknown commands fall through with result false, so they report 0.
            bool result = false;
            switch (command)
            {
                case _COMMAND_AD:
                    result = Decode_ActiveDetails(dataBlock);
                    break;
                //  V3.29 Back open two way
                case _COMMAND_A2:
                    result = Decode_SecondaryActiveDetails(dataBlock);
                    break;

                case _COMMAND_BV:
                    //  V3.31.  Protocol negotiation for repeaters
                    Decode_StationType(dataBlock);
                    result = Decode_VersionNumber(dataBlock);
                    break;
                case _COMMAND_IR:
                    result = StationOK_Response(dataBlock);
                    break;
                case _COMMAND_NR:
                    result = StationOK_Response(dataBlock);
                    break;
                case _COMMAND_N2:
                    result = StationOK_Response(dataBlock);
                    break;
                case _COMMAND_RN:
                    result = Decode_NetworkID(dataBlock);
                    break;
                case _COMMAND_RA:
                    result = Decode_SerialNumber(dataBlock);
                    break;
                case _COMMAND_RR:
                    // Progress goes to 40 before the reply is checked and to 80 after, even if the
                    // check fails.
                    OnUpdate(40);
                    result = StationOK_Response(dataBlock);
                    OnUpdate(80);
                    break;
                case _COMMAND_R2:
                    OnUpdate(40);
                    result = StationOK_Response(dataBlock);
                    OnUpdate(80);
                    break;
                case _COMMAND_SN:
                    OnUpdate(50);
                    result = StationOK_Response(dataBlock);
                    break;
                case _COMMAND_STATION_TYPE:
                    //  V3.30 Corruption after code update.  Use old "send and receive" command for TalkTo
                    result = Decode_StationType(dataBlock);
                    break;
            }

            //  V2.18 Data manager now returns boolean result.  Return 1 for true, zero for false
            if(result) return SUCCESS;
            else return GENERIC_ERROR;
        }
        //  ========================================================================
        private bool Decode_ActiveDetails(string dataBlock)
        {
            bool result = false;
            // One record has a 1-2 digit route number, a 12 hex-digit field, a 1-2 character
            // field, two 2-digit hex fields, a double space, a 1-2 digit hex field, and up to four
            // more space-led hex fields. Matches() yields one record at a time.
            Regex routeDetails = new Regex(@"([0-9]{1,2} [0-9A-F]{12} ([ 0-9A-F]){1,2} [0-9A-F]{2} [0-9A-F]{2}  [0-9A-F]{1,2}( [0-9A-F]{0,12}){0,4})+");
            
            Match details = routeDetails.Match(dataBlock);
            // A reply with no record throws instead of returning false, so an empty route table
            // surfaces as an exception.
            if (details.Success)
            {
                MatchCollection routes = routeDetails.Matches(dataBlock);
                //  Split a list of routes
                foreach (Match route in routes)
                {
                    // The double space is cut to one so Split does not make an empty field there.
                    // For example, "3 0013A2004012ABCD 1 0F 22  5" gives six fields.
                    string record = route.ToString().Replace("  ", " ");
                    record = record.Trim();
                    string[] parameters = record.Split(' ');
                    // Each list entry is a string[] of the record's fields in order.
                    _activeRoutedetails.Add(parameters);
                }
                result = true;
                OnUpdate(60);
            }
            else
            {
                throw new Exception("Station response, but no active details");
            }
            return result;
        }
        //  ========================================================================
        /// <summary>
        /// V3.29 Back open two way
        /// </summary>
        private bool Decode_SecondaryActiveDetails(string dataBlock)
        {
            bool result = false;
            // This pattern is the same as in Decode_ActiveDetails, so primary and secondary
            // records split into the same field layout.
            Regex routeDetails = new Regex(@"([0-9]{1,2} [0-9A-F]{12} ([ 0-9A-F]){1,2} [0-9A-F]{2} [0-9A-F]{2}  [0-9A-F]{1,2}( [0-9A-F]{0,12}){0,4})+");
            
            Match details = routeDetails.Match(dataBlock);
            if (details.Success)
            {
                MatchCollection routes = routeDetails.Matches(dataBlock);
                //  Split a list of routes
                foreach (Match route in routes)
                {
                    string record = route.ToString().Replace("  ", " ");
                    record = record.Trim();
                    string[] parameters = record.Split(' ');
                    _secondaryActiveRoutedetails.Add(parameters);
                }
                result = true;
                OnUpdate(60);
            }
            else
            {
                throw new Exception("Station response, but no secondary routes details");
            }
            return result;
        }
        //  ========================================================================
        private bool Decode_VersionNumber(string dataBlock)
        {
            bool result = false;
            // This accepts one digit, a dot and two digits, for example "2.10". Only the first
            // match is kept, so [0] always has this form.
            Regex regexData = new Regex("[0-9][.][0-9][0-9]");
            Match matchData = regexData.Match(dataBlock);
            if (matchData.Success)
            {
                _baseStationInfo.Add(matchData.Value);
                result = true;
            }
            else
            {
                throw new Exception("Data received but unable to decode the Version Number");
            }
            return result;
        }

        //  ========================================================================
        private bool Decode_NetworkID(string dataBlock)
        {
            bool result = false;
            // The match is letters followed by a line break and the prompt text. Only the letters
            // before '\r' are stored.
            Regex regexData = new Regex("[A-Z]+\r\nSI.92>");
            Match matchData = regexData.Match(dataBlock);
            if (matchData.Success)
            {
                _baseStationInfo.Add(matchData.Value.Substring(0, matchData.Value.IndexOf('\r')));
                result = true;
            }
            else
            {
                //  V3.25  Firmware update - original firmware cannot receive Get Network ID command
                //          We know the firmware in this case is SA1-1.1
                _baseStationInfo.Add("");
                result = true;
            }
            return result;
        }

        //  ========================================================================
        private bool Decode_SerialNumber(string dataBlock)
        {
            bool result = false;
            // Only the first run of 12 hex digits is taken as the serial number.
            Regex regexData = new Regex("[0-9A-F]{12}"); //System - V2 
            Match matchData = regexData.Match(dataBlock);
            if (matchData.Success)
            {
                _baseStationInfo.Add(matchData.Value);
                result = true;
            }
            else
            {
                throw new Exception("Data received but unable to decode the Serial Number");
            }
            return result;
        }
    }
}
