/*
 * Downloads logged sensor records from field stations, over a radio base station, a direct COM
 * link or per-network TCP/IP, and writes them into the Aquaflex database. Process prepares one run
 * and calls BeginDownload. BeginDownload picks the due stations with GetFieldStation and runs
 * ProcessStations. It then gives stations whose logs hold retryable codes a second pass through
 * DownloadAgain, and finally moves radio IDs with repeated primary route failures onto their
 * secondary route. For each station, ProcessStations calls ProcessEachStation, which fetches
 * blocks and stores them with SensorData_ForAquaflex, then FieldStationStatusCheck and, if needed,
 * logging recovery. Station logs gather in _processLog, keyed by database ID, and Updated carries
 * progress text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CyveVo.BaseStation;
using CyveVo.FieldStation;
using CyveVo.Library;
using CyveVo.SensorData;
using RegistryManager = CyveVo.Library.SystemEnviromentManager.RegistryManager;

namespace CyveVo.SensorData
{
    /// <summary>
    /// Holds all per-run state in fields rather than parameters. _ns, _dataBase, _processLog,
    /// _individualLog and the mode flags are shared by the helper methods below. Process replaces
    /// the logs and the database handle at the start of each run, so results from one run are gone
    /// once the next begins.
    /// </summary>
    public class StationDataManager : IDisposable
    {
        /// <summary>
        /// Assigned from outside the class. It supplies lowBattThreshold, maxCyvevoPulseCount,
        /// emailSubjectName and SetMessage. The battery checks, the pulse limit checks and the
        /// out-of-range Aquaflex branches read it with no null test, so it needs a value before a
        /// download reaches them.
        /// </summary>
        public LogManager erManager;

        /// <summary>
        /// The trace listener chosen by the constructor. Every progress, warning and error line of
        /// a run is written through it, and Dispose disposes it.
        /// </summary>
        private TraceListener _debugListener;
        public event ProcessComplete Completed;

        /// <summary>
        /// Receives short progress strings from OnUpdate, such as resetting the base station,
        /// connecting to a station, the block number being processed and the up-to-date notice.
        /// </summary>
        public event ProcessUpdate Updated;
        /// <summary>
        /// In TCP/IP mode both workers are given the same NetworkSettings before each network is
        /// downloaded. This worker fetches record blocks, status, station time, active routes and
        /// queued error entries.
        /// </summary>
        private SensorDataWorker _sensorDataWorker;
        /// <summary>
        /// Reads and writes the station configuration block, which ResumeLogging uses to restart a
        /// stopped logger.
        /// </summary>
        private StationDataWorker _stationDataWorker;
        /// <summary>
        /// Keyed by network code number and filled only in TCP/IP mode. A value is either the
        /// NetworkSettings of a network that failed validation or an ArrayList of station logs left
        /// after the retry pass, so a reader has to check the type of each value.
        /// </summary>
        private Hashtable _networkProcessLog;
        /// <summary>
        /// Settings of the network currently being downloaded. GetFieldStation,
        /// GetActiveFieldStations, ResetUpToDate, GetSensorConfigLocation and Aquaflex_Sensor_ID
        /// read its NetworkCodeNumber, and only do so in TCP/IP mode.
        /// </summary>
        private NetworkSettings _ns;
        /// <summary>
        /// Keyed by the station database ID taken from entry 0 of each station log. Each value is
        /// that log: three header entries followed by LogEntry codes. A station only gets a value
        /// when at least one code follows the header.
        /// </summary>
        private Hashtable _processLog;
        /// <summary>
        /// Log of the station being processed. ProcessEachStation, FieldStationStatusCheck,
        /// StationClockCheck and SensorData_ForAquaflex append to it, so they rely on
        /// ProcessStations having created it, with its header, for the current station.
        /// </summary>
        private ArrayList _individualLog;
        private DatabaseControl _dataBase;
        private bool _isRadioMode;
        /// <summary>
        /// Set by Process when the registry's ComType is TCP/IP. It switches station queries and
        /// active-flag updates to the current network and adds the network code to sensor IDs.
        /// </summary>
        private bool _isTCP_IPMode;
        /// <summary>
        /// Number of header entries (database ID, station number, name) at the head of each station
        /// log. DownloadAgain starts scanning codes at this index, and ProcessStations keeps a log
        /// only when it is longer than this.
        /// </summary>
        private int _logHeaderStartPosition = 3;
        /// <summary>
        /// Set from the registry on the COM path. When on, Aquaflex_Sensor_ID and
        /// GetSensorConfigLocation add _COMNetworkCode times 100 to sensor IDs, so code 4 with
        /// station 7 gives 407.
        /// </summary>
        private bool _useCOMNetworkCode = false;
        private int _COMNetworkCode = 0;
        /// <summary>
        /// Passed, with each station's minor version, to frmMain.useCRCcomsMode, which picks the
        /// CRC mode for every request made to that station.
        /// </summary>
        private bool _useCRCmode = false;
        /// <summary>
        /// Cleared at the start of Process. Set by the frost check in SensorData_ForAquaflex when
        /// the last air temperature of a run is at or below the registry threshold.
        /// </summary>
        private bool _doFastDownload = false;
        /// <summary>
        /// Battery voltage from the latest FieldStationStatusCheck. InsertBatteryVoltage_Aquaflex
        /// copies it back onto the station object, so it belongs to whichever station was last
        /// status-checked.
        /// </summary>
        private string _statusBatteryVoltage;

        /// <summary>
        /// Builds both workers with the same radio flag and keeps the caller's list, so clock
        /// messages added by StationClockCheck are visible to the caller. The listener search
        /// compares type names only. If several listeners match, the last one in Trace.Listeners is
        /// kept. Later methods call the listener directly, so one matching listener must be
        /// registered before construction.
        /// </summary>
        public StationDataManager(bool radiomode, List<string> cyvevoClockOutError, string baudrate)
        {
            _sensorDataWorker = new SensorDataWorker(radiomode, baudrate);
            _stationDataWorker = new StationDataWorker(radiomode);
            _isRadioMode = radiomode;
            _stationClockOutError = cyvevoClockOutError;
            foreach (TraceListener tl in Trace.Listeners)
            {
                if (tl.GetType().Name == "DebugTraceListener")
                {
                    _debugListener = tl;
                }
            }
        }

        /// <summary>
        /// Reports whether the last run's frost check asked for fast download. Process clears it,
        /// so it reflects only the most recent run.
        /// </summary>
        public bool StartFastDownloadMode
        {
            get { return _doFastDownload; }
        }

        /// <summary>
        /// Replaced in the constructor by the caller's list, so this initial empty list is only
        /// seen if that argument is null. StationClockCheck adds to it under a lock on the list
        /// itself.
        /// </summary>
        public List<string> _stationClockOutError = new List<string>();

        /// <summary>
        /// Changing this after construction affects only this class's branches. The two workers
        /// keep the radio flag they were built with.
        /// </summary>
        public bool RadioMode
        {
            get => _isRadioMode;
            set => _isRadioMode = value;
        }

        /// <summary>
        /// Set to "name, code" just before each network's download starts. After a failure it
        /// therefore names the network that was in progress.
        /// </summary>
        public string LastNetworkReadName;

        /// <summary>
        /// Returns a new list of the station logs, each an ArrayList, in the table's own order
        /// rather than station order. _processLog is null until the first Process call, so reading
        /// this property before then throws.
        /// </summary>
        public ArrayList ProcessLog
        {
            get
            {
                return new ArrayList(_processLog.Values);
            }
        }

        /// <summary>
        /// Returns the live table, not a copy. Process replaces it with a new table at the start of
        /// each run.
        /// </summary>
        public Hashtable NetworkProcessLog
        {
            get { return _networkProcessLog; }
        }

        // Invoke the Completed event
        protected virtual void OnFinish()
        {
            Completed?.Invoke();
        }

        // Invoke the Update event
        protected virtual void OnUpdate(string message)
        {
            Updated?.Invoke(message);
        }

        /// <summary>
        /// Starts one download run and resets the logs, the database handle, the CRC choice and the
        /// fast-download flag. In radio mode, stationNumber -1 selects every station that is due,
        /// and any other value selects that station only, without the interval filter. On the
        /// direct link the station is identified over the link. Exceptions leave as a new Exception
        /// carrying the message.
        /// </summary>
        public void Process(bool manualDownload, int stationNumber = -1, bool useCRC = false)
        {
            _doFastDownload = false;
            _networkProcessLog = new Hashtable();
            _processLog = new Hashtable();
            _individualLog = new ArrayList();
            _dataBase = new DatabaseControl();
            _useCRCmode = useCRC;
            RegistryManager r = new RegistryManager();
            try
            {
                // TCP/IP runs once per network code in the database. Each network's settings go
                // into _ns, which the helper methods read during that network's download. The
                // method then returns without taking the COM steps below.
                if (r.ComType == "TCP/IP")
                {
                    _isTCP_IPMode = true;
                    ArrayList networkCodeList = _dataBase.Read_AllNetworkCodes();
                    foreach (int code in networkCodeList)
                    {
                        _ns = _dataBase.Read_NetworkSettings(code);
                        QuickUtilities qu = new QuickUtilities();
                        // A network that fails validation is not downloaded. Its settings are
                        // marked and stored in the network log, and the loop moves on.
                        if (qu.ValidateNetworkSettings(_ns))
                        {
                            // An exception from one network is only traced here, so the loop still
                            // goes on to the next network code.
                            try
                            {
                                _sensorDataWorker.NetworkSetting = _ns;
                                _stationDataWorker.NetworkSetting = _ns;
                                _debugListener.WriteLine("$#Processing Network - " + _ns.NetworkName + ", " + _ns.NetworkCodeNumber);
                                LastNetworkReadName = _ns.NetworkName + ", " + _ns.NetworkCodeNumber;
                                BeginDownload(manualDownload, stationNumber);
                            }
                            catch (Exception e)
                            {
                                _debugListener.WriteLine(e.Message);
                            }
                        }
                        else
                        {
                            _debugListener.WriteLine("Invalid network settings for " + _ns.NetworkName + " please check and correct");
                            _ns.Set = false;
                            // Set is cleared on the settings object, and the object itself becomes
                            // the log value for this code, so NetworkProcessLog holds a
                            // NetworkSettings here instead of a list of station logs.
                            // Hashtable.Add throws on a repeated key, and that exception would
                            // leave the loop through the outer catch.
                            _networkProcessLog.Add(_ns.NetworkCodeNumber, _ns);
                        }
                        // Written after every network, whether it was valid or not, and whether or
                        // not its download threw.
                        _debugListener.WriteLine("$#Processing finished - " + _ns.NetworkName + ", " + _ns.NetworkCodeNumber);
                    }
                    return;
                }
                // On the COM path the network code comes from the registry. TryParse leaves
                // _COMNetworkCode at 0 when the text is not a number, and 0 times 100 plus n is n,
                // so IDs then stay unchanged.
                if (r.UseCOMNetworkCode)
                {
                    _useCOMNetworkCode = true;
                    Int32.TryParse(r.COMNetworkCode, out _COMNetworkCode);
                }
                // The COM port is reset before BeginDownload sends anything to the base station or
                // the station.
                _sensorDataWorker.ResetComPort();
                BeginDownload(manualDownload, stationNumber);
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception. The original exception type
                // and stack trace are not kept.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs one full pass for the current mode or network: a base station reset in radio mode,
        /// station selection, a first pass on the primary route count, one retry pass, and then
        /// route switching. Any exception is traced and rethrown with its message only, which ends
        /// the work for this network.
        /// </summary>
        private void BeginDownload(bool manualDownload, int stationNumber)
        {
            try
            {
                // ManualResetProcedure is tried twice. IsStationOK is consulted only if both
                // attempts fail, and the exception is thrown only when all three calls return
                // false.
                if (_isRadioMode)
                {
                    OnUpdate("Resetting base station");
                    if (!_sensorDataWorker.ManualResetProcedure())
                    {
                        if (!_sensorDataWorker.ManualResetProcedure())
                        {
                            if (!_sensorDataWorker.IsStationOK())
                            {
                                throw new Exception("Failed to reset the base station\r\nBase station failed to respond");
                            }
                        }
                    }
                }
                string version = _dataBase.Read_AquaflexDatabaseVersion();
                _debugListener.WriteLine("Aquaflex database version " + version + " available");
                // A null list means station selection failed. This is treated as fatal for the
                // pass, so no station is contacted.
                ArrayList _fieldStationDetails = GetFieldStation(manualDownload, stationNumber);
                if (_fieldStationDetails == null)
                {
                    throw new Exception("Cyvevo encountered a problem in getting active stations");
                }
                _debugListener.WriteLine(_fieldStationDetails.Count + " stations to download data from");
                // First pass with secondTry false, so successes reset and failures increase the
                // primary route fail count.
                ProcessStations(_fieldStationDetails);
                // A non-empty log means at least one station recorded a code. DownloadAgain takes
                // out the stations with retryable codes and returns their details for a second
                // pass with secondTry true.
                if (_processLog.Count > 0)
                {
                    _fieldStationDetails.Clear();
                    _fieldStationDetails = DownloadAgain();
                    if (_fieldStationDetails != null)
                    {
                        if (_fieldStationDetails.Count > 0)
                        {
                            ProcessStations(_fieldStationDetails, true);
                        }
                        // In TCP/IP mode the logs still present after the retry are copied into
                        // _networkProcessLog under this network's code, and _processLog is emptied
                        // so the next network starts clean. On the COM path they stay in
                        // _processLog for the ProcessLog property.
                        if (_processLog.Count > 0)
                        {
                            if (_isTCP_IPMode)
                            {
                                var tempArray = new ArrayList(_processLog.Values);
                                _networkProcessLog.Add(_ns.NetworkCodeNumber, tempArray);
                                _processLog = new Hashtable();
                            }
                        }
                    }
                }
                //Check if any radio Id's have too many route problems
                List<string> radioIdsWithRouteProblems = new List<string>();
                // Iterates the list as it stands after the passes above. That is the retry list
                // when DownloadAgain ran, which may be empty, and the first-pass list otherwise.
                foreach (
                    DataBlock_FieldStation fs in
                        _fieldStationDetails)
                {
                    int primaryErrorCount, secondaryErrorCount;
                    // These counts are kept by ProcessStations. A successful download sets the
                    // route's count to 0, and each failure adds one to the count of the route that
                    // pass used.
                    _dataBase.Read_RouteFailCounts(fs.StationNumber, out primaryErrorCount, out secondaryErrorCount);
                    // This selects stations with 5 or more primary route errors and 3 or fewer
                    // secondary route errors.
                    if (primaryErrorCount >= 5 && secondaryErrorCount <= 3)
                    {
                        // For example, counts of 6 primary and 2 secondary add this radio ID.
                        // Counts of 6 and 4, or 4 and 0, do not.
                        radioIdsWithRouteProblems.Add(fs.RadioID);
                    }
                }
                if (radioIdsWithRouteProblems.Count > 0)
                {
                    //we have stations with route probelems so check for secondary routes
                    BaseStationWorker bsw = new BaseStationWorker();
                    // The worker is disposed in the finally block even when reading or setting a
                    // route throws. The exception then still reaches the outer catch.
                    try
                    {
                        ArrayList secondaryRouteDetails = bsw.GetSecondaryActiveDetails();
                        // Each entry is a string array. Element 1 is compared with the collected
                        // radio IDs, and elements 5, 1 and 6 onward form the new route text.
                        foreach (string[] details in secondaryRouteDetails)
                        {
                            if (radioIdsWithRouteProblems.Contains(details.ElementAt(1)))
                            {
                                // Element 5, then element 1, then every element from index 6 on,
                                // each separated by a space. The index test is made before the
                                // increment, so index 6 is the first appended. For example,
                                // [a,b,c,d,e,f,g,h] gives "f b g h".
                                string secondaryString = details.ElementAt(5) + ' ' + details.ElementAt(1);
                                int index = 0;
                                foreach (string element in details)
                                {
                                    if (index++ > 5)
                                    {
                                        secondaryString += ' ' + element;
                                    }
                                }
                                // Only a successful NewRoute call is traced. A false result passes
                                // silently and the loop goes on to the next entry.
                                if (bsw.NewRoute(secondaryString, true))
                                {
                                    _debugListener.WriteLine("$Automatic secondary to primary route transfer for Station Radio ID " + details.ElementAt(1));
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (bsw != null)
                            bsw.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                // Traced here and rethrown with the message only. Process then rethrows it again
                // or, in TCP/IP mode, traces it and moves to the next network.
                _debugListener.WriteLine(exception.Message);
                throw (new Exception(exception.Message));
            }
        }

        /// <summary>
        /// Picks the stations whose logs hold a retryable code. It removes their logs from
        /// _processLog and returns their station details for the retry pass. Logs with only
        /// non-retryable codes stay in _processLog.
        /// </summary>
        private ArrayList DownloadAgain()
        {
            var stationNumbersToDownloadAgain = new List<int>();
            var stationDetails = new ArrayList();
            //Create array of station numbers for download again that are stored in the processLog hash table
            foreach (ArrayList stationLog in _processLog.Values)
            {
                // Codes start after the three header entries. Each code is tested on its own, so a
                // log with two retryable codes adds its station twice.
                for (int i = _logHeaderStartPosition; i < stationLog.Count; i++)
                {
                    int code = Convert.ToInt32(((LogEntry)stationLog[i]).entryCode);
                    switch (code)
                    {
                        case DownloadExceptions.UNKNOWN_ERROR:
                        case DownloadExceptions.CLOCK_RESET_FAIL:
                        case DownloadExceptions.DB_ERR_LAST_RECORD_TIME:
                        case DownloadExceptions.NO_STATION_RESPONSE:
                        case DownloadExceptions.INTERNET_CONNECTION_DOWN:
                            // Entry 0 of the log is the station database ID, so this list holds
                            // database IDs. These match the Id column used in the query built
                            // below.
                            stationNumbersToDownloadAgain.Add(Convert.ToInt32(((LogEntry)stationLog[0]).entryCode));
                            break;
                    }
                }
            }
            if (stationNumbersToDownloadAgain.Count > 0)
            {
                //Remove that station key that was put in the processLog hash table from the processLog
                string values = "Id In (";
                // The Contains test drops repeated IDs. The first occurrence removes the key and
                // is appended; later ones find it gone and are skipped. Removing the key also lets
                // ProcessStations Add the same key again on the retry pass.
                foreach (int value in stationNumbersToDownloadAgain)
                {
                    if (_processLog.Contains(value))
                    {
                        _processLog.Remove(value);
                        values += value + ",";
                    }
                }
                // TrimEnd removes the trailing comma. IDs 12 and 15 give "Id In (12,15)".
                values = values.TrimEnd(',') + ")";
                //return the fieldindividualLog for only the station that are stored in the processLog hash table
                stationDetails = _dataBase.Read_StationDetails(values);
            }
            // Holds the initial empty list when no log had a retryable code. BeginDownload then
            // skips the second pass but still checks for remaining logs.
            return stationDetails;
        }

        /// <summary>
        /// Clears the UpToDate flag for the current network in TCP/IP mode, or for every station
        /// otherwise. It returns true or throws. A -1 from the update is thrown inside the try and
        /// wrapped again by the catch, so that message carries the prefix twice.
        /// </summary>
        private bool ResetUpToDate()
        {
            bool rv = false;
            try
            {
                var db = new DatabaseControl();
                int r = -1;
                if (_isTCP_IPMode)
                {
                    r = db.Update_FieldStation_UpToDate_Network(_ns.NetworkCodeNumber, false);
                }
                else
                {
                    r = db.Update_FieldStation_AllUpToDate(false);
                }
                if (r == -1)
                {
                    throw (new Exception("Unable to set the UpToDate Flag in the Station Database\r\n"));
                }
                rv = true;
            }
            catch (Exception exception)
            {
                throw (new Exception("Unable to set the UpToDate Flag in the Station Database\r\n" + exception.Message));
            }
            return rv;
        }

        /// <summary>
        /// Returns the stations to download as DataBlock_FieldStation items. Radio mode queries the
        /// database, and full runs are narrowed by each station's download interval. The direct
        /// link reads the connected station and looks up its row. Any exception is rethrown with
        /// the message only.
        /// </summary>
        private ArrayList GetFieldStation(bool manualDownload, int stationNumber)
        {
            RegistryManager reg = new RegistryManager();
            try
            {
                if (_isRadioMode)
                {
                    OnUpdate("Checking Active stations");
                    // Only a full run refreshes the Active flags from the base station's route
                    // list. A single-station request leaves the flags as they are.
                    if (stationNumber == -1)
                    {
                        GetActiveFieldStations();
                    }
                    var results = new ArrayList();
                    if (_isTCP_IPMode)
                    {
                        if (stationNumber == -1)
                        {
                            // A full TCP/IP run also requires Active to be true, so only stations
                            // on an active route of this network are chosen. A single-station
                            // request checks the network, the download flag and the number only.
                            results = _dataBase.Read_StationDetails("(NetworkCode = " + _ns.NetworkCodeNumber + " AND Active = True AND StationNumber > 0 AND Download = True)");
                        }
                        else
                        {
                            results = _dataBase.Read_StationDetails("(NetworkCode = " + _ns.NetworkCodeNumber + " AND Download = True AND StationNumber = " + stationNumber + ")");
                        }
                    }
                    else
                    {
                        //database structure different for TCP/IP 
                        //select records with station number above zero and the download flag set to true
                        if (stationNumber == -1)
                        {
                            // This query has no Active condition, so on the COM radio path every
                            // numbered station with the download flag set is a candidate.
                            results = _dataBase.Read_StationDetails("(StationNumber > 0 AND Download = True)");
                        }
                        else
                        {
                            results = _dataBase.Read_StationDetails("(Download = True AND StationNumber = " + stationNumber + ")");
                        }
                    }

                    if (stationNumber == -1)
                    {
                        //Listed downloads limited by interval
                        DateTime rightNow = DateTime.Now;
                        var backLog = new ArrayList();
                        // Now is cut back to the start of its hour, and the last record time is
                        // cut the same way below. The difference is therefore a whole number of
                        // hours: 14:47:30.250 becomes 14:00:00.000.
                        rightNow = rightNow.AddMinutes(-rightNow.Minute);
                        rightNow = rightNow.AddSeconds(-rightNow.Second);
                        rightNow = rightNow.AddMilliseconds(-rightNow.Millisecond);
                        foreach (DataBlock_FieldStation item in results)
                        {
                            // A per-station interval of 0 falls back to the registry default.
                            // int.Parse throws on a non-numeric registry value, and that exception
                            // is rethrown by the catch below.
                            int downloadIntervalHours = (item.DownloadInterval == 0) ? int.Parse(reg.DownloadInterval) : item.DownloadInterval;
                            DateTime lastDownload;
                            if (DateTime.TryParse(item.LastRecordTime, out lastDownload))
                            {
                                lastDownload = lastDownload.AddMinutes(-lastDownload.Minute);
                                lastDownload = lastDownload.AddSeconds(-lastDownload.Second);
                                lastDownload = lastDownload.AddMilliseconds(-lastDownload.Millisecond);
                                var tSpan = rightNow.Subtract(lastDownload);
                                // For example, now 14:47 and last record 09:59 become 14:00 and
                                // 09:00, a difference of 5. The station is due with an interval of
                                // 5 or less and skipped with an interval of 6.
                                var difference = (int)tSpan.TotalHours;
                                if (difference >= downloadIntervalHours)
                                {
                                    backLog.Add(item);
                                }
                            }
                            else
                            {
                                //If no good last download time found download it anyway
                                backLog.Add(item);
                            }
                        }
                        results.Clear();
                        // The list is replaced by the due stations only, so the caller never sees
                        // stations whose interval has not passed.
                        results = backLog;
                    }
                    return results;
                }
                else
                {
                    //select records with station number above zero and the download flag set to true
                    DataBlock_FieldStation _newItem = _sensorDataWorker.Read_FieldStationDetails(false);
                    // The details block comes from the connected station and then takes the number
                    // from GetStationNumber. The database row must match both radio ID and number,
                    // so a station unknown to the database gives an empty list and nothing is
                    // downloaded.
                    _newItem.StationNumber = _sensorDataWorker.GetStationNumber();
                    // A single quote in the radio ID is doubled for the SQL literal, and a null ID
                    // becomes an empty string. For example, ab'c is written as 'ab''c'.
                    string WhereClause = "RadioID = '" + (_newItem.RadioID ?? "").Replace("'", "''") + "' And StationNumber = " + _newItem.StationNumber;
                    var results = _dataBase.Read_StationDetails(WhereClause);
                    return results;
                }
            }
            catch (Exception exception)
            {
                throw (new Exception(exception.Message));
            }
        }

        /// <summary>
        /// Restarts a stopped logger by reading the configuration block and writing the same block
        /// back, then reading it again to refresh LoggingStarted on the caller's object. It returns
        /// true once the write succeeds, even if the final read fails, and false if the first read
        /// or the write fails.
        /// </summary>
        private bool ResumeLogging(DataBlock_FieldStation fieldStation, bool secondTry = false)
        {
            string RadioId = "";
            // Outside radio mode the radio ID stays empty. The same rule is used by every method
            // here that addresses a station.
            if (_isRadioMode)
            {
                RadioId = fieldStation.RadioID;
            }
            _stationDataWorker.ReadAllFieldStationDetails(RadioId, frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRCmode), secondTry);
            if (_stationDataWorker.ReadSuccessful)
            {
                _stationDataWorker.WriteToCyveVo(_stationDataWorker.FieldStation, frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRCmode), secondTry);
                if (_stationDataWorker.WriteSuccessful)
                {
                    //re-read the config block
                    _stationDataWorker.ReadAllFieldStationDetails(RadioId, frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRCmode), secondTry);
                    if (_stationDataWorker.ReadSuccessful)
                    {
                        //update the fieldStation variable used in the calling procedure
                        fieldStation.LoggingStarted = _stationDataWorker.FieldStation.LoggingStarted;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Downloads each listed station and builds its log. secondTry marks the retry pass. It is
        /// passed to every worker call and decides which route's fail count is reset or increased.
        /// Exceptions are classified into log codes and never leave this method, so one failing
        /// station does not stop the rest.
        /// </summary>
        private void ProcessStations(ArrayList fieldStations, bool secondTry = false)
        {
            bool dataOK = false;
            bool clockOutOfSync = false;
            bool loggingStopped = false;
            foreach (DataBlock_FieldStation fieldStation in fieldStations)
            {
                OnUpdate("Connecting to Station " + fieldStation.StationNumber);
                _debugListener.WriteLine("$Processing Station - " + fieldStation.StationNumber);
                // The three header entries match _logHeaderStartPosition. Entry 0, the database
                // ID, later becomes the station's _processLog key.
                _individualLog = new ArrayList();
                _individualLog.Add(new LogEntry(fieldStation.StationDatabaseID));
                _individualLog.Add(new LogEntry(fieldStation.StationNumber));
                _individualLog.Add(new LogEntry(fieldStation.StationName));
                // The UpToDate flag is cleared before any download and set again only after the
                // status check succeeds, so a station that fails anywhere in between stays marked
                // as not up to date.
                try
                {
                    //Clears UpToDate flag
                    if (_dataBase.Update_FieldStation_UpToDate(fieldStation.StationDatabaseID, false) == -1)
                    {
                        _debugListener.WriteLine("Unable to clear the UpToDate flag in the Station Database");
                    }
                    // After a successful download, the route error count is reset: the secondary
                    // route's on the retry pass and the primary route's on the first pass.
                    dataOK = ProcessEachStation(fieldStation.LastRecordTime_RawFormat, fieldStation, secondTry);
                    // False means a problem has already been logged: a CRC mismatch, a block
                    // earlier than the last record, a failed Aquaflex write or a failed last-time
                    // update. It skips the route reset, the status check, the UpToDate flag and
                    // the battery write. Exceptions go to the catch instead.
                    if (dataOK)
                    {
                        if (!secondTry)
                        {
                            _dataBase.Set_RouteErrorCount(fieldStation.StationNumber, DatabaseControl.PRIMARY_ROUTE, 0);
                        }
                        else
                        {
                            _dataBase.Set_RouteErrorCount(fieldStation.StationNumber, DatabaseControl.SECONDARY_ROUTE, 0);
                        }
                        OnUpdate("Updating Station " + fieldStation.StationNumber);
                        // First status check with log false. A stopped logger is not logged yet,
                        // and the clock is logged only while logging is running.
                        dataOK = FieldStationStatusCheck(fieldStation, secondTry, out loggingStopped, out clockOutOfSync, false);

                        if (dataOK)
                        {
                            //Sets UpToDate flag
                            OnUpdate("Station - " + fieldStation.StationNumber.ToString() + " up to date");
                            if (_dataBase.Update_FieldStation_UpToDate(fieldStation.StationDatabaseID, true) == -1)
                            {
                                _debugListener.WriteLine("Unable to set the UpToDate flag in the Station Database to true");
                            }
                            // Only a stopped logger triggers recovery here. An out-of-sync clock
                            // by itself is logged by StationClockCheck and left as it is.
                            if (loggingStopped)
                            {
                                string reason = "";
                                if (loggingStopped)
                                {
                                    reason = " logging stopped ";
                                }
                                OnUpdate("Station - " + fieldStation.StationNumber.ToString() + reason + ": Auto-recovering");
                                _debugListener.WriteLine("$Attempt to restart logging/re-sync in progress for Station " + fieldStation.StationNumber + ", " + fieldStation.StationName + " following " + reason);
                                // The result of ResumeLogging is not used. Success is judged by
                                // the second status check, which runs with log true and records
                                // LOGGING_STOPPED or a clock error in the log if either is still
                                // present.
                                ResumeLogging(fieldStation, secondTry);
                                FieldStationStatusCheck(fieldStation, secondTry, out loggingStopped, out clockOutOfSync, true);
                                if (loggingStopped || clockOutOfSync)
                                {
                                    _debugListener.WriteLine("$Failed Automatic Logging Restart/Clock Re-sync for Station " + fieldStation.StationNumber + ", " + fieldStation.StationName);
                                }
                                else
                                {
                                    _debugListener.WriteLine("$Successuful Automatic Logging Restart/Clock Re-sync for Station " + fieldStation.StationNumber + ", " + fieldStation.StationName);
                                }
                            }
                            // This runs after FieldStationStatusCheck, which supplies the voltage
                            // through _statusBatteryVoltage.
                            if (!InsertBatteryVoltage_Aquaflex(fieldStation))
                            {
                                _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_BATTERY_VALUE_FAIL));
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    //Update fail/success counters
                    int primaryErrorCount, secondaryErrorCount;
                    // The fail count of the route used by this pass goes up by one. For example, a
                    // primary count going from 4 to 5 makes BeginDownload's route check select
                    // this station if its secondary count is 3 or less.
                    _dataBase.Read_RouteFailCounts(fieldStation.StationNumber, out primaryErrorCount, out secondaryErrorCount);
                    if (!secondTry)
                    {
                        _dataBase.Set_RouteErrorCount(fieldStation.StationNumber, DatabaseControl.PRIMARY_ROUTE, (primaryErrorCount + 1));
                    }
                    else
                    {
                        _dataBase.Set_RouteErrorCount(fieldStation.StationNumber, DatabaseControl.SECONDARY_ROUTE, (secondaryErrorCount + 1)); // +1 in case CRC anomaly
                    }
                    string error = "Unable to process the download for station no: " + fieldStation.StationNumber + " ";
                    // The message text is tested in this order and the first match wins. A message
                    // containing both "1100" and "Bad user CRC" gets CORRUPTED_LOGGING_MEMORY. Of
                    // these codes, NO_STATION_RESPONSE, INTERNET_CONNECTION_DOWN and UNKNOWN_ERROR
                    // are retried by DownloadAgain.
                    if (exception.Message.Contains("Unable to add sensor data to Aquaflex database"))
                    {
                        error = error + exception.Message;
                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_DATA_WRITE));
                    }
                    else
                    {
                        if (exception.Message.Contains("No data received from the Station after "))
                        {
                            error = error + exception.Message;
                            //check for low battery
                            _individualLog.Add(new LogEntry(DownloadExceptions.NO_STATION_RESPONSE));
                            // The station did not answer, so the voltage already held on the
                            // station object is compared with the threshold instead of a new
                            // reading. A value that does not parse adds no entry.
                            double d = 0;
                            if (double.TryParse(fieldStation.BatteryVoltage, out d))
                            {
                                if (d < erManager.lowBattThreshold)
                                {
                                    _individualLog.Add(new LogEntry(DownloadExceptions.LOW_BATTERY_FROM_DB, d));
                                }
                            }
                        }
                        else
                        {
                            if (exception.Message.Contains("Unable to connect to station via TCP/IP"))
                            {
                                error = error + exception.Message;
                                _individualLog.Add(new LogEntry(DownloadExceptions.INTERNET_CONNECTION_DOWN));
                            }
                            else
                            {
                                if (exception.Message.Contains("No field station IP or Port number"))
                                {
                                    error = error + exception.Message;
                                    _individualLog.Add(new LogEntry(DownloadExceptions.FIELD_STATION_NO_IP));
                                }
                                else
                                {
                                    if (exception.Message.Contains("1100"))
                                    {
                                        error = error + "an 'x' was found in the record block";
                                        _individualLog.Add(new LogEntry(DownloadExceptions.CORRUPTED_LOGGING_MEMORY));
                                    }
                                    else
                                    {
                                        if (exception.Message.Contains("Bad user CRC"))
                                        {
                                            error = error + exception.Message;
                                            _individualLog.Add(new LogEntry(DownloadExceptions.BAD_USER_CRC));
                                        }
                                        else
                                        {
                                            error = error + exception.Message;
                                            _individualLog.Add(new LogEntry(DownloadExceptions.UNKNOWN_ERROR));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    _debugListener.WriteLine(error);
                }
                finally
                {
                    // Runs for success and failure alike. Entries queued by the sensor worker are
                    // drained into this station's log until it returns null.
                    LogEntry errorSingle;
                    _debugListener.WriteLine("$Finished processing Station " + fieldStation.StationNumber + ", " + fieldStation.StationName);
                    while ((errorSingle = _sensorDataWorker.GetErrorMessageSingle()) != null)
                    {
                        _individualLog.Add(errorSingle);
                    }
                    // Only a log with codes beyond the header is stored. Hashtable.Add needs a key
                    // not already present; on the retry pass DownloadAgain has removed this
                    // station's key beforehand.
                    if (_individualLog.Count > _logHeaderStartPosition)
                    {
                        _processLog.Add(((LogEntry)_individualLog[0]).entryCode, _individualLog);
                    }
                    else
                    {
                        _individualLog.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Fetches record blocks starting after lastTime and stores each one, looping while the
        /// worker reports MoreToCome. It returns true when there is nothing to fetch or every block
        /// is stored. It returns false after logging a problem. It throws only for fetch errors and
        /// for the Aquaflex write message, whose text ProcessStations classifies.
        /// </summary>
        private bool ProcessEachStation(string lastTime, DataBlock_FieldStation fieldStation, bool secondTry)
        {
            // Used only in the progress text, starting at 1 and counting blocks within this
            // station.
            int blockNumber = 1;
            string RadioId = "";
            if (_isRadioMode)
            {
                RadioId = fieldStation.RadioID;
            }
            DataBlock_FieldStationRecord record;
            do
            {
                try
                {
                    // On the direct link one request is made. Radio mode uses the worker's Twice
                    // variant. Both pass the current lastTime, the pass flag and the station's CRC
                    // mode.
                    if (!_isRadioMode)
                    {
                        record = _sensorDataWorker.RetrieveFieldStationSensorData(RadioId, lastTime, secondTry, frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRCmode));
                    }
                    else
                    {
                        record = _sensorDataWorker.RetrieveFieldStationSensorDataTwice(RadioId, lastTime, secondTry, frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRCmode));
                    }
                }
                catch (Exception exception)
                {
                    // Only the message travels on. ProcessStations picks the log code from that
                    // text, such as a missing response or a TCP/IP connection failure.
                    throw (new Exception(exception.Message));
                }
                // Null records mean no new data. Returning true still lets the caller run the
                // status check, even when this happens on a later block.
                if (record.Records == null)
                {
                    _debugListener.WriteLine("No sensor data found to download for Station " + fieldStation.StationNumber + ", " + fieldStation.StationName);
                    return true;
                }
                OnUpdate("Processing Station " + fieldStation.StationNumber + ", block " + blockNumber);
                //Check configration block CRC
                _debugListener.WriteLine("Checking record block CRC: " + record.ConfigBlockCRC + ", station CRC: " + fieldStation.ConfigCRC);
                // The CRC carried in the block must equal the one stored for the station. On a
                // mismatch nothing from this block is written and the station stops here.
                if (record.ConfigBlockCRC != fieldStation.ConfigCRC)
                {
                    //Change to CRC does not match the one in the database
					_debugListener.WriteLine("CRC does not the one in the database");
                    _individualLog.Add(new LogEntry(DownloadExceptions.CRC_MISMATCH));
                    return false;
                }
                //Error if download date earlier than the previous download
                DateTime ldt;
                // An empty or unparseable stored time skips this check. For example, a stored time
                // of 10:00 with a block ending at 09:00 is rejected with
                // DOWNLOAD_TIME_EARLIER_LAST_RECORD_TIME.
                if ((fieldStation.LastRecordTime != "") && DateTime.TryParse(fieldStation.LastRecordTime, out ldt))
                {
                    if (DateTime.Compare(record.FormattedLastTime, ldt) < 0)
                    {
                        _debugListener.WriteLine("Download date earlier than the current date");
                        _individualLog.Add(new LogEntry(DownloadExceptions.DOWNLOAD_TIME_EARLIER_LAST_RECORD_TIME));
                        return false;
                    }
                }
                try
                {
                    var result = SensorData_ForAquaflex(fieldStation, record);
                    if (result)
                    {
                        // The last record time is saved after each block, before the next block is
                        // requested. Blocks already stored keep their saved time even if a later
                        // block fails.
                        int _returnValue = _dataBase.UpdateFieldStation_LastRecordTime(fieldStation.RadioID, fieldStation.StationNumber.ToString(), record.FormattedLastTime);
                        if (_returnValue == -1)
                        {
                            _debugListener.WriteLine("Unable to update the Station Database with the last record time");
                            _individualLog.Add(new LogEntry(DownloadExceptions.DB_ERR_LAST_RECORD_TIME));
                            return false;
                        }
                        // The next request starts from this block's last time, so blocks are
                        // requested in sequence without overlap.
                        lastTime = record.LastTime.ToString();
                        record.Records.Clear();
                        result = true;
                    }
                    else
                    {
                        _debugListener.WriteLine(fieldStation.StationName + " failed to send data to Aquaflex, record time " + record.FormattedLastTime);
                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_DATA_WRITE));
                        return false;
                    }
                }
                catch (Exception exception)
                {
                    _debugListener.WriteLine(exception.Message + "\r\nAborting the download process for Field Station\r\n" + fieldStation.StationName + " - Station No. " + fieldStation.StationNumber);
                    // Only the Aquaflex write message is escalated as an exception. Any other
                    // failure here is traced and ends the station with false.
                    if (exception.Message.Contains("Unable to add sensor data to Aquaflex database"))
                    {
                        throw (new Exception(exception.Message));
                    }
                    return false;
                }
                blockNumber++;
            } while (record.MoreToCome);
            return true;
        }

        /// <summary>
        /// Stores the battery voltage FieldStationStatusCheck last read as sensor type 16. It always
        /// returns true, so the code-19 entry in the caller is never added. Failures are only written
        /// to the trace log.
        /// </summary>
        private bool InsertBatteryVoltage_Aquaflex(DataBlock_FieldStation fieldStation)
        {
            // Reads the voltage left by the latest FieldStationStatusCheck, so it must follow that
            // check for the same station. Otherwise another station's value would be stored. A
            // voltage that does not parse is only traced.
            fieldStation.BatteryVoltage = _statusBatteryVoltage;
            string t = string.Empty;
            double d = 0.0;
            bool status = Double.TryParse(fieldStation.BatteryVoltage, out d);
            int soilTypes = 0;
            if (status == true)
            {
                try
                {
                    // Type 16 takes the meter-ID lookup in GetSensorConfigLocation. If no location
                    // exists, one is created with types 14, 16 and 16.
                    int id_per_sensor = GetSensorConfigLocation(fieldStation.StationNumber, fieldStation.StationName, 16, ref soilTypes);
                    // The timestamp is the PC's current time at the write, not a station record
                    // time.
                    _dataBase.Create_OtherSensorData(Aquaflex_Sensor_ID(fieldStation.StationNumber), id_per_sensor, 14, DateTime.Now.ToString(), d);
                    t = "Station " + fieldStation.StationNumber + " battery voltage written to the Aquaflex database - " + fieldStation.BatteryVoltage + "v";
                }
                catch (Exception exception)
                {
                    t = "Station " + fieldStation.StationNumber + ", failed to send battery voltage value to Aquaflex";
                    t = t + Environment.NewLine + exception.Message;
                    if (exception.InnerException != null)
                    {
                        t = t + Environment.NewLine + exception.InnerException.Message;
                    }
                }
            }
            else
            {
                t = "Station " + fieldStation.StationNumber + ", failed to send battery voltage value to Aquaflex" + Environment.NewLine + "Error converting " + fieldStation.BatteryVoltage + " to a number";
            }
            _debugListener.WriteLine(t);
            return true;
        }

        /// <summary>
        /// Returns true when the station clock differs from the PC's daylight-saving-adjusted time
        /// by more than 10 minutes either way. The log entry, trace line and caller message are
        /// added only when log is true. The station's StationTime is set on the object passed in.
        /// </summary>
        private bool StationClockCheck(ref DataBlock_FieldStation fieldStation, bool secondTry, bool log)
        {
            string radioID = string.Empty;
            if (_isRadioMode)
            {
                radioID = fieldStation.RadioID;
            }
            bool rValue = false;
            try
            {
                fieldStation.StationTime = _sensorDataWorker.GetStationTime(radioID, secondTry, frmMain.useCRCcomsMode(fieldStation.StationMinorVersion, _useCRCmode));
                DayLightSaving dls = new DayLightSaving();
                
                // For example, with the PC at 10:00, a station at 10:12 gives -12 minutes and is
                // out of sync. A station at 10:05 gives -5 and is within range. A station time
                // that cannot be converted throws, and the catch rethrows it.
                var timeDif = dls.LocalAdjustedTime.Subtract(Convert.ToDateTime(fieldStation.StationTime_Formatted));
                if (timeDif.TotalMinutes < -10.0 || timeDif.TotalMinutes > 10.0)
                {
                    // The cast truncates toward zero, so -12.7 minutes is reported as -12.
                    int integerVal = (int) timeDif.TotalMinutes;
                    if (log)
                    {
                        _individualLog.Add(new LogEntry(DownloadExceptions.STATION_CLOCK_WRONG));
                        _debugListener.WriteLine("$PC time and station time out-of-sync by " + integerVal + " minutes");
                        string message = "Station " + fieldStation.StationNumber + ", " + fieldStation.StationName + "PC time and station time are out-of-sync";
                        // frmMain's status check reads the list under this lock
                        lock (_stationClockOutError)
                            _stationClockOutError.Add(message);
                    }
                    rValue = true;
                }
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            return rValue;
        }

        /// <summary>
        /// Reads the station status (battery, logging state and channel count), saves it to the
        /// station row and checks logging, clock and battery. It returns false only when the row
        /// update fails or the database ID is 0. logStopped and clockOutOfSync carry the findings.
        /// log chooses which problems are logged and which are only traced.
        /// </summary>
        private bool FieldStationStatusCheck(DataBlock_FieldStation fieldStation, bool secondTry, out bool logStopped, out bool clockOutOfSync, bool log)
        {
            var result = true;
            var radioID = string.Empty;
            if (_isRadioMode)
            {
                radioID = fieldStation.RadioID;
            }
            var dbId = fieldStation.StationDatabaseID;
            var retRadioId = fieldStation.RadioID;
            var version = fieldStation.StationVersion;
            var num = fieldStation.StationNumber;
            try
            {
                //returns batt, log running and numchan
                fieldStation = _sensorDataWorker.ReadStatusFieldStationDetails(radioID, secondTry, frmMain.useCRCcomsMode( fieldStation.StationMinorVersion,_useCRCmode));
                // Reassigning the parameter does not replace the caller's object. The new voltage
                // therefore reaches InsertBatteryVoltage_Aquaflex through this field.
                _statusBatteryVoltage = fieldStation.BatteryVoltage;
                // The database ID, version and number captured before the read are written onto
                // the fresh block, so the status update goes to the same database row.
                fieldStation.StationDatabaseID = dbId;
                fieldStation.StationVersion = version;
                fieldStation.StationNumber = num;
                // When the read returns this radio ID, the ID the station had before the read is
                // put back, and the change is traced.
                if (fieldStation.RadioID == "000000000000")
                {
                    _debugListener.WriteLine("Station No. " + num + " returned a radio ID of zero");
                    fieldStation.RadioID = retRadioId;
                }
                // With a database ID of 0 there is no row to update. The failure is logged the
                // same way as a failed update.
                if (fieldStation.StationDatabaseID != 0)
                {
                    if (_dataBase.Update_FieldStationStatusSettings(fieldStation) == -1)
                    {
                        _individualLog.Add(new LogEntry(DownloadExceptions.DB_ERR_UPDATE_STATION_DETAILS));
                        result = false;
                    }
                }
                else
                {
                    _individualLog.Add(new LogEntry(DownloadExceptions.DB_ERR_UPDATE_STATION_DETAILS));
                    result = false;
                }
                // logStopped also decides clock logging below, through the flag !logStopped ||
                // log. A first call with logging running logs a clock error. A first call with
                // logging stopped does not. The second call, with log true, always can.
                if (!fieldStation.LoggingStarted)
                {
                    if (log)
                    {
                        _debugListener.WriteLine("Logging has stopped");
                        //Change to field station logging stopped
                        _individualLog.Add(new LogEntry(DownloadExceptions.LOGGING_STOPPED));
                    }
                    logStopped = true;
                }
                else
                {
                    logStopped = false;
                }
                //Check the station clock and the battery level
                clockOutOfSync = StationClockCheck(ref fieldStation, secondTry, !logStopped || log);
                // Both the BatteryOK flag and the voltage test can trace the same line. Both trace
                // only when log is false, which is the first check of a station.
                if (!fieldStation.BatteryOK)
                {
                    if (!log)
                    {
                        _debugListener.WriteLine("The battery is low");
                    }
                }
                double lowBatt = 0;
                if (double.TryParse(fieldStation.BatteryVoltage, out lowBatt))
                {
                    if (lowBatt < erManager.lowBattThreshold)
                    {
                        if (!log)
                        {
                            _debugListener.WriteLine("The battery is low");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                OnUpdate("Update anomaly, Station - " + fieldStation.StationNumber);
                throw (new Exception(exception.Message));
            }
            return result;
        }

        /// <summary>
        /// Sets the Active flag from the base station's route list. It first clears the flag for
        /// the current network, or for every station on the COM path, and then sets it for each
        /// active route. A null route list leaves every station inactive.
        /// </summary>
        private void GetActiveFieldStations()
        {
            // This local handle hides the _dataBase field, so every update in this method uses its
            // own DatabaseControl.
            DatabaseControl _dataBase = new DatabaseControl();
            RegistryManager reg = new RegistryManager();
            var result = false;
            try
            {
                StringCollection _activeRoutes = _sensorDataWorker.GetActiveRoutes();
                // Only a null list counts as no routes. An empty list still takes the set-active
                // path with a count of 0.
                if (_activeRoutes != null)
                {
                    result = true;
                }
                int _returnValue = -1;
                if (_isTCP_IPMode)
                {
                    _returnValue = _dataBase.Update_FieldStation_AllActiveFlag(_ns.NetworkCodeNumber, false);
                }
                else
                {
                    _returnValue = _dataBase.Update_FieldStation_AllActiveFlag(false);
                }
                // A failed clear is only traced. A failed set throws, and the catch wraps that
                // with the retrieving-routes prefix.
                if (_returnValue == -1)
                {
                    _debugListener.WriteLine("Unable to set Stations ACTIVE value to FALSE in the Station Database");
                }
                if (result)
                {
                    _debugListener.WriteLine(_activeRoutes.Count + " - active routes");
                    _returnValue = _dataBase.Update_FieldStation_ActiveFlag(_activeRoutes, true);
                    if (_returnValue == -1)
                    {
                        _debugListener.WriteLine("Unable to set Stations All ACTIVE value to TRUE in the Station Database");
                        throw (new Exception("Unable to set Stations All ACTIVE value to TRUE in the Station Database\r\n"));
                    }
                }
                else
                {
                    _debugListener.WriteLine("0 (Zero) active routes found - check the Base Station");
                }
            }
            catch (Exception exception)
            {
                _debugListener.WriteLine(exception.Message);
                throw (new Exception("ERROR: Retrieving Active Routes\r\n" + exception.Message));
            }
        }

        /// <summary>
        /// Parses a whole number and multiplies it by ten, returning -1 when parsing fails. For
        /// example, "21" gives 210. A successful parse gives a multiple of ten, so it cannot
        /// produce -1.
        /// </summary>
        private int StringToTemperature(string value)
        {
            int tempInt;
            Boolean success = int.TryParse(value, out tempInt);
            if (success) //we can write it to a  another variable
            {
                tempInt = (tempInt * 10); //We do the calculations
            }
            else
            {
                tempInt = -1; //do error stuff
            }
            return tempInt;
        }

        /// <summary>
        /// Writes every record of a block into the Aquaflex database, one value per configured
        /// channel. Each channel's location ID is looked up once per call, and duplicates are
        /// traced and skipped. It returns true when all records were processed and false on any
        /// other exception. Every exception ends in the outer catch, so callers see false rather
        /// than an exception.
        /// </summary>
        private bool SensorData_ForAquaflex(DataBlock_FieldStation _fieldStation, DataBlock_FieldStationRecord _fieldStationRecord)
        {
            bool result = false;
            // Channel codes 7 to 12 map to sensor types 4 to 9 through sensorTypes[c - 7]. Only
            // channels 7 to 11 index this array; channel 12 passes type 14 directly.
            int[] sensorTypes = {4, 5, 6, 7, 8, 9};
            // Channel code of the position being decoded. It selects the switch case, and c - 7, c
            // - 19 and c + 3 derive array indexes and sensor types from it.
            var c = 0;
            // Date and time text of the record in progress, used in duplicate and error messages.
            var identityString = "";
            var realRecordNum = 0;
            var recordswritten = 0;
            var temp = 0.0;
            // Each ...LocationId variable caches the location id for one channel. Zero means not
            // yet looked up, so each channel does at most one lookup per call.
            var aquaflex1LocationId = 0;
            var pulse1LocationId = 0;
            var pulse2LocationId = 0;
            var state1LocationId = 0;
            var state2LocationId = 0;
            var analogLocationId = 0;
            var s30LocationId = 0;
            var wellLocationId = 0;
            var pulse3LocationId = 0;
            var pulse4LocationId = 0;
            var state3LocationId = 0;
            var state4LocationId = 0;
            var aquaflex2LocationId = 0;
            var airTempLocationId = 0;
            var airFlowLocationId = 0;
            int[] sdiLocationIds = {0, 0, 0};
            // Set when a 9999 reading is met with erManager present. It only changes the wording
            // of the final trace when nothing was written.
            bool frostTrigger = false;
            // Filled through ref by the location lookups and passed to each Aquaflex write for its
            // sensor. All other channels share otherSoilType.
            var soilType1 = 0;
            var soilType2 = 0;
            var otherSoilType = 0;
            try
            {
                recordswritten = 0;
                realRecordNum = 0;
                // Records is a list of day lists, each holding DataRecords. realRecordNum is not
                // reset between day lists.
                foreach (ArrayList dayRecords in _fieldStationRecord.Records)
                {
                    foreach (DataRecords records in dayRecords)
                    {
                        // realRecordNum counts records seen minus records that were skipped. The
                        // frost check compares it with dayRecords.Count to detect the last record of
                        // the final block.
                        realRecordNum++;
                        try
                        {
                            // The day comes from an OLE Automation date, formatted with the short
                            // date pattern and joined with Hour and Min, for example "<date> 7:5".
                            // The parse on the next lines only checks that the text is a valid
                            // date; a FormatException is wrapped below.
                            var timestamp = DateTime.FromOADate(records.DayDouble);
                            var dateTimeString = timestamp.ToString("d") + " " + records.Hour + ":" + records.Min;
                            identityString = dateTimeString;
                            var parsedDate = Convert.ToDateTime(dateTimeString);
                            // Position i in Records holds the value of the channel whose code is
                            // Channels[i]. Positions are visited in order up to NumChannels.
                            for (int i = 0; i < _fieldStationRecord.NumChannels; i++)
                            {
                                c = _fieldStation.Channels[i];
                                switch (c)
                                {
                                    // An Aquaflex reading uses the three values ending at position
                                    // i. Its channel code must therefore come after its two
                                    // companion values, with i at least 2.
                                    case 3: //Aquaflex
                                        if (aquaflex1LocationId == 0)
                                        {
                                            aquaflex1LocationId = GetSensorConfigLocation(_fieldStation.AquaflexSN1, _fieldStation.StationName, CONSTANTS.AQUAFLEX_SENSOR_TYPE_AQUAFLEX, ref soilType1);
                                        }
                                        // All three values must be 9998 or less, and the first
                                        // must be above 3, for the reading to be stored.
                                        if (records.Records[i - 2] <= 9998 && records.Records[i - 1] <= 9998 &&
                                            records.Records[i] <= 9998)
                                        {
                                            // A first value of 3 or less is treated as a sensor
                                            // error code. 1 logs AQUAFLEX_RECEIVED_001, 2 logs
                                            // AQUAFLEX_RECEIVED_002, and anything else, such as 0
                                            // or 3, logs AQUAFLEX_RECEIVED_003. Nothing is stored
                                            // for that record.
                                            if (records.Records[i - 2] > 3)
                                            {
                                                int x = _dataBase.Create_AquaflexSensorData(_fieldStation.AquaflexSN1,
                                                    dateTimeString, records.Records[i - 2],
                                                    records.Records[i - 1],
                                                    records.Records[i], aquaflex1LocationId, soilType1);
                                                if (x == 2)
                                                {
                                                    _debugListener.WriteLine(
                                                        "Duplicate Aquaflex1 sensor record already in the database, Date and Time: " +
                                                        identityString);
                                                    realRecordNum--;
                                                }
                                                else
                                                {
                                                    recordswritten++;
                                                }
                                            }
                                            else
                                            {
                                                //The Aquaflex returned an error number, send email with the error number and error message
                                                if (erManager != null)
                                                    erManager.SetMessage(
                                                        _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                        " - Received error number " + records.Records[i - 2].ToString() +
                                                        " on Aquaflex Sensor 1",
                                                        "Aquaflex error on network " + _fieldStation.NetworkID +
                                                        _fieldStation.NetworkID2 + " on computer " +
                                                        erManager.emailSubjectName, MessageLevel.Error);
                                                realRecordNum--;
                                                switch (records.Records[i - 2])
                                                {
                                                    case 1:
                                                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_001, "Aquaflex Sensor 1"));
                                                        break;
                                                    case 2:
                                                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_002, "Aquaflex Sensor 1"));
                                                        break;
                                                    default:
                                                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_003, "Aquaflex Sensor 1"));
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Any value equal to 9999 logs AQUAFLEX_RECEIVED_999.
                                            // realRecordNum and frostTrigger change only inside
                                            // the erManager test, while the log entry is added
                                            // either way.
                                            if (records.Records[i - 2] == 9999 || records.Records[i - 1] == 9999 ||
                                                records.Records[i] == 9999)
                                            {
                                                if (erManager != null)
                                                {
                                                    erManager.SetMessage(
                                                        _fieldStation.StationName + " " +
                                                        _fieldStation.StationNumber + " - Received 999 on Aquaflex Sensor 1",
                                                        "Aquaflex error on network " + _fieldStation.NetworkID +
                                                        _fieldStation.NetworkID2 + " on computer " +
                                                        erManager.emailSubjectName, MessageLevel.Error);
                                                    realRecordNum--;
                                                    frostTrigger = true;
                                                }
                                                _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_999, "Aquaflex Sensor 1"));
                                            }
                                            else
                                            {
                                                // Reached when no value is 9999 and at least one is
                                                // 10000 or more. A message is sent but no log entry
                                                // is added.
                                                erManager.SetMessage(
                                                    _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                    " - Received out of range Aquaflex Sensor 1",
                                                    "Aquaflex error on network " + _fieldStation.NetworkID +
                                                    _fieldStation.NetworkID2 + " on computer " +
                                                    erManager.emailSubjectName, MessageLevel.Error);
                                                realRecordNum--;
                                            }
                                        }
                                        break;
                                    // Same rules as channel 3, for the second sensor, using
                                    // AquaflexSN2, its own cached location and soilType2.
                                    case 6: //Aquaflex
                                        if (aquaflex2LocationId == 0)
                                        {
                                            aquaflex2LocationId = GetSensorConfigLocation(_fieldStation.AquaflexSN2, _fieldStation.StationName, CONSTANTS.AQUAFLEX_SENSOR_TYPE_AQUAFLEX, ref soilType2);
                                        }
                                        if (records.Records[i - 2] <= 9998 && records.Records[i - 1] <= 9998 &&
                                            records.Records[i] <= 9998)
                                        {
                                            if (records.Records[i - 2] > 3)
                                            {
                                                int x = _dataBase.Create_AquaflexSensorData(_fieldStation.AquaflexSN2,
                                                    dateTimeString, records.Records[i - 2],
                                                    records.Records[i - 1],
                                                    records.Records[i], aquaflex2LocationId, soilType2);
                                                if (x == 2)
                                                {
                                                    _debugListener.WriteLine(
                                                        "Duplicate Aquaflex2 sensor record already in the database, Date and Time: " +
                                                        identityString);
                                                    realRecordNum--;
                                                }
                                                else
                                                {
                                                    recordswritten++;
                                                }
                                            }
                                            else
                                            {
                                                //The Aquaflex returned an error number, send email with the error number and error message
                                                if (erManager != null)
                                                    erManager.SetMessage(
                                                        _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                        " - Received error number " + records.Records[i - 2].ToString() +
                                                        " on Aquaflex Sensor 2",
                                                        "Aquaflex error on network " + _fieldStation.NetworkID +
                                                        _fieldStation.NetworkID2 + " on computer " +
                                                        erManager.emailSubjectName, MessageLevel.Error);
                                                realRecordNum--;
                                                switch (records.Records[i - 2])
                                                {
                                                    case 1:
                                                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_001, "Aquaflex Sensor 2"));
                                                        break;
                                                    case 2:
                                                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_002, "Aquaflex Sensor 2"));
                                                        break;
                                                    default:
                                                        _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_003, "Aquaflex Sensor 2"));
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (records.Records[i - 2] == 9999 || records.Records[i - 1] == 9999 ||
                                                records.Records[i] == 9999)
                                            {
                                                if (erManager != null)
                                                {
                                                    erManager.SetMessage(
                                                        _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                        " - Received 999 on Aquaflex Sensor 2",
                                                        "Aquaflex error on network " + _fieldStation.NetworkID +
                                                        _fieldStation.NetworkID2 + " on computer " +
                                                        erManager.emailSubjectName, MessageLevel.Error);
                                                    realRecordNum--;
                                                    frostTrigger = true;
                                                }
                                                _individualLog.Add(new LogEntry(DownloadExceptions.AQUAFLEX_RECEIVED_999, "Aquaflex Sensor 2"));
                                            }
                                            else
                                            {
                                                erManager.SetMessage(
                                                    _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                    " - Received value out of range on Aquaflex Sensor 2",
                                                    "Aquaflex error on network " + _fieldStation.NetworkID +
                                                    _fieldStation.NetworkID2 + " on computer " +
                                                    erManager.emailSubjectName, MessageLevel.Error);
                                                realRecordNum--;
                                            }
                                        }
                                        break;
                                    case 7: //Air Temp
                                        var signed = 0;
                                        if (records.Records[i] > 32767)
                                        {
                                            // Reads the raw value as a 16-bit two's complement
                                            // number. For example, 65526 becomes 65526 - 65535 - 1
                                            // = -10, and 200 stays 200.
                                            signed = records.Records[i] - 0xFFFF - 1;
                                        }
                                        else
                                        {
                                            signed = records.Records[i];
                                        }
                                        //Check here for force change to Fast Download
                                        if (_fieldStation.FrostMonitor == true)
                                            if (_fieldStationRecord.MoreToCome == false && realRecordNum == dayRecords.Count)
                                            {
                                                // The frost check runs only for a frost-monitored
                                                // station, on the last block, when realRecordNum
                                                // equals the record count of the current day list.
                                                // Duplicates and skipped readings lower
                                                // realRecordNum and can stop it matching.
                                                if (signed != 56) //check an old value didn't just go by
                                                {
                                                    RegistryManager fastModesetting = new RegistryManager();
                                                    string alertModeValue = fastModesetting.LowerFrostThreshold;
                                                    // A registry value of "Off" disables the check.
                                                    // Otherwise the frost re-arm flags are cleared
                                                    // first, and a result below 1 is only traced.
                                                    if (alertModeValue != "Off")
                                                    {
                                                        if (_dataBase.Update_FrostMonitor_ReArm(false, false, _fieldStation.StationDatabaseID) < 1)
                                                        {
                                                            _debugListener.WriteLine("$WARNING: Unable to re-set the re-arming flags for frost monitor for this station");
                                                        }
                                                        int lowerFrostThreshold = 0;
                                                        bool success = Int32.TryParse(alertModeValue, out lowerFrostThreshold);
                                                        // The threshold is scaled by ten before the
                                                        // comparison. A threshold of "2" gives 20, so a
                                                        // reading of 15 sets fast download and 25 does not.
                                                        // A threshold that does not parse changes nothing.
                                                        if (success && signed <= (lowerFrostThreshold * 10))
                                                        {
                                                            //using already modified value of last air temperature recording in Kelvin to deg C x 10
                                                            _doFastDownload = true;
                                                        }
                                                    }
                                                }
                                            }
                                        //End of frost check
                                        if (airTempLocationId == 0)
                                        {
                                            // sensorTypes[7 - 7] gives sensor type 4 for air
                                            // temperature. The same type is used for the location
                                            // and for the write.
                                            airTempLocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, sensorTypes[c - 7], ref otherSoilType);
                                        }
                                        var x7 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber),
                                            airTempLocationId, sensorTypes[c - 7], dateTimeString, signed);
                                        if (x7 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate AirTemp sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 8: //Pulse1
                                        // Pulse input type 2 switches both the location and the
                                        // write to the rain gauge sensor type. Other input types
                                        // use sensorTypes[1], which is 5.
                                        var pulse1SensorType = sensorTypes[c - 7];
                                        if (_fieldStation.PulseInput1Type == 2)
                                        {
                                            pulse1SensorType = CONSTANTS.AQUAFLEX_SENSOR_TYPE_RAINGAUGE_1;
                                        }
                                        if (pulse1LocationId == 0)
                                        {
                                            pulse1LocationId = GetSensorConfigLocation(_fieldStation.StationNumber, _fieldStation.StationName, pulse1SensorType, ref otherSoilType);
                                        }
                                        temp = records.Records[i];
                                        // A count above the limit sends a message and throws. The
                                        // catches in this method turn that into a false return,
                                        // and ProcessEachStation then logs AQUAFLEX_DATA_WRITE.
                                        if (temp > erManager.maxCyvevoPulseCount)
                                        {
                                            erManager.SetMessage(
                                                _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                " - Received value out of range on Cyvevo Pulse 1. The value is " +
                                                temp.ToString(),
                                                "Cyvevo out of range error on network " + _fieldStation.NetworkID +
                                                _fieldStation.NetworkID2 + " on computer " +
                                                erManager.emailSubjectName, MessageLevel.Error);
                                            throw (new Exception("Cyvevo Out of range"));
                                        }
                                        // For minor versions above 21 the pulse volume scales the
                                        // count. With volume 5 and count 3: type 0 gives 15, type
                                        // 1 gives 15000, type 2 gives 0.015. Any other type keeps
                                        // the raw count.
                                        if (_fieldStation.StationMinorVersion > 21)
                                        {
                                            if (_fieldStation.PulseInput1Type == 0)
                                            {
                                                //millilitres
                                                temp = _fieldStation.PulseInput1Vol * temp;
                                            }
                                            if (_fieldStation.PulseInput1Type == 1)
                                            {
                                                //litres
                                                temp = _fieldStation.PulseInput1Vol * temp * 1000;
                                            }
                                            if (_fieldStation.PulseInput1Type == 2)
                                            {
                                                //0.1s
                                                temp = _fieldStation.PulseInput1Vol / 1000.0 * temp;
                                            }
                                        }
                                        else
                                        {
                                            // For minor version 21 or lower, type 1 multiplies the
                                            // count by 1000 without the volume, and type 2 uses
                                            // the volume as above. Type 0 keeps the raw count.
                                            if (_fieldStation.PulseInput1Type == 1)
                                            {
                                                temp = temp * 1000.0;
                                            }
                                            if (_fieldStation.PulseInput1Type == 2)
                                            {
                                                temp = _fieldStation.PulseInput1Vol / 1000.0 * temp;
                                            }
                                        }
                                        var x8 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), pulse1LocationId,
                                            pulse1SensorType, dateTimeString, temp);
                                        if (x8 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Pulse 1 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 9: //Pulse2
                                        // Same rules as Pulse 1, using the second input's type,
                                        // volume and rain gauge constant. sensorTypes[2] gives
                                        // type 6.
                                        var pulse2SensorType = sensorTypes[c - 7];
                                        if (_fieldStation.PulseInput2Type == 2)
                                        {
                                            pulse2SensorType = CONSTANTS.AQUAFLEX_SENSOR_TYPE_RAINGAUGE_2;
                                        }
                                        if (pulse2LocationId == 0)
                                        {
                                            pulse2LocationId = GetSensorConfigLocation(_fieldStation.StationNumber, _fieldStation.StationName, pulse2SensorType, ref otherSoilType);
                                        }
                                        temp = records.Records[i];
                                        if (temp > erManager.maxCyvevoPulseCount)
                                        {
                                            erManager.SetMessage(
                                                _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                " - Received value out of range on Cyvevo Pulse 2. The value is " +
                                                temp.ToString(),
                                                "Cyvevo out of range error on network " + _fieldStation.NetworkID +
                                                _fieldStation.NetworkID2 + " on computer " +
                                                erManager.emailSubjectName, MessageLevel.Error);
                                            throw (new Exception("Cyvevo out of range"));
                                        }
                                        if (_fieldStation.StationMinorVersion > 21)
                                        {
                                            if (_fieldStation.PulseInput2Type == 0)
                                            {
                                                //millilitres
                                                temp = _fieldStation.PulseInput2Vol * temp;
                                            }
                                            if (_fieldStation.PulseInput2Type == 1)
                                            {
                                                //litres
                                                temp = _fieldStation.PulseInput2Vol * temp * 1000;
                                            }
                                            if (_fieldStation.PulseInput2Type == 2)
                                            {
                                                //0.1s
                                                temp = _fieldStation.PulseInput2Vol / 1000.0 * temp;
                                            }
                                        }
                                        else
                                        {
                                            if (_fieldStation.PulseInput2Type == 1)
                                            {
                                                temp = temp * 1000.0;
                                            }
                                            if (_fieldStation.PulseInput2Type == 2)
                                            {
                                                temp = _fieldStation.PulseInput2Vol / 1000.0 * temp;
                                            }
                                        }
                                        var x9 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), pulse2LocationId,
                                            pulse2SensorType, dateTimeString, temp);
                                        if (x9 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Pulse 2 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 10: //State1
                                        // State 1 and State 2 store the raw value with
                                        // sensorTypes[3] and sensorTypes[4], which are 7 and 8.
                                        if (state1LocationId == 0)
                                        {
                                            state1LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, sensorTypes[c - 7], ref otherSoilType);
                                        }
                                        var x10 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber),
                                            state1LocationId, sensorTypes[c - 7], dateTimeString,
                                            records.Records[i]);
                                        if (x10 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate State 1 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 11: //State2
                                        if (state2LocationId == 0)
                                        {
                                            state2LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, sensorTypes[c - 7], ref otherSoilType);
                                        }
                                        var x11 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber),
                                            state2LocationId, sensorTypes[c - 7], dateTimeString,
                                            records.Records[i]);
                                        if (x11 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate State 2 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 12: //Analog
                                        if (analogLocationId == 0)
                                        {
                                            analogLocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, CONSTANTS.AQUAFLEX_SENSOR_TYPE_ANALOG, ref otherSoilType);
                                        }
                                        // Scales the raw value linearly from 0..1023 onto
                                        // AnalogZero..AnalogMax. With zero 4 and max 20, raw 0
                                        // gives 4, raw 1023 gives 20, and raw 511.5 would give 12.
                                        temp = _fieldStation.AnalogZero +
                                               records.Records[i] / 1023.0 *
                                               (_fieldStation.AnalogMax - _fieldStation.AnalogZero);
                                        var x12 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), analogLocationId, CONSTANTS.AQUAFLEX_SENSOR_TYPE_ANALOG,
                                            dateTimeString, temp);
                                        if (x12 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Analog sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 13: //S-30
                                        // The location is looked up as type 15, which takes the
                                        // meter-ID path in GetSensorConfigLocation, while the
                                        // value is written with type 14.
                                        if (s30LocationId == 0)
                                        {
                                            s30LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 15, ref otherSoilType);
                                        }
                                        var x13 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), s30LocationId, 14,
                                            dateTimeString, records.Records[i]);
                                        if (x13 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate HydroLogger sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 14: //Well
                                        if (wellLocationId == 0)
                                        {
                                            wellLocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 17, ref otherSoilType);
                                        }
                                        // Raw values above 64000 are read as a small negative
                                        // offset, so they add to the sensor depth. With depth 5.0,
                                        // raw 65035 gives 5.0 + 0.5 = 5.5, and raw 2000 gives 5.0
                                        // - 2.0 = 3.0.
                                        if (records.Records[i] > 64000)
                                        {
                                            temp = _fieldStation.WellSensorDepth +
                                                   (65535 - records.Records[i]) / 1000.0;
                                        }
                                        else
                                        {
                                            temp = _fieldStation.WellSensorDepth - records.Records[i] / 1000.0;
                                        }
                                        var x14 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), wellLocationId, 14,
                                            dateTimeString, temp);
                                        if (x14 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Well Depth record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 15: //Pulse3
                                        if (pulse3LocationId == 0)
                                        {
                                            pulse3LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 18, ref otherSoilType);
                                        }
                                        // Pulses 3 and 4 use the same count limit but no volume.
                                        // They are multiplied by 1000 and stored with types 18 and
                                        // 19.
                                        temp = records.Records[i];
                                        if (temp > erManager.maxCyvevoPulseCount)
                                        {
                                            erManager.SetMessage(
                                                _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                " - Received value out of range on Cyvevo Pulse 3. The value is " +
                                                temp.ToString(),
                                                "Cyvevo out of range error on network " + _fieldStation.NetworkID +
                                                _fieldStation.NetworkID2 + " on computer " +
                                                erManager.emailSubjectName, MessageLevel.Error);
                                            throw (new Exception("Cyvevo out of range"));
                                        }
                                        temp = temp * 1000.0;
                                        var x15 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), pulse3LocationId, 18,
                                            dateTimeString, temp);
                                        if (x15 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Pulse 3 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 16: //Pulse4
                                        if (pulse4LocationId == 0)
                                        {
                                            pulse4LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 19, ref otherSoilType);
                                        }
                                        temp = records.Records[i];
                                        if (temp > erManager.maxCyvevoPulseCount)
                                        {
                                            erManager.SetMessage(
                                                _fieldStation.StationName + " " + +_fieldStation.StationNumber +
                                                " - Received value out of range on Cyvevo Pulse 4. The value is " +
                                                temp.ToString(),
                                                "Cyvevo out of range error on network " + _fieldStation.NetworkID +
                                                _fieldStation.NetworkID2 + " on computer " +
                                                erManager.emailSubjectName, MessageLevel.Error);
                                            throw (new Exception("Cyvevo Out of range"));
                                        }
                                        temp = temp * 1000.0;
                                        var x16 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), pulse4LocationId, 19,
                                            dateTimeString, temp);
                                        if (x16 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Pulse 4 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 17: //State3
                                        // State 3 and State 4 store the raw value with types 20
                                        // and 21, the same types used for their location lookups.
                                        if (state3LocationId == 0)
                                        {
                                            state3LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 20, ref otherSoilType);
                                        }
                                        var x17 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), state3LocationId, 20,
                                            dateTimeString, records.Records[i]);
                                        if (x17 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate State 3 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 18: //State4
                                        if (state4LocationId == 0)
                                        {
                                            state4LocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 21, ref otherSoilType);
                                        }
                                        var x18 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), state4LocationId, 21,
                                            dateTimeString, records.Records[i]);
                                        if (x18 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate State 4 sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 19: //SDI1
                                    case 20: //SDI2
                                    case 21: //SDI3
                                        // SDI channels 19 to 21 use cache slots 0 to 2 and
                                        // location types 22 to 24. GetSensorConfigLocation looks
                                        // these up as 18 to 20. The value is divided by 1000 and
                                        // written with type 14.
                                        if (sdiLocationIds[c - 19] == 0)
                                        {
                                            sdiLocationIds[c - 19] = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, c + 3, ref otherSoilType);
                                        }
                                        temp = records.Records[i] / 1000.0;
                                        var x19 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber),
                                            sdiLocationIds[c - 19], 14,
                                            dateTimeString, temp);
                                        if (x19 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine("Duplicate " + _dataBase._SENSOR_TYPES[c + 3] +
                                                                      " sensor record already in the database, Date and Time: " +
                                                                      identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                    case 22: //AirFlow
                                        // The air flow location uses type 25, which
                                        // GetSensorConfigLocation looks up as 21. The value is
                                        // divided by 1000 and written with type 14.
                                        if (airFlowLocationId == 0)
                                        {
                                            airFlowLocationId = GetSensorConfigLocation(_fieldStation.StationNumber,
                                                _fieldStation.StationName, 25, ref otherSoilType);
                                        }
                                        temp = records.Records[i] / 1000.0;
                                        var x20 = _dataBase.Create_OtherSensorData(
                                            Aquaflex_Sensor_ID(_fieldStation.StationNumber), airFlowLocationId, 14,
                                            dateTimeString, temp);
                                        if (x20 == 2)
                                        {
                                            //duplicate records error
                                            _debugListener.WriteLine(
                                                "Duplicate Air Flow sensor record already in the database, Date and Time: " +
                                                identityString);
                                            realRecordNum--;
                                        }
                                        else
                                        {
                                            recordswritten++;
                                        }
                                        break;
                                }
                            }
                        }
                        catch (FormatException formatException)
                        {
                            // Raised by the date parsing. The wrapped message includes the record
                            // time, and the outer catch then traces it and returns false.
                            throw (new Exception("Unable to add sensor data to Aquaflex database" +
                                        Environment.NewLine +
                                        formatException.Message + Environment.NewLine +
                                        "Time string - " + identityString));
                        }
                        catch (Exception exception)
                        {
                            // A duplicate message skips the rest of this record's channels and
                            // carries on with the next record, so one duplicate does not stop the
                            // block.
                            if (exception.Message == "duplicate records")
                            {
                                _debugListener.WriteLine("Trying to ADD duplicate sensor records to the Database");
                                _debugListener.WriteLine("For Station No " + _fieldStation.StationNumber);
                                _debugListener.WriteLine("Date and Time " + identityString);
                                result = true;
                            }
                            else
                            {
                                // The lookup's message is matched exactly and rethrown with the
                                // station number added. Any other exception is wrapped with the
                                // Aquaflex write prefix, including the inner message when there is
                                // one.
                                if (exception.Message ==
                                    "Unable to find a valid location id record in the Aquaflex Database")
                                {
                                    throw (new Exception(
                                        "Unable to find a valid location id record in the Aquaflex Database for Station No " +
                                        _fieldStation.StationNumber));
                                }
                                else
                                {
                                    if (exception.InnerException != null)
                                    {
                                        throw (new Exception("Unable to add sensor data to Aquaflex database" +
                                                             Environment.NewLine + exception.Message +
                                                             Environment.NewLine +
                                                             exception.InnerException.Message));
                                    }
                                    throw (new Exception("Unable to add sensor data to Aquaflex database" +
                                                         Environment.NewLine + exception.Message));
                                }
                            }
                        }
                    }
                }
                // Reached only when every record of every day list was visited without an
                // unhandled exception.
                result = true;
            }
            catch (Exception exception)
            {
                // Every exception from the loop ends here. The trace gets the message, and the
                // caller gets false.
                _debugListener.WriteLine("Unable to add sensor data to Aquaflex database" + Environment.NewLine +
                                          exception.Message);
                realRecordNum--;
                return false;
            }
            finally
            {
                // Runs on success and on failure, so the count written so far is traced even when
                // a later record threw.
                if (recordswritten > 0)
                {
                    _debugListener.WriteLine(recordswritten + " records written to Aquaflex database");
                }
                else
                {
                    if (frostTrigger)
                    {
                        _debugListener.WriteLine("No record written to Aquaflex database, because it doesn't write if it's 999");
                    }
                    else
                    {
                        _debugListener.WriteLine("No record written to Aquaflex database");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the Aquaflex location ID for a sensor and creates one if none exists. Sensor types
        /// above 1 get the network prefix, so with network code 3 station 12 becomes 312. It throws
        /// when no location can be found or created; SensorData_ForAquaflex matches that exact
        /// text.
        /// </summary>
        private int GetSensorConfigLocation(int sensor_ID, string station_name, int sensorType, ref int soilType)
        {
            int rv = 0;
            if (_isTCP_IPMode)
            {
                if (sensorType > 1)
                {
                    sensor_ID = _ns.NetworkCodeNumber * 100 + sensor_ID;
                }
            }
            if (_useCOMNetworkCode)
            {
                if (sensorType > 1)
                {
                    sensor_ID = _COMNetworkCode * 100 + sensor_ID;
                }
            }
            switch (sensorType)
            {
                // Types 15 to 17 use the meter-ID lookup as they are. Types 22 to 25 use it with 4
                // subtracted, so 22 is looked up as 18. Every other type uses the plain lookup.
                case 15:
                case 16:
                case 17:
                    rv = _dataBase.Read_AquaflexConfigLocation_MeterID(sensor_ID, station_name, sensorType, ref soilType);
                    break;
                case 22:
                case 23:
                case 24:
                case 25:
                    rv = _dataBase.Read_AquaflexConfigLocation_MeterID(sensor_ID, station_name, sensorType - 4, ref soilType);
                    break;
                default:
                    rv = _dataBase.Read_AquaflexConfigLocation(sensor_ID, station_name, sensorType, ref soilType);
                    break;
            }
            // Only -1 means not found and triggers creation. Any other value from the lookup is
            // returned unchanged.
            if (rv == -1)
            {
                //record not found in config location table need to create new location
                switch (sensorType)
                {
                    case 1:
                        rv = _dataBase.Create_LocationConfig_Aquaflex(sensor_ID, station_name);
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                        rv = _dataBase.Create_LocationConfig_NonAquaflex(sensor_ID, station_name, sensorType);
                        break;
                    case 15:
                    case 16:
                    case 17:
                        // Types 15 to 17 are created with 14 followed by the sensor type twice.
                        // Types 22 to 25 are created with 14, the type less 4, and then the type
                        // itself.
                        rv = _dataBase.Create_LocationConfig_NonAquaflex_MeterID(sensor_ID, station_name, 14, sensorType,
                            sensorType);
                        break;
                    case 22:
                        rv = _dataBase.Create_LocationConfig_NonAquaflex_MeterID(sensor_ID, station_name, 14, sensorType -4,
                            sensorType);
                        break;
                    case 23:
                    case 24:
                    case 25:
                        rv = _dataBase.Create_LocationConfig_NonAquaflex_MeterID(sensor_ID, station_name, 14, sensorType - 4,
                            sensorType);
                        break;
                }
                // A creation result below 1 throws. So does a sensor type that has no creation
                // case, such as 2 or 3, because rv then stays -1.
                if (rv < 1)
                {
                    throw (new Exception("Unable to find a valid location id record in the Aquaflex Database"));
                }
            }
            return rv;
        }

        /// <summary>
        /// Builds the sensor ID used for every Aquaflex data write. It uses the same prefixes as
        /// GetSensorConfigLocation but applies them regardless of sensor type. With both flags set,
        /// network code 3, COM code 4 and station 12 give 312 and then 712.
        /// </summary>
        private int Aquaflex_Sensor_ID(int station_num)
        {
            int id = station_num;
            if (_isTCP_IPMode)
            {
                id = _ns.NetworkCodeNumber * 100 + id;
            }
            if (_useCOMNetworkCode)
            {
                id = _COMNetworkCode * 100 + id;
            }
            return id;
        }

        /// <summary>
        /// Disposes the trace listener and swallows any exception from doing so. It re-registers
        /// the object for finalization; the public Dispose then suppresses finalization again
        /// straight afterwards.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                if (_debugListener != null)
                {
                    _debugListener.Dispose();
                }
                GC.ReRegisterForFinalize(this);
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            // The call order matters: Dispose(true) re-registers the object for finalization, and
            // SuppressFinalize afterwards leaves it unregistered.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
