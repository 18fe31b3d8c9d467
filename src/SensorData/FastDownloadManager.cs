/*
 * Reads the field stations that have frost monitoring from the database, downloads an immediate
 * reading from each through a SensorDataWorker, checks the air temperature against registry
 * thresholds and stores air temperature plus two state values as sensor records. Process drives
 * each run: for every station it calls ProcessMonitoringCriteria, which may raise the
 * fast-download flag and queue the station in FieldStations for an alert, then
 * SensorData_ForAquaflex, which resolves a config location per sensor type and inserts the record.
 * Progress text goes to Updated subscribers and detail to a debug trace listener. Temperatures are
 * handled as integers in tenths of a degree.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Diagnostics;
using CyveVo.Library;

namespace CyveVo.SensorData
{
    public class FastDownloadManager:IDisposable
    {
        #region -> events & delegates
        /// <summary>
        /// Backing delegate for Updated; it is null while nobody is subscribed and is only replaced
        /// through the atomic swaps in the accessors below.
        /// </summary>
        private ProcessUpdate Update;
        public event ProcessUpdate Updated
        {
            add
            {
                ProcessUpdate start, cmp;
                start = this.Update;
                // Lock-free subscribe: combine onto a snapshot and publish only if the field still
                // holds that snapshot; if another thread changed it meanwhile, CompareExchange
                // returns the newer value and the loop retries with it.
                do
                {
                    cmp = start;
                    ProcessUpdate _new = (ProcessUpdate)System.Delegate.Combine(cmp, value);
                    start = System.Threading.Interlocked.CompareExchange<ProcessUpdate>(ref this.Update, _new, cmp);
                }
                while (start != cmp);
            }
            remove
            {
                ProcessUpdate start, cmp;
                start = this.Update;
                // Same retry loop for unsubscribing; Delegate.Remove yields null when the last
                // handler goes, which returns the event to its empty state.
                do
                {
                    cmp = start;
                    ProcessUpdate _new = (ProcessUpdate)System.Delegate.Remove(cmp, value);
                    start = System.Threading.Interlocked.CompareExchange<ProcessUpdate>(ref this.Update, _new, cmp);
                }
                while (start != cmp);
            }
        }
        #endregion

        #region -> members
        /// <summary>
        /// One database object serves the station read, the config-location lookups, the sensor
        /// inserts and the re-arm update.
        /// </summary>
        private DatabaseControl _dataBase = new DatabaseControl();
        private TraceListener _debugListener = null;
        /// <summary>
        /// Stations queued for an alert by ProcessMonitoringCriteria; nothing in this class removes
        /// entries, so they accumulate across calls to Process.
        /// </summary>
        private ArrayList _fieldStations = new ArrayList();
        /// <summary>
        /// True before the first run; Process clears it and ProcessMonitoringCriteria sets it again
        /// when a station is at or below the lower, critical or warning threshold.
        /// </summary>
        private bool _doFastDownload = true;
        #endregion

        #region -> properties
        public bool ContinueFastDownloadMode
        {
            get { return _doFastDownload; }
        }
        public ArrayList FieldStations
        {
            get { return _fieldStations; }
        }
        #endregion

        #region -> constructor
        public FastDownloadManager()
        {
            // If several listeners match by type name, the last one wins; with none, the field
            // stays null.
            foreach (System.Diagnostics.TraceListener t in System.Diagnostics.Trace.Listeners)
            {
                if (t.GetType().Name == "DebugTraceListener")
                {
                    _debugListener = t;
                }
            }
        }
        #endregion

        #region -> protected functions
        protected virtual void OnUpdate(string message)
        {
            if (Update != null)
            {
                Update(message);
            }
        }
        #endregion

        #region -> fast download
        /// <summary>
        /// Runs download immediate for fast downloads. 
        /// Exceptions thrown from individual downloads are aggregated and thrown as one complete list
        /// </summary>
        /// <param name="useCRC"></param>
        public void Process(bool useCRC)
        {
            string _exceptionMessage = "";
            try
            {
                using (SensorDataWorker _worker = new SensorDataWorker(true))
                {
                    // Cleared before the loop so the flag reflects only this run's readings.
                    _doFastDownload = false;
                    this.OnUpdate("Getting stations");
                    // A null list means there are no stations, which is only logged.
                    ArrayList _fieldStationsWithFrostAlarm = _dataBase.Read_FieldStation_WithFrostMonitor();
                    if (_fieldStationsWithFrostAlarm != null)
                    {
                        foreach (DataBlock_FieldStationDownloadImmediate _fieldStationWithFrostAlarm in _fieldStationsWithFrostAlarm)
                        {
                            _debugListener.WriteLine("$Processing Station Radio Id - " + _fieldStationWithFrostAlarm.RadioID);
                            this.OnUpdate("Processing Station Radio Id - " + _fieldStationWithFrostAlarm.RadioID);
                            // The download's CRC mode comes from the station's minor version
                            // together with the caller's flag.
                            DataBlock_FieldStationDownloadImmediate _downloadData = _worker.GetFieldStationDownloadImmediate(_fieldStationWithFrostAlarm.RadioID, frmMain.useCRCcomsMode(_fieldStationWithFrostAlarm.StationMinorVersion, useCRC));
                            // A station number of zero or less means no usable reading, so the
                            // station is skipped without any message.
                            if (_downloadData.StationNumber > 0)
                            {
                                this.OnUpdate("Processing Station " + _downloadData.StationNumber.ToString());
                                // Runs before the write because it converts AirTempValue to a
                                // signed value in place on the downloaded block.
                                this.ProcessMonitoringCriteria(_downloadData, _fieldStationWithFrostAlarm);
                                // Write failures are caught per station so the remaining stations
                                // are still processed and their messages appended in order.
                                try
                                {
                                    if (this.SensorData_ForAquaflex(_downloadData))
                                    {
                                        _debugListener.WriteLine("Station Number - " + _downloadData.StationNumber + ", successfully written to Aquaflex database");
                                    }
                                    else
                                    {
                                        _exceptionMessage += "Station: " + _fieldStationWithFrostAlarm.StationName + Environment.NewLine + "Unable to add sensor data to Aquaflex database" + Environment.NewLine + "Please check your database in the configuration" + Environment.NewLine;
                                    }
                                }
                                catch (Exception E)
                                {
                                    _exceptionMessage += E.Message;
                                }
                            }
                        } // foreach
                    }
                    else
                    {
                        _debugListener.WriteLine("No field stations to fast download from");
                    }
                }
            }
            catch(Exception Ex)
            {
                // Any other failure, from the worker, the station read or the threshold checks,
                // ends the whole run; it is rethrown carrying only the message, and text collected
                // so far is dropped.
                throw new Exception(Ex.Message);
            }
            if (_exceptionMessage.Length > 0)
            {
                // Thrown only after the worker is disposed and every station has been tried.
                throw new Exception(_exceptionMessage);
            }
        }
        #endregion

        #region -> sensor data handling
        /// <summary>
        /// Writes the downloaded data to the database as sensor data
        /// </summary>
        /// <param name="data"></param>
        private bool SensorData_ForAquaflex(DataBlock_FieldStationDownloadImmediate data)
        {
            // Becomes true if any of the three inserts returns a positive result.
            bool _isWritten = false;
            int[] _sensorTypes = new int[] { CONSTANTS.AQUAFLEX_SENSOR_TYPE_AIR_TEMP, CONSTANTS.AQUAFLEX_SENSOR_TYPE_STATE_IMMEDIATE_1, CONSTANTS.AQUAFLEX_SENSOR_TYPE_STATE_IMMEDIATE_2 };
            // Short date plus hours and minutes, so every record from one call shares a timestamp
            // at minute resolution.
            string _sensorTime = string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:HH:mm}", DateTime.Now);
            int _sensorValue = 0;
            int _soilType = 0;
            try
            {
                foreach (int s in _sensorTypes)
                {
                    if (s == CONSTANTS.AQUAFLEX_SENSOR_TYPE_AIR_TEMP)
                    {
                        // ProcessMonitoringCriteria has already corrected the value in place, so
                        // it is at most 32767 here and passes through unchanged.
                        _sensorValue = this.AirTempCorrection(data.AirTempValue);
                        // Example: a stored -20 is logged as -2.
                        double _tempValue = _sensorValue / 10d;
                        _debugListener.WriteLine("Station Number - " + data.StationNumber.ToString() + ", Air temp value = " + _tempValue.ToString());
                    }
                    else if (s == CONSTANTS.AQUAFLEX_SENSOR_TYPE_STATE_IMMEDIATE_1)
                    {
                        // State values are offset before storage: a State1Value of 0 is stored as
                        // 1, a State2Value of 0 as 3.
                        _sensorValue = data.State1Value + 1;
                        _debugListener.WriteLine("State 1 value = " + _sensorValue.ToString());
                    } 
                    else if(s == CONSTANTS.AQUAFLEX_SENSOR_TYPE_STATE_IMMEDIATE_2)
                    {
                        _sensorValue = data.State2Value + 3;
                        _debugListener.WriteLine("State 2 value = " + _sensorValue.ToString());
                    }
                    // soilType is filled by the location read and reused for each sensor type.
                    int _aquaflexConfigLocationID = this.GetAquaflexConfigLocation(data.StationNumber, data.StationName, s, ref _soilType);
                    int _return = _dataBase.Create_OtherSensorData(data.StationNumber, _aquaflexConfigLocationID, s, _sensorTime, _sensorValue);
                    // A result of 2 is logged as a duplicate yet still counts as written because
                    // it is positive.
                    if (_return == 2)
                    {
                        _debugListener.WriteLine("Duplicate sensor record already in the database, Date and Time: " + _sensorTime);
                    }
                    if (_return > 0)
                        _isWritten = true;
                }
                this.OnUpdate("Database updated");
            }
            catch (Exception E)
            {
                // This exception is swallowed, so the method returns whatever _isWritten held when
                // the loop stopped, true only if an earlier sensor type was inserted.
                if (E.Message == "duplicate records")
                {
                    _debugListener.WriteLine("Trying to ADD duplicate sensor records to the Database");
                    _debugListener.WriteLine("For Station No " + data.StationNumber.ToString() + "Date and Time " + _sensorTime);
                }
                else
                {
                    // Rethrown with the same text so Process appends it to its collected message.
                    if (E.Message == EXCEPTION_MESSAGES.NO_AQUAFLEX_CONFIG_LOCATION)
                    {
                        _debugListener.WriteLine("No config location the in the Aquaflex database, Station No " + data.StationNumber.ToString() + "Date and Time " + _sensorTime);
                        _debugListener.WriteLine(E.Message);
                        throw new Exception(E.Message);
                    }
                    else
                    {
                        // With or without an inner exception, the text is prefixed with the
                        // no-write message and rethrown.
                        if (E.InnerException != null)
                        {
                            _debugListener.WriteLine(EXCEPTION_MESSAGES.AQUAFLEX_NO_DATA_WRITE + Environment.NewLine + E.Message);
                            throw new Exception(EXCEPTION_MESSAGES.AQUAFLEX_NO_DATA_WRITE + Environment.NewLine + E.Message);
                        }
                        else
                        {
                            _debugListener.WriteLine(EXCEPTION_MESSAGES.AQUAFLEX_NO_DATA_WRITE + Environment.NewLine + E.Message);
                            throw new Exception(EXCEPTION_MESSAGES.AQUAFLEX_NO_DATA_WRITE + Environment.NewLine + E.Message);
                        }
                    }
                }
            }
            return _isWritten;
        }

        /// <summary>
        /// if the temp value is greater than 32767 then the temperature is below zero and is converted to the negative figure
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int AirTempCorrection(int value)
        {
            // Treats the value as a 16-bit signed number: 65516 becomes 65516 - 65536 = -20, while
            // 32767 and below are returned unchanged.
            if (value > 32767)
            {
                value = value - 65536;
            }
            return value;
        }

        /// <summary>
        /// reformats a whole number temperature string such as 5 to an interger format of 50 - so it can be compared with the stored values
        /// returns -1 if the string is not a whole number
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int StringToTemperature(string value)
        {
            int _valueFormatted = 0;
            // Examples: "5" gives 50, "-2" gives -20, while "2.5" or any non-integer text gives
            // -1; a parsed value times ten is never -1, so -1 is unambiguous.
            bool _success = int.TryParse(value, out _valueFormatted);
            if (_success)
            {
                _valueFormatted = _valueFormatted * 10;
            }
            else
            {
                _valueFormatted = -1;
            }
            return _valueFormatted;
        }

        private int GetAquaflexConfigLocation(int stationNumber, string station_name, int sensorType, ref int soilType)
        {
            int _id = _dataBase.Read_AquaflexConfigLocation(stationNumber, station_name, sensorType, ref soilType);
            // -1 means no location exists yet, so one is created and read back.
            if (_id == -1)
            {
                int _return = _dataBase.Create_LocationConfig_NonAquaflex(stationNumber, station_name, sensorType);
                if (_return > 0)
                {
                    // If the second read still returns -1, that -1 is returned to the caller.
                    _id = _dataBase.Read_AquaflexConfigLocation(stationNumber, station_name, sensorType, ref soilType);
                }
                else
                {
                    // SensorData_ForAquaflex matches this exact message to choose its rethrow
                    // path.
                    throw new Exception(EXCEPTION_MESSAGES.NO_AQUAFLEX_CONFIG_LOCATION);
                }
            }
            return _id;
        }
        #endregion

        #region -> monitoring calls
        /// <summary>
        /// This function checks the downloaded data against the users Critical, Warning & Re-Arm thresholds.
        /// if the critical or warning threshold has been reached, the station is queued for an alert unless one has already been sent
        /// </summary>
        /// <param name="data"></param>
        /// <param name="station"></param>
        private void ProcessMonitoringCriteria(DataBlock_FieldStationDownloadImmediate data, DataBlock_FieldStationDownloadImmediate station)
        {
            // Converts the reading in place on the shared data block; SensorData_ForAquaflex later
            // reads this converted value.
            data.AirTempValue = this.AirTempCorrection(data.AirTempValue);
            if(data.AirTempValue != 56)// 56 = sensor error fault
            {
                // Thresholds are re-read from the registry on every call, so changed settings
                // apply to the next station.
                Library.SystemEnviromentManager.RegistryManager _regManager = new Library.SystemEnviromentManager.RegistryManager();
                // The lower threshold only raises the fast-download flag and never queues an
                // alert.
                if (_regManager.LowerFrostThreshold != CONSTANTS.OFF)
                {
                    int _lower = this.StringToTemperature(_regManager.LowerFrostThreshold);
                    // -1 marks unparsable text, which is treated as off; 0 and negative
                    // thresholds apply.
                    if (_lower != -1)
                    {
                        if (data.AirTempValue <= _lower)
                        {
                            _doFastDownload = true;
                        }
                    }
                }
                // Critical is checked before warning and returns when met, so a station is queued
                // at most once per call and re-arm is skipped.
                if (_regManager.FrostThreshold_Critical != CONSTANTS.OFF)
                {
                    int _critical = this.StringToTemperature(_regManager.FrostThreshold_Critical);
                    if (_critical != -1)
                    {
                        if (data.AirTempValue <= _critical)
                        {
                            string _criticalMessage = "Station: " + station.StationName + " is equal or below the Critical threshold";
                            _doFastDownload = true;
                            station.IsCritical = true;
                            // The already-sent flag keeps a station from being queued again while
                            // it stays below the threshold.
                            if (station.CriticalAlarmSent)
                            {
                                _criticalMessage += " - an alert has already been sent";
                            }
                            else
                            {
                                _fieldStations.Add(station);
                                _criticalMessage += " - an alert will been sent";
                            }
                            _debugListener.WriteLine(_criticalMessage);
                            return;
                        }
                    }
                }
                // Reached only when critical is off, unparsable or not met; with warning "2" and
                // critical "0", a reading of 15 is queued as a warning and -5 as critical.
                if (_regManager.FrostThreshold_Warning != CONSTANTS.OFF)
                {
                    int _warning = this.StringToTemperature(_regManager.FrostThreshold_Warning);
                    if (_warning != -1)
                    {
                        if (data.AirTempValue <= _warning)
                        {
                            string _warningMessage = "Station: " + station.StationName + " is equal or below the Warning threshold";
                            _doFastDownload = true;
                            station.IsWarning = true;
                            if (station.WarningAlarmSent)
                            {
                                _warningMessage += " - an alert has already been sent";
                            }
                            else
                            {
                                _fieldStations.Add(station);
                                _warningMessage += " - an alert will been sent";
                            }
                            _debugListener.WriteLine(_warningMessage);
                            return;
                        }
                    }
                }
                // Reached only when neither alert threshold was met; readings at or above it call
                // the database re-arm update with both flags false.
                if (_regManager.FrostThreshold_ReArm != CONSTANTS.OFF)
                {
                    int _rearm = this.StringToTemperature(_regManager.FrostThreshold_ReArm);
                    if (_rearm != -1)
                    {
                        if (data.AirTempValue >= _rearm)
                        {
                            _dataBase.Update_FrostMonitor_ReArm(false, false, station.StationDatabaseID);
                            _debugListener.WriteLine("Station: " + station.StationName + " is equal or above the re-arm threshold");
                        }
                    }
                }
                // Meeting the upper threshold is only logged; the flag keeps the value set earlier
                // in this call.
                if (_regManager.UpperFrostThreshold != CONSTANTS.OFF)
                {
                    int _upper = this.StringToTemperature(_regManager.UpperFrostThreshold);
                    if (_upper != -1)
                    {
                        if (data.AirTempValue >= _upper)
                        {
                            _doFastDownload = _doFastDownload;
                            _debugListener.WriteLine("Station: " + station.StationName + " is equal or above the upper threshold");
                        }
                    }
                }
            }
        }
        #endregion

        #region -> IDisposable Members
        protected void Dispose(bool disposing)
        {
            // Disposes the listener found in the constructor; any exception, including one from a
            // null listener, is swallowed.
            try
            {
                this._debugListener.Dispose();
                GC.ReRegisterForFinalize(this);
            }
            catch
            {

            }
        }
        public void Dispose()
        {
            // Standard dispose pattern: release resources, then suppress finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
