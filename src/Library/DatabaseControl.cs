/*
 * Reads and writes two Jet databases through OleDb: a station database with one tblASHUnits row
 * per field station plus NetworkSettings rows, and an Aquaflex database with tblLocationConfig,
 * tblLocationData and tblDetail. The constructor builds a connection string for each from paths
 * held by the settings object. Each database method then opens its own connection, runs one
 * statement or a short sequence, and disposes it, so no connection is shared between calls. Row
 * data moves in and out as DataBlock_FieldStation, NetworkSettings, StationLastRecordTime and
 * ArrayLists of strings or string arrays. Values are bound with AddWithValue, which OleDb matches
 * to placeholders by position rather than by name. Most failures come back as new exceptions that
 * name the method; the Aquaflex methods route them through Error_Handle, which always throws, and
 * a few readers only print the error or swallow it.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using CyveVo.Library;
using System.Collections.Specialized;

namespace CyveVo.Library
{
    /// <summary>
    /// The object's only state is the two connection strings and the settings object, so one
    /// instance can serve any number of calls in sequence without setup beyond construction.
    /// </summary>
    public class DatabaseControl
    {
        /// <summary>
        /// Column names of tblASHUnits used as reader indexers. The SQL text further down spells
        /// the same names literally, so renaming a column means changing both these constants and
        /// those strings.
        /// </summary>
        const string _FIELD_STATION_DB_ID = "Id";
        const string _FIELD_STATION_NUMBER = "StationNumber";
        const string _FIELD_RADIO_ID = "RadioID";
        const string _FIELD_CONFIG_CRC = "ConfigCRC";
        const string _FIELD_LAST_RECORD_TIME = "LastRecordTime";
        const string _FIELD_USE_RECIPROCAL_ROUTE = "UseReciprocalRoute";
        const string _FIELD_ACTIVE = "Active";
        const string _FIELD_UP_TO_DATE = "UpToDate";
        const string _FIELD_AQUAFLEX_SERIAL_NUM1 = "AquaflexSN1";
        const string _FIELD_AQUAFLEX_SERIAL_NUM2 = "AquaflexSN2";
        const string _FIELD_BATTERY_VOLTAGE = "BatteryVoltage";
        const string _FIELD_BATTERY_OK = "BatteryOK";
        const string _FIELD_LOGGING_STARTED = "LoggingStarted";
        const string _FIELD_CHANNELS_IN_USE = "ChannelsInUse";
        const string _FIELD_CHANNEL = "Channel";
        const string _FIELD_CHANNEL_1 = "Channel1";
        const string _FIELD_CHANNEL_2 = "Channel2";
        const string _FIELD_CHANNEL_3 = "Channel3";
        const string _FIELD_CHANNEL_4 = "Channel4";
        const string _FIELD_CHANNEL_5 = "Channel5";
        const string _FIELD_CHANNEL_6 = "Channel6";
        const string _FIELD_CHANNEL_7 = "Channel7";
        const string _FIELD_CHANNEL_8 = "Channel8";
        const string _FIELD_CHANNEL_9 = "Channel9";
        const string _FIELD_CHANNEL_10 = "Channel10";
        const string _FIELD_CHANNEL_11 = "Channel11";
        const string _FIELD_CHANNEL_12 = "Channel12";
        const string _FIELD_CHANNEL_13 = "Channel13";
        const string _FIELD_CHANNEL_14 = "Channel14";
        const string _FIELD_CHANNEL_15 = "Channel15";
        const string _FIELD_CHANNEL_16 = "Channel16";
        const string _FIELD_PULSE_VOL_1 = "PulseInput1Volume";
        const string _FIELD_PULSE_VOL_2 = "PulseInput2Volume";
        const string _FIELD_PULSE_TYPE_1 = "PulseInput1Type";
        const string _FIELD_PULSE_TYPE_2 = "PulseInput2Type";
        const string _FIELD_STATION_NAME = "StationName";
        const string _FIELD_STATION_VERSION = "StationVersion";
        const string _FIELD_ANALOG_ZERO = "AnalogZero";
        const string _FIELD_ANALOG_MAX = "AnalogSlope";
        /// <summary>
        /// Sets both the TOP count of the history query in Create_AquaflexSensorData and the length
        /// of its two sample buffers, so the read loop can never index past the arrays whatever
        /// value is chosen here.
        /// </summary>
        const int _NUMBER_OF_SAMPLE_IN_AVERAGE = 40;
        const string _FIELD_WELL_SENSOR_DEPTH = "WellSensorDepth";
        const string _FIELD_P1_MAX_FLOW_RATE = "P1MaxFlowRate";
        const string _FIELD_P2_MAX_FLOW_RATE = "P2MaxFlowRate";
        const string _FIELD_RADIO_FIRMWARE_VERSION = "RadioFirmwareVersion";
        const string _FIELD_DOWNLOAD_INTERVAL = "DownloadInterval";
        const string _FIELD_AQUA_1_MAX = "Aqua1Max";
        const string _FIELD_AQUA_2_MAX = "Aqua2Max";
        const string _FIELD_AQUA_1_MIN = "Aqua1Min";
        const string _FIELD_AQUA_2_MIN = "Aqua2Min";
        const string _FIELD_ALARM_EMAIL = "AlarmEmail";
        const string _FIELD_ALARM_PHONE = "AlarmPhone";
        const string _FIELD_WELL_DEPTH_MAX = "WellDepthMax";
        const string _FIELD_ANALOG_MAX_VALUE = "AnalogMaxValue";
        const string _FIELD_ANALOG_MIN_VALUE = "AnalogMinValue";
        /// <summary>
        /// HydrologgerMax and HydrologgerMin are also written by Set_RouteErrorCount and read by
        /// Read_RouteFailCounts as the secondary and primary route failure counts, so those counts
        /// show up as Hydrologger limits in the station detail readers.
        /// </summary>
        const string _FIELD_HYDROLOGGER_MAX = "HydrologgerMax";
        const string _FIELD_HYDROLOGGER_MIN = "HydrologgerMin";
        const string _FIELD_LOGGING_INTERVAL = "LoggingInterval";
        const string _FIELD_IP_ADDRESS = "IPNumber";
        const string _FIELD_PORT_NUMBER = "Port";
        const string _FIELD_FROST_MONITOR = "FrostMonitor";
        const string COMMA_DELIMITER = ",";
        const string _GROUP = "GroupSel";

        const string _COMMENTS = "Comments";

        /// <summary>
        /// Supplies both database paths once, in the constructor; later changes to the settings
        /// reach the Aquaflex string only if SetAquaflexDatabasePath is assigned, and never reach
        /// the station string.
        /// </summary>
        SystemEnviromentManager.RegistryManager _systemSettings;

        /// <summary>
        /// Compared with OleDbException.ErrorCode in the two sensor-data inserts; a match makes
        /// those methods return 2 instead of raising an exception.
        /// </summary>
        const int _COM_HRESULT_DUPLICATE_RECORD = -2147467259;

        /// <summary>
        /// The only routeType values Set_RouteErrorCount acts on: PRIMARY_ROUTE writes
        /// HydrologgerMin and SECONDARY_ROUTE writes HydrologgerMax.
        /// </summary>
        public const int PRIMARY_ROUTE = 0;
        public const int SECONDARY_ROUTE = 1;

        /// <summary>
        /// Indexed by a sensor type number to build location names. It has 26 entries, 0 to 25,
        /// with empty labels at 0 to 3 and 9, so those types give a name with a blank label part.
        /// Any index above 25 throws IndexOutOfRangeException inside the callers' try blocks.
        /// </summary>
        public string[] _SENSOR_TYPES = new string[] {
										             "",
													 "",
													 "",
                                                     "",
													 "Air temperature",
													 "Pulse input 1",
													 "Pulse input 2",
													 "State input 1",
													 "State input 2",
													 "",
													 "State 1 immediate",
													 "State 2 immediate",
													 "Raingauge 1",
													 "Raingauge 2",
													 "Analog",
													 "Hydro Logger",
													 "Battery Voltage",
													 "Well Depth",
													 "Pulse input 3",
													 "Pulse input 4",
													 "State input 3",
													 "State input 4",
                                                     "SonTek Flow",
                                                     "SonTek Stage",
                                                     "SonTek Velocity",
                                                     "Air Force"};
		/// <summary>
		/// Both fields hold complete OleDb connection strings, not file paths; every database
		/// method builds a fresh OleDbConnection from one of them.
		/// </summary>
		string _aquaflex_db_conn = "";
		string _station_db_con = "";
		string _JET_OLEDB_CONNECTION = "Provider=Microsoft.Jet.OLEDB.4.0; data source=";
        public DatabaseControl()
        {
            // The settings object must be created first, because both connection strings below are
            // built from its paths.
            _systemSettings = new SystemEnviromentManager.RegistryManager();
			_station_db_con = _JET_OLEDB_CONNECTION + _systemSettings.StationDatabase;
			// The Aquaflex string has a password clause appended after the data source, so the
			// file is opened with that password while the station string has none.
			_aquaflex_db_conn = _JET_OLEDB_CONNECTION + _systemSettings.AquaflexDatabase + ";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;";

        }

        /// <summary>
        /// Only clears the settings reference. The object holds no open connection, so there is
        /// nothing else for the finalizer to release.
        /// </summary>
        ~DatabaseControl()
        {
            if (_systemSettings != null)
            {
                _systemSettings = null;
            }
        }

        /// <summary>
        /// The getter returns the full connection string, while the setter takes a bare file path
        /// and rebuilds the string with the provider and password clauses around it.
        /// </summary>
        public string SetAquaflexDatabasePath
        {
            get
            {
                return _aquaflex_db_conn;
            }
            set
            {
                _aquaflex_db_conn = _JET_OLEDB_CONNECTION + value + ";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;";
            }
        }

		/// <summary>
		/// Create a database reading entry into the Aquaflex database
		/// </summary>
		public int Create_AquaflexSensorData(int sensorType, string readingTime, double corner, double level, double temperature, int location_id, int soilType)
		{		
			// Returns the insert's row count, or 2 when the insert fails with the duplicate-record
			// code. Every other failure leaves as an exception, either directly or through
			// Error_Handle, which always throws, so -1 never reaches the caller.
			int records_affected = -1;
			//using conductivity correction:
			OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn);
			int i = 0;
			double diel = 0;
			double swc = 0;
			short connection = 0;

			double moisture = 0;
			double conductivity = 0;
			double[] dL = new double[_NUMBER_OF_SAMPLE_IN_AVERAGE];
			double[] cL = new double[_NUMBER_OF_SAMPLE_IN_AVERAGE];
			// Fetches at most 40 of this sensor's most recent MOISTURE_RAW and CONDUCTIVITY pairs,
			// newest first. sensorType is the value stored as SENSOR_ID, the same one the insert
			// below writes.
			string select = "select TOP " + _NUMBER_OF_SAMPLE_IN_AVERAGE.ToString() + " MOISTURE_RAW, CONDUCTIVITY FROM tblLocationData where SENSOR_ID = " + sensorType + " ORDER BY DATE_TIME DESC";
			OleDbCommand cmdSel = new OleDbCommand(select, conn);

			try
			{
				// If opening fails, for instance because the file is missing, control goes to the
				// catch, and Error_Handle turns the message into a user-facing exception before
				// anything is inserted.
				conn.Open();
				OleDbDataReader reader = cmdSel.ExecuteReader();

				// Stops at 40 rows even if more arrive; afterwards i holds the number of stored
				// samples, from 0 to 40, and later serves as the divisor base.
				while (reader.Read() && i < _NUMBER_OF_SAMPLE_IN_AVERAGE)
				{
					dL[i] = Convert.ToDouble(reader["MOISTURE_RAW"]);
					cL[i] = Convert.ToDouble(reader["CONDUCTIVITY"]);
					i++;
				}
				// The reader is closed inside the try because the finally only disposes the
				// command and connection.
				reader.Close();
				reader.Dispose();
			}
            catch (Exception e)
            {
                // Error_Handle never returns normally; the finally still runs first, so the
                // command and connection are disposed before the wrapped exception leaves the
                // method.
                Error_Handle(e.Message);
            }
			finally
			{
				cmdSel.Dispose();
				conn.Dispose();
			}

			//process off the average diel and conductivity:
			for (int j = 0; j < i; j++)
			{
				// Sums conductivity minus raw moisture over the stored samples. The new reading's
				// difference is added below and the total is divided by i + 1, so the average
				// covers the history plus the incoming reading. Example: stored differences 0.2
				// and 0.4 (i = 2) and a new reading with conductivity 1.5 and moisture 1.2 give
				// (0.2 + 0.4 + 0.3) / 3 = 0.3.
				diel = diel + (cL[j] - dL[j]);

			}
			// corner and level arrive scaled by 100: corner 2550 gives moisture 25.5 and level 150
			// gives conductivity 1.5. The same scaled-down values are what the insert stores in
			// MOISTURE_RAW and CONDUCTIVITY, so later calls average like with like.
			moisture = (corner / 100.0);
			conductivity = (level / 100.0);

			diel += (conductivity - moisture);
			// With no stored history i is 0, the divisor is 1, and diel is just the new reading's
			// conductivity minus moisture.
			diel /= (i + 1);

			//saturation fraction:
			if (soilType == 4)		//loam
			{
				// Soil type 4 takes the loam coefficients; every other value, including 0 or
				// unknown codes, takes the sandy branch. Both branches multiply a linear
				// correction on the averaged diel by a fourth-order polynomial in moisture.
				swc = (1.0 - (0.32 * (diel - 0.36))) * (1.7875 - 0.3674 * moisture + 0.01945 * Math.Pow(moisture, 2) + 0.0000512 * Math.Pow(moisture, 3) - 0.00001039 * Math.Pow(moisture, 4));
			}
			else										//sandy
			{
				swc = (1.0 - (0.3 * (diel - 0.3))) * (-2.282 + 0.6685 * moisture - 0.07623 * Math.Pow(moisture, 2) + 0.003813 * Math.Pow(moisture, 3) - 0.00006361 * Math.Pow(moisture, 4));
			}

			swc *= 100.0;
		
			// Clamped to 0 to 75 percent before being scaled by 100 again, so connection lies
			// between 0 and 7500 and always fits the Int16 that Convert.ToInt16 returns. For
			// example 0.2345 becomes 23.45 and then 2345. Without the clamp, a large polynomial
			// result could overflow the conversion.
			swc = Math.Max(swc, 0.0);
			swc = Math.Min(swc, 75.0);
			// Convert.ToInt16 rounds to the nearest integer rather than truncating, so 2345.6 is
			// stored as 2346.
			connection = Convert.ToInt16(swc * 100.0);

			try
			{
				// OleDb fills these placeholders by position, so the AddWithValue calls below must
				// stay in the same order as the VALUES list.
				string insert = "INSERT INTO tblLocationData (DATE_TIME, LOCATION_ID, SENSOR_ID, MOISTURE_RAW, CONDUCTIVITY, TEMPERATURE_RAW, VERSION, [CONNECTION]) " +
					"VALUES (@DATE_TIME, @LOCATION_ID, @SENSOR_ID, @MOISTURE_RAW,  @CONDUCTIVITY, @TEMPERATURE_RAW,  @VERSION, @CONNECTION)";

				// A new connection is needed because the first one was already disposed in the
				// earlier finally.
				conn = new OleDbConnection(_aquaflex_db_conn);
				conn.Open();
				OleDbCommand cmd = new OleDbCommand(insert, conn);

				// readingTime is parsed with Convert.ToDateTime using the current culture; a
				// string that will not parse raises FormatException, which falls to the last catch
				// and is rethrown as a connection error.
				cmd.Parameters.AddWithValue("@DATE_TIME", Convert.ToDateTime(readingTime));
				cmd.Parameters.AddWithValue("@LOCATION_ID", location_id);
				cmd.Parameters.AddWithValue("@SENSOR_ID", sensorType);
                cmd.Parameters.AddWithValue("@MOISTURE_RAW", corner / 100);
                cmd.Parameters.AddWithValue("@CONDUCTIVITY", level / 100);
                // temperature is divided by 10 as a double, so 215 is stored as 21.5, while
                // moisture and conductivity use the same divide-by-100 values as the average
                // above.
                cmd.Parameters.AddWithValue("@TEMPERATURE_RAW", temperature / 10);
				cmd.Parameters.AddWithValue("@VERSION", 4);
				cmd.Parameters.AddWithValue("@CONNECTION", connection);

				// Returns 1 for a normal insert; that value is what callers see unless the
				// duplicate branch below replaces it.
				records_affected = cmd.ExecuteNonQuery();

				cmd.Dispose();

			}
			catch (OleDbException e)
			{
				//-2147467259 this is the error number for duplicate value in access, ignore it
				if (e.ErrorCode == _COM_HRESULT_DUPLICATE_RECORD)
				{
					// 2 stands in for a skipped duplicate: the reading is not stored again and
					// callers get 2 instead of 1 with no exception.
					records_affected = 2;
				}
				else
				{
                    Error_Handle(e.Message);

				}

			}
            catch (InvalidOperationException eIO)
            {
                Error_Handle(eIO.Message);
            }
			catch (Exception einfo)
			{
				// Anything not handled above, such as a bad date string, is rethrown with its
				// original message appended.
				throw new Exception("Error: Failed to create a database connection. \n" + einfo.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return records_affected;

		}

		/// <summary>
		/// Create a non Aquaflex sensor reading
		/// </summary>
		public int Create_OtherSensorData(int stationNum, int location_id, int sensorType, string readingTime, double corner)
		{
			// Stores one raw value per row for sensors that are not Aquaflex probes. SENSOR_ID
			// receives stationNum, and sensorType only selects the air-temperature scaling.
			// Returns the row count or 2 for the duplicate-record code; every other failure is
			// thrown through Error_Handle.
			int records_affected = -1;

			OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn);

			

			try
			{
				
				conn.Open();
				// No space separates ")" and "VALUES" in the concatenated text; the provider
				// accepts the statement as written, so the two pieces must stay in this order.
				OleDbCommand cmd = new OleDbCommand("INSERT INTO tblLocationData (DATE_TIME, LOCATION_ID, SENSOR_ID, MOISTURE_RAW, VERSION)" +
				"VALUES (@DATE_TIME, @LOCATION_ID, @SENSOR_ID, @MOISTURE_RAW, @VERSION)", conn);
				cmd.Parameters.AddWithValue("@DATE_TIME", Convert.ToDateTime(readingTime));
				cmd.Parameters.AddWithValue("@LOCATION_ID", location_id);
				cmd.Parameters.AddWithValue("@SENSOR_ID", stationNum);
				
				// Air temperature is divided by 10 before storing, so 215 becomes 21.5; every
				// other sensor value is stored unchanged.
				if (sensorType == CONSTANTS.AQUAFLEX_SENSOR_TYPE_AIR_TEMP)		//is air
				{
					cmd.Parameters.AddWithValue("@MOISTURE_RAW", corner / 10);
				}
				else
				{
					cmd.Parameters.AddWithValue("@MOISTURE_RAW", corner);
				}
				
				cmd.Parameters.AddWithValue("@VERSION", 4);

				// Runs on the connection opened above; the finally disposes it whether the insert
				// succeeds or fails.
				records_affected = cmd.ExecuteNonQuery();

				cmd.Dispose();
			}
			catch (OleDbException e)
			{
				//-2147467259 this is the error number for duplicate value in access, ignore it
				if (e.ErrorCode == _COM_HRESULT_DUPLICATE_RECORD)
				{
					records_affected = 2;
				}
				else
				{
					Error_Handle(e.Message);
				}

			}
            catch (InvalidOperationException eIO)
            {
                Error_Handle(eIO.Message);
            }
			catch (Exception e)
			{
				Error_Handle(e.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return records_affected;

		}
		
		public int Create_LocationConfig_Aquaflex(int serialNumber, string stationName)
		{
			// Inserts a tblLocationConfig row with fixed defaults and, when exactly one row was
			// inserted, returns that location's LOCATION_ID looked up by serial number. If the
			// lookup finds no row, the insert count 1 comes back unchanged; any other insert count
			// is also returned as is.
			int records_affected = -1;
			
			OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn);
			try
			{
				
				conn.Open();
				// Parameters below are added in the same order as this column list, which OleDb
				// needs because it matches them by position.
				OleDbCommand cmd = new OleDbCommand("INSERT INTO tblLocationConfig ("+
													"LOCATION_NAME, "+
													"DEPTH, " +
													"DATE_TIME, " +
													"SENSOR_ID, " +
													"METER_ID, " +
													"SOIL_TYPE_ID, " +
													"CAL_TYPE, " +
													"CAL_READING_1, " +
													"CAL_READING_2, " +
													"CAL_DISPLAY_1, " +
													" CAL_DISPLAY_2, " +
													"FILL_LINE_VALUE_1, " +
													"FILL_LINE_COMMENT_1, " +
													"FILL_LINE_ENABLED_1, " +
													"FILL_LINE_VALUE_2, " +
													"FILL_LINE_COMMENT_2, " +
													"FILL_LINE_ENABLED_2, " +
													"Type) " +
													"VALUES (@LOCATION_NAME, @DEPTH, "+
													"@DATE_TIME, @SENSOR_ID, @METER_ID, @SOIL_TYPE_ID, "+
													"@CAL_TYPE, @CAL_READING_1, @CAL_READING_2, "+
													"@CAL_DISPLAY_1, @CAL_DISPLAY_2, "+
													"@FILL_LINE_VALUE_1, @FILL_LINE_COMMENT_1, @FILL_LINE_ENABLED_1, "+
													"@FILL_LINE_VALUE_2, @FILL_LINE_COMMENT_2, @FILL_LINE_ENABLED_2, @Type)", conn);

				// A null name falls back to "Sensor " plus the serial, so serial 1234 gives
				// "Sensor 1234"; an empty string is stored as it is.
				if (stationName != null)
				{
					cmd.Parameters.AddWithValue("@LOCATION_NAME", stationName);
				}
				else
				{
					cmd.Parameters.AddWithValue("@LOCATION_NAME", "Sensor " + serialNumber);
				}
				
				cmd.Parameters.AddWithValue("@DEPTH", 0.0);
				// The row is dated today at midnight local time, not at the moment of creation.
				cmd.Parameters.AddWithValue("@DATE_TIME", DateTime.Now.Date);
				cmd.Parameters.AddWithValue("@SENSOR_ID", serialNumber);
				cmd.Parameters.AddWithValue("@METER_ID", 0);
				cmd.Parameters.AddWithValue("@SOIL_TYPE_ID", 1);
				cmd.Parameters.AddWithValue("@CAL_TYPE", 1);
				// Calibration points map reading 0 to display 0 and reading 100 to display 100,
				// and the two fill lines at 20 and 10 are created disabled.
				cmd.Parameters.AddWithValue("@CAL_READING_1", 0.0);
				cmd.Parameters.AddWithValue("@CAL_READING_2", 100.0);
				cmd.Parameters.AddWithValue("@CAL_DISPLAY_1", 0.0);
				cmd.Parameters.AddWithValue("@CAL_DISPLAY_2", 100.0);
				cmd.Parameters.AddWithValue("@FILL_LINE_VALUE_1", 20.0);
				cmd.Parameters.AddWithValue("@FILL_LINE_COMMENT_1", "Level A");
				cmd.Parameters.AddWithValue("@FILL_LINE_ENABLED_1", false);
				cmd.Parameters.AddWithValue("@FILL_LINE_VALUE_2", 10.0);
				cmd.Parameters.AddWithValue("@FILL_LINE_COMMENT_2", "Level B");
				cmd.Parameters.AddWithValue("@FILL_LINE_ENABLED_2", false);
				cmd.Parameters.AddWithValue("@Type", 1);
				

				// Only a count of exactly 1 triggers the LOCATION_ID lookup; any other count is
				// what the method returns.
				records_affected = cmd.ExecuteNonQuery();
			
				if(records_affected == 1)
				{
					// The insert command is reused for the lookup, with the serial concatenated
					// into the text as an integer.
					cmd.CommandText = "select LOCATION_ID from tblLocationConfig where SENSOR_ID = " + serialNumber;
					OleDbDataReader reader = cmd.ExecuteReader();
					try
					{
						while (reader.Read())
						{
							// If several rows share the serial, the last one read decides the
							// LOCATION_ID returned.
							records_affected = Convert.ToInt32(reader["LOCATION_ID"]);
						}
					}
					finally
					{
						if (reader != null)
							reader.Dispose();
					}
				}
				cmd.Dispose();

			}
			catch(OleDbException eOle)
			{
				// Any OleDbException, not only a key violation, is reported as "duplicate
				// records"; the provider's own message goes only to the console.
				Console.Write(eOle.Message);

				// This exception is not caught by the general catch below, because catch clauses
				// of the same try do not cover one another, so callers see "duplicate records"
				// unwrapped.
				throw new Exception("duplicate records");
			}
			catch(Exception einfo)
			{
				throw new Exception("Error in Create_LocationConfig_Aquaflex: Failed to create a database connection.\r\n" +einfo.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return records_affected;
		}

		public int Create_LocationConfig_NonAquaflex(int stationNumber, string stationName, int sensorType)
		{
			// Inserts a minimal tblLocationConfig row for one station sensor and returns its
			// LOCATION_ID, found by SENSOR_ID and Type, or the raw row count if the insert did not
			// affect exactly one row.
			string insert = "INSERT INTO tblLocationConfig (" +
				"LOCATION_NAME, " +
				"DATE_TIME, " +
				"SENSOR_ID, " +
				"Type)" +
				"VALUES (@LOCATION_NAME, " +
				"@DATE_TIME, @SENSOR_ID, @TYPE)";
			int records_affected = -1;
			// The using blocks dispose the command and connection even when the catches rethrow.
			using (OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn))
			{
				using (OleDbCommand cmd = new OleDbCommand(insert, conn))
				{

					try
					{
						conn.Open();

						if (stationName != null)
						{
							// Name is the station name, a space, then the type label: "North" with
							// type 5 gives "North Pulse input 1"; a null name for station 12 with
							// type 14 gives "Station 12 Analog".
							cmd.Parameters.AddWithValue("@LOCATION_NAME", stationName + " " + _SENSOR_TYPES[sensorType]);
						}
						else
						{
							cmd.Parameters.AddWithValue("@LOCATION_NAME", "Station " + stationNumber.ToString() + " " + _SENSOR_TYPES[sensorType]);
						}
						cmd.Parameters.AddWithValue("@DATE_TIME", DateTime.Now.Date);
						cmd.Parameters.AddWithValue("@SENSOR_ID", stationNumber);
						cmd.Parameters.AddWithValue("@TYPE", sensorType);


						// A duplicate key or any other provider error lands in the OleDbException
						// catch and is reported as "duplicate records".
						records_affected = cmd.ExecuteNonQuery();

						if (records_affected == 1)
						{
							// With several rows for the same station and type, the last one read
							// supplies the returned LOCATION_ID.
							cmd.CommandText = "select LOCATION_ID from tblLocationConfig where SENSOR_ID = " + stationNumber + " and Type = " + sensorType;
							OleDbDataReader reader = cmd.ExecuteReader();
							try
							{
								while (reader.Read())
								{
									records_affected = Convert.ToInt32(reader["LOCATION_ID"]);

								}
							}
							finally
							{
								if (reader != null)
									reader.Dispose();
							}
						}

					}
					catch (OleDbException)
					{
						throw new Exception("duplicate records");
					}
					catch (Exception einfo)
					{
						throw new Exception("Error: Failed to create a database connection.\r\n" + einfo.Message);
					}
				}
			}
			return records_affected;

		}

        public int Create_LocationConfig_NonAquaflex_MeterID(int stationNumber, string stationName, int sensorType, int cyvevoSensorID, int sensorNameID)
        {
            // Same flow as Create_LocationConfig_NonAquaflex, but it also stores cyvevoSensorID in
            // METER_ID and takes the name label from sensorNameID, which may differ from the Type
            // written; the follow-up lookup matches SENSOR_ID and METER_ID.
            int records_affected = -1;
            string insert = "INSERT INTO tblLocationConfig (" +
                "LOCATION_NAME, " +
                "DATE_TIME, " +
                "SENSOR_ID, " +
                "Type, " +
                "METER_ID) " +
                "VALUES (@LOCATION_NAME, " +
                "@DATE_TIME, @SENSOR_ID, @TYPE, @METER_ID)";
            using (OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn))
            {
                using (OleDbCommand cmd = new OleDbCommand(insert, conn))
                {

                    try
                    {
                        conn.Open();

                        if (stationName != null)
                        {
                            // Here the label comes first, so sensorNameID 5 with name "North"
                            // gives "Pulse input 1 North", while the null-name form keeps "Station
                            // 12 Pulse input 1".
                            cmd.Parameters.AddWithValue("@LOCATION_NAME", _SENSOR_TYPES[sensorNameID] + " " + stationName);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@LOCATION_NAME", "Station " + stationNumber.ToString() + " " + _SENSOR_TYPES[sensorNameID]);
                        }
                        cmd.Parameters.AddWithValue("@DATE_TIME", DateTime.Now.Date);
                        cmd.Parameters.AddWithValue("@SENSOR_ID", stationNumber);
                        cmd.Parameters.AddWithValue("@TYPE", sensorType);
                        cmd.Parameters.AddWithValue("@METER_ID", cyvevoSensorID);

                        records_affected = cmd.ExecuteNonQuery();

                        if (records_affected == 1)
                        {
                            // Matching on METER_ID rather than Type lets two rows of the same Type
                            // on one station be told apart by their sensor ID.
                            cmd.CommandText = "select LOCATION_ID from tblLocationConfig where SENSOR_ID = " + stationNumber + " and METER_ID = " + cyvevoSensorID;
                            OleDbDataReader reader = cmd.ExecuteReader();
                            try
                            {
                                while (reader.Read())
                                {
                                    records_affected = Convert.ToInt32(reader["LOCATION_ID"]);

                                }
                            }
                            finally
                            {
                                if (reader != null)
                                    reader.Dispose();
                            }
                        }

                    }
                    catch (OleDbException)
                    {
                        throw new Exception("duplicate records");
                    }
                    catch (Exception einfo)
                    {
                        throw new Exception("Error in Create_LocationConfig_NonAquaflex_MeterID: Failed to create a database connection.\r\n" + einfo.Message);
                    }
                }
            }
            return records_affected;

        }

		/// <summary>
		/// return the location configuration from the Aquaflex Database - used when updating
		/// </summary>
		public int Read_AquaflexConfigLocation(int sensor_ID, 
											string stationName, 
											int sensorType, 
											ref int soilType)
		{
			
			// Only rows with METER_ID below 15 match. The method returns the LOCATION_ID of the
			// last matching row, or -1 when none match. soilType receives that row's SOIL_TYPE_ID
			// and keeps the caller's value when nothing matches.
			string select = "select LOCATION_ID, SOIL_TYPE_ID, LOCATION_NAME" +
								" from tblLocationConfig where SENSOR_ID = "+ sensor_ID + 
								" and Type = " + sensorType + 
								" and meter_id < 15";

			string updateLocation = "UPDATE tblLocationConfig SET LOCATION_NAME = @new_stationName "+
								"WHERE LOCATION_ID = @loc_id";

			// -1 is the only result that signals no match, because every exception goes through
			// Error_Handle and is rethrown.
			int location_id = -1;
			string locationName = null;
			OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn);
			OleDbCommand cmd = new OleDbCommand(select, conn);

			OleDbCommand cmdUpdate = new OleDbCommand(updateLocation, conn);

			OleDbDataReader reader;

			try
			{
				conn.Open();
				// The update command shares this connection; the reader is closed below before
				// that command runs.
				reader = cmd.ExecuteReader();

				while(reader.Read())
				{
					// soilType is written on every row read, so with several matches it ends as
					// the last row's value, consistent with location_id.
					location_id = Convert.ToInt32(reader["LOCATION_ID"]);
					soilType = Convert.ToInt32(reader["SOIL_TYPE_ID"]);
					locationName = Convert.ToString(reader["LOCATION_NAME"]);
				}

				reader.Close();
				reader.Dispose();

				//if the station from the aquaflex database doesn't have a name
				//then re-assign it if the FieldStation database has stored a name
				if (stationName != "" && locationName == "")
				{
					// Runs only when a row was found with an empty stored name and the caller has
					// a non-empty name. locationName stays null when nothing matched, and null is
					// not equal to "", so no update is tried for location -1. A NULL LOCATION_NAME
					// reads as "" through Convert.ToString, so it is renamed too.
					cmdUpdate.Parameters.AddWithValue("@new_stationName", stationName);
					cmdUpdate.Parameters.AddWithValue("@loc_id", location_id);

					// The new name is the caller's stationName alone, without a sensor type label.
					cmdUpdate.ExecuteNonQuery();
				}

			}

            catch (Exception e)
            {
                // Error_Handle always throws, so a read or rename failure never looks like a plain
                // -1 result.
                Error_Handle(e.Message);
            }

			finally
			{
				cmdUpdate.Dispose();
				cmd.Dispose();
				conn.Dispose();
			}

			return location_id;
		}

        public int Read_AquaflexConfigLocation_MeterID(int sensor_ID, 
                                            string stationName, 
                                            int sensorType, 
                                            ref int soilType)
        {

            // Matches on SENSOR_ID and METER_ID, with sensorType used as the meter ID and no limit
            // like the < 15 of the other lookup. sensorType also indexes _SENSOR_TYPES for the
            // rename, so a value above 25 fails once a rename is needed.
            string select = "select LOCATION_ID, SOIL_TYPE_ID, LOCATION_NAME" +
                                " from tblLocationConfig where SENSOR_ID = " + sensor_ID +
                                " and METER_ID = " + sensorType;

            string updateLocation = "UPDATE tblLocationConfig SET LOCATION_NAME = @new_stationName " +
                                "WHERE LOCATION_ID = @loc_id";

            int location_id = -1;
            string locationName = null;
            using (OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn))
            {
                using (OleDbCommand cmd = new OleDbCommand(select, conn))
                {
                    // conn.Open and ExecuteReader sit outside the try, so a missing file or bad
                    // path surfaces as the provider's own exception instead of through
                    // Error_Handle.
                    conn.Open();
                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        try
                        {
                            // Last matching row wins for location_id, soilType and locationName
                            // alike.
                            while (reader.Read())
                            {
                                location_id = Convert.ToInt32(reader["LOCATION_ID"]);
                                soilType = Convert.ToInt32(reader["SOIL_TYPE_ID"]);
                                locationName = Convert.ToString(reader["LOCATION_NAME"]);
                            }
                            // The rename runs while the reader is still open on the same
                            // connection. The new name puts the label first, so sensorType 14 with
                            // name "North" gives "Analog North".
                            using (OleDbCommand cmdUpdate = new OleDbCommand(updateLocation, conn))
                            {
                                if (stationName != "" && locationName == "")
                                {
                                    cmdUpdate.Parameters.AddWithValue("@new_stationName", _SENSOR_TYPES[sensorType] + " " + stationName);
                                    cmdUpdate.Parameters.AddWithValue("@loc_id", location_id);
                                    cmdUpdate.ExecuteNonQuery();
                                }

                            }
                        }
                        catch (Exception e)
                        {
                            Error_Handle(e.Message);
                        }
                    }
                }
            }
            return location_id;
        }

        /// <summary>
        /// return the database version of the Aquaflex
        /// </summary>
        public string Read_AquaflexDatabaseVersion()
        {
            // tblDetail is read as a single-row table: with several rows the last one read wins,
            // and "" comes back when the table is empty.
            string select = "Select VERSION_NUMBER From tblDetail";
            string version_number = "";

            OleDbConnection conn = new OleDbConnection(_aquaflex_db_conn);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // The first column is taken by position and converted with ToString, so a NULL
                    // version also yields "".
                    version_number = reader[0].ToString();
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                Error_Handle(e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return version_number;
        }

        /// <summary>
        /// Never returns: every branch throws. Known message fragments select a short message and
        /// attach an inner exception whose message is an EXCEPTION_MESSAGES code, one for a file
        /// that cannot be found and one shared by authentication failure and a missing connection
        /// string; anything else keeps the provider's text.
        /// </summary>
        private void Error_Handle(string message)
        {
            if (message.Contains("Could not find file"))
            {
                // The substring checks depend on the provider's English message text; a different
                // wording falls through to the generic branch, which has no inner code.
                throw new Exception("Failed to create a database connection" + System.Environment.NewLine + message, new Exception(EXCEPTION_MESSAGES.ERROR_CODE_CAN_NOT_FIND_DATABASE));
            }
            else if (message.Contains("DB_SEC_E_AUTH_FAILED(0x80040E4D)"))
            {
                throw new Exception("Failed to create a database connection" + System.Environment.NewLine + "No valid database connection provided", new Exception(EXCEPTION_MESSAGES.ERROR_CODE_FAILED_CONNECTION));
            }
            else if (message.Contains("The ConnectionString property has not been initialized"))
            {
                throw new Exception("Failed to create a database connection" + System.Environment.NewLine + "No valid database connection provided", new Exception(EXCEPTION_MESSAGES.ERROR_CODE_FAILED_CONNECTION));
            }
            else
            {
                throw new Exception("Failed to create a database connection" + System.Environment.NewLine + message);
            }            
        }

        /// <summary>
        /// Add a default field station to the database table tblASHUnits
        /// </summary>
        internal int Create_ActiveFieldStationDefault(string radioID, string stationName, string ip_address, int port_num)
        {

            // Adds a station row known only by radio ID: StationNumber 0, active, not up to date,
            // battery OK, logging not started, both pulse inputs zero and an empty group. Returns
            // the inserted row count; any failure is rethrown with the method name.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd;
            string insert = "INSERT into tblASHUnits (RadioID, StationNumber, Active, UpToDate, BatteryOK," +
                " LoggingStarted, PulseInput1Volume, PulseInput2Volume, PulseInput1Type, PulseInput2Type, StationName, IPNumber, Port,GroupSel) " +
                "VALUES (@radioID, @StationNumber, @Active, @UpToDate, @BatteryOK, " +
                "@LoggingStarted, @PulseInput1Volume, @PulseInput2Volume, @PulseInput1Type, @PulseInput2Type, @stationName, @ip, @port,@GroupSel)";

            try
            {
                conn.Open();
                // The command is created after Open, so a connection failure skips straight to the
                // catch and the command is never built.
                cmd = new OleDbCommand(insert, conn);

                cmd.Parameters.AddWithValue("@radioID", radioID);
                cmd.Parameters.AddWithValue("@StationNumber", 0);
                cmd.Parameters.AddWithValue("@Active", true);
                cmd.Parameters.AddWithValue("@UpToDate", false);
                cmd.Parameters.AddWithValue("@BatteryOK", true);
                cmd.Parameters.AddWithValue("@LoggingStarted", false);
                cmd.Parameters.AddWithValue("@PulseInput1Volume", 0);
                cmd.Parameters.AddWithValue("@PulseInput2Volume", 0);
                cmd.Parameters.AddWithValue("@PulseInput1Type", 0);
                cmd.Parameters.AddWithValue("@PulseInput2Type", 0);
                cmd.Parameters.AddWithValue("@stationName", stationName);
                cmd.Parameters.AddWithValue("@ip", ip_address);
                cmd.Parameters.AddWithValue("@port", port_num);
                // GroupSel is stored as "" rather than NULL; the readers turn either into ""
                // through ToString.
                cmd.Parameters.AddWithValue("@GroupSel", "");
                records_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Create_ActiveFieldStationDefault : Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;

        }

        /// <summary>
        /// Add a default field station to the database table tblASHUnits
        /// </summary>
        internal int Create_ActiveFieldStationDefault(string radioID, string stationName, string ip_address, int port_num, NetworkSettings ns)
        {
            // Same defaults as the first overload, plus NetworkName and NetworkCode from ns; the
            // address and port still come from the separate arguments, not from ns.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd;
            string insert = "INSERT into tblASHUnits (RadioID, StationNumber, Active, UpToDate, BatteryOK," +
                " LoggingStarted, PulseInput1Volume, PulseInput2Volume, PulseInput1Type, PulseInput2Type, StationName,NetworkName, NetworkCode, IPNumber, Port,GroupSel) " +
                "VALUES (@radioID, @StationNumber, @Active, @UpToDate, @BatteryOK, " +
                "@LoggingStarted, @PulseInput1Volume, @PulseInput2Volume, @PulseInput1Type, @PulseInput2Type, @stationName, @netname, @netcode, @ip, @port,@GroupSel)";

            try
            {
                conn.Open();
                cmd = new OleDbCommand(insert, conn);

                cmd.Parameters.AddWithValue("@radioID", radioID);
                cmd.Parameters.AddWithValue("@StationNumber", 0);
                cmd.Parameters.AddWithValue("@Active", true);
                cmd.Parameters.AddWithValue("@UpToDate", false);
                cmd.Parameters.AddWithValue("@BatteryOK", true);
                cmd.Parameters.AddWithValue("@LoggingStarted", false);
                cmd.Parameters.AddWithValue("@PulseInput1Volume", 0);
                cmd.Parameters.AddWithValue("@PulseInput2Volume", 0);
                cmd.Parameters.AddWithValue("@PulseInput1Type", 0);
                cmd.Parameters.AddWithValue("@PulseInput2Type", 0);
                cmd.Parameters.AddWithValue("@stationName", stationName);
                cmd.Parameters.AddWithValue("@netname", ns.NetworkName);
                cmd.Parameters.AddWithValue("@netcode", ns.NetworkCodeNumber);
                cmd.Parameters.AddWithValue("@ip", ip_address);
                cmd.Parameters.AddWithValue("@port", port_num);
                cmd.Parameters.AddWithValue("@GroupSel", "");
                records_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Create_ActiveFieldStationDefault: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;

        }



		/// <summary>
		/// Add a default field station to the database table tblASHUnits
		/// </summary>
		internal int Create_ActiveFieldStationDefault(string radioID, string stationName, NetworkSettings ns)
		{

			// This form takes the address and port from ns as well, so ns must already carry them
			// before the call.
			int records_affected = -1;
			OleDbConnection conn = new OleDbConnection(_station_db_con);
			OleDbCommand cmd;
			string insert = "INSERT into tblASHUnits (RadioID, StationNumber, Active, UpToDate, BatteryOK," +
				" LoggingStarted, PulseInput1Volume, PulseInput2Volume, PulseInput1Type, PulseInput2Type, StationName, NetworkName, NetworkCode, IPNumber, Port,GroupSel) " +
				"VALUES (@radioID, @StationNumber, @Active, @UpToDate, @BatteryOK, " +
				"@LoggingStarted, @PulseInput1Volume, @PulseInput2Volume, @PulseInput1Type, @PulseInput2Type, @stationName, @netname, @netcode, @ip, @port,@GroupSel)";

			try
			{
				conn.Open();
				// Parameter order below follows the column list one for one, which OleDb requires
				// because it binds by position.
				cmd = new OleDbCommand(insert, conn);

				cmd.Parameters.AddWithValue("@radioID", radioID);
				cmd.Parameters.AddWithValue("@StationNumber", 0);
				cmd.Parameters.AddWithValue("@Active", true);
				cmd.Parameters.AddWithValue("@UpToDate", false);
				cmd.Parameters.AddWithValue("@BatteryOK", true);
				cmd.Parameters.AddWithValue("@LoggingStarted", false);
				cmd.Parameters.AddWithValue("@PulseInput1Volume", 0);
				cmd.Parameters.AddWithValue("@PulseInput2Volume", 0);
				cmd.Parameters.AddWithValue("@PulseInput1Type", 0);
				cmd.Parameters.AddWithValue("@PulseInput2Type", 0);
				cmd.Parameters.AddWithValue("@stationName", stationName);
				cmd.Parameters.AddWithValue("@netname", ns.NetworkName);
				cmd.Parameters.AddWithValue("@netcode", ns.NetworkCodeNumber);
				cmd.Parameters.AddWithValue("@ip", ns.IPAddress);
				cmd.Parameters.AddWithValue("@port", ns.PortNumber);
				cmd.Parameters.AddWithValue("@GroupSel", "");
			
				records_affected = cmd.ExecuteNonQuery();

				cmd.Dispose();
			}
			catch (Exception e)
			{
				throw new Exception("Error in Create_ActiveFieldStationDefault: Failed to create a database connection.\r\n" + e.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return records_affected;

		}
        
		/// <summary>
		/// Create a provision field station which will be awaiting download and provisioning details
		/// </summary>
        internal int Provision_FieldStation(string stationName, string comments)
        {
            // Creates an inactive row with no RadioID and Download false. The frost-monitor and
            // last-record-time queries both require Active = True and Download = True, so they
            // skip this row until another update sets those flags.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd;
            // Comments is part of this insert; the default-station inserts above do not write it.
            string insert = "INSERT into tblASHUnits (Download, StationNumber, Active, UpToDate, BatteryOK," +
                " LoggingStarted, PulseInput1Volume, PulseInput2Volume, PulseInput1Type, PulseInput2Type, StationName, GroupSel, Comments) " +
                "VALUES (@Download, @StationNumber, @Active, @UpToDate, @BatteryOK, " +
                "@LoggingStarted, @PulseInput1Volume, @PulseInput2Volume, @PulseInput1Type, @PulseInput2Type, @stationName,@GroupSel,@Comments)";

            try
            {
                conn.Open();
                cmd = new OleDbCommand(insert, conn);
                cmd.Parameters.AddWithValue("@StationNumber", 0);
                cmd.Parameters.AddWithValue("@Download", false);
                cmd.Parameters.AddWithValue("@Active", false);
                cmd.Parameters.AddWithValue("@UpToDate", false);
                cmd.Parameters.AddWithValue("@BatteryOK", true);
                cmd.Parameters.AddWithValue("@LoggingStarted", false);
                cmd.Parameters.AddWithValue("@PulseInput1Volume", 0);
                cmd.Parameters.AddWithValue("@PulseInput2Volume", 0);
                cmd.Parameters.AddWithValue("@PulseInput1Type", 0);
                cmd.Parameters.AddWithValue("@PulseInput2Type", 0);
                cmd.Parameters.AddWithValue("@stationName", stationName);
                cmd.Parameters.AddWithValue("@GroupSel", "");
                cmd.Parameters.AddWithValue("@Comments", comments);

                records_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Provision_FieldStation: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;

        }


        /// <summary>
        /// When polling the radio, if there is no identical Network Code and RadioID in the
        /// database, a new entry is made in the database, with these defaults
        /// </summary>
        internal int Create_ActiveFieldStation(DataBlock_FieldStation fieldStation)
        {
            // Inserts a full row from a polled station block, with Active true and UpToDate false.
            // Text fields are filled before binding: a null StationName becomes "Station " plus
            // the radio ID, and null RadioFirmwareVersion, GroupSel and Comments are replaced with
            // "" on the caller's object itself, not only in the row.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd;
            // 42 columns and 42 placeholders; because binding is positional, any column added here
            // needs its AddWithValue call in the same place below.
            string insert = "INSERT INTO tblASHUnits (StationNumber, RadioID,  ConfigCRC, Active, UpToDate, AquaflexSN1, AquaflexSN2, BatteryVoltage, BatteryOK, LoggingStarted, ChannelsInUse, Channel1, Channel2, Channel3, Channel4, Channel5, Channel6, Channel7, Channel8, Channel9, Channel10, Channel11, Channel12, Channel13, Channel14, Channel15, Channel16, PulseInput1Volume, PulseInput2Volume, PulseInput1Type, PulseInput2Type, StationName, StationVersion, AnalogZero, AnalogSlope, IPNumber, Port, WellSensorDepth, RadioFirmwareVersion, LoggingInterval,GroupSel,Comments)" +
                "VALUES (@StationNumber, @RadioID, @ConfigCRC, @Active, @UpToDate, @AquaflexSN1, @AquaflexSN2, @BatteryVoltage, @BatteryOK, @LoggingStarted, @ChannelsInUse, @Channel1, @Channel2, @Channel3, @Channel4, @Channel5, @Channel6, @Channel7, @Channel8, @Channel9, @Channel10, @Channel11, @Channel12, @Channel13, @Channel14, @Channel15, @Channel16, @PulseInput1Volume, @PulseInput2Volume, @PulseInput1Type, @PulseInput2Type, @StationName, @StationVersion, @AnalogZero, @AnalogSlope, @IPNumber, @Port, @WellSensorDepth, @RadioFirmwareVersion, @LoggingInterval,@GroupSel,@Comments)";
            try
            {
                conn.Open();
                cmd = new OleDbCommand(insert, conn);
                cmd.Parameters.AddWithValue("@StationNumber", fieldStation.StationNumber);
                cmd.Parameters.AddWithValue("@RadioID", fieldStation.RadioID);
                cmd.Parameters.AddWithValue("@ConfigCRC", fieldStation.ConfigCRC);
                cmd.Parameters.AddWithValue("@Active", true);
                cmd.Parameters.AddWithValue("@UpToDate", false);
                cmd.Parameters.AddWithValue("@AquaflexSN1", fieldStation.AquaflexSN1);
                cmd.Parameters.AddWithValue("@AquaflexSN2", fieldStation.AquaflexSN2);
                cmd.Parameters.AddWithValue("@BatteryVoltage", fieldStation.BatteryVoltage);
                cmd.Parameters.AddWithValue("@BatteryOK", fieldStation.BatteryOK);
                cmd.Parameters.AddWithValue("@LoggingStarted", fieldStation.LoggingStarted);
                cmd.Parameters.AddWithValue("@ChannelsInUse", fieldStation.ChannelsInUse);
                int i = 0;
                // Channels are added as @Channel1, @Channel2 and so on in array order. The
                // statement has 16 channel placeholders and OleDb binds by position, so Channels
                // must hold exactly 16 values for the pulse and later parameters to land in their
                // columns.
                foreach (int aquaflexID in fieldStation.Channels)
                {
                    i++;
                    cmd.Parameters.AddWithValue("@Channel" + i.ToString(), aquaflexID);
                }
                cmd.Parameters.AddWithValue("@PulseInput1Volume", fieldStation.PulseInput1Vol);
                cmd.Parameters.AddWithValue("@PulseInput2Volume", fieldStation.PulseInput2Vol);
                cmd.Parameters.AddWithValue("@PulseInput1Type", fieldStation.PulseInput1Type);
                cmd.Parameters.AddWithValue("@PulseInput2Type", fieldStation.PulseInput2Type);
                if (fieldStation.StationName != null)
                {
                    cmd.Parameters.AddWithValue("@StationName", fieldStation.StationName);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@StationName", "Station " + fieldStation.RadioID);
                }
                cmd.Parameters.AddWithValue("@StationVersion", fieldStation.StationVersion);
                cmd.Parameters.AddWithValue("@AnalogZero", fieldStation.AnalogZero);
                cmd.Parameters.AddWithValue("@AnalogSlope", fieldStation.AnalogMax);
                cmd.Parameters.AddWithValue("@IPNumber", fieldStation.IPAddress);
                cmd.Parameters.AddWithValue("@Port", fieldStation.PortNumber);
                cmd.Parameters.AddWithValue("@WellSensorDepth", fieldStation.WellSensorDepth);
                // Writing "" back into the block means the caller sees the empty firmware string
                // after the call as well.
                if (fieldStation.RadioFirmwareVersion == null)
                {
                    fieldStation.RadioFirmwareVersion = "";
                }
                cmd.Parameters.AddWithValue("@RadioFirmwareVersion", fieldStation.RadioFirmwareVersion);
                cmd.Parameters.AddWithValue("@LoggingInterval", fieldStation.LoggingInterval);
                if (fieldStation.GroupSel == null)
                {
                    fieldStation.GroupSel = "";
                }
                cmd.Parameters.AddWithValue("@GroupSel", fieldStation.GroupSel);
                if (fieldStation.Comments == null)
                {
                    fieldStation.Comments = "";
                }
                cmd.Parameters.AddWithValue("@Comments", fieldStation.Comments);
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }

            catch (Exception e)
            {
                throw new Exception("Error in Create_ActiveFieldStation: Failed to create a database connection.\r\n" + e.Message);
            }

            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

		/// <summary>
		/// Provisioning a device where all the fields can be updated
		/// </summary>
        internal int Create_ActiveFieldStation_AllDetails(DataBlock_FieldStation fieldStation)
        {
            // Variant for full provisioning without address, port and firmware columns.
            // StationName and Comments are bound as given with no fallback, and a zero row count
            // becomes an exception that the catch below rewraps with the method name.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd;
            string insert = "INSERT INTO tblASHUnits (StationNumber, RadioID,  ConfigCRC, Active, UpToDate, AquaflexSN1, AquaflexSN2, BatteryVoltage, BatteryOK, LoggingStarted, ChannelsInUse, Channel1, Channel2, Channel3, Channel4, Channel5, Channel6, Channel7, Channel8, Channel9, Channel10, Channel11, Channel12, Channel13, Channel14, Channel15, Channel16, PulseInput1Volume, PulseInput2Volume, PulseInput1Type, PulseInput2Type, StationName, StationVersion, AnalogZero, AnalogSlope, WellSensorDepth,  LoggingInterval, GroupSel, Comments)" +
                "VALUES (@StationNumber, @RadioID, @ConfigCRC, @Active, @UpToDate, @AquaflexSN1, @AquaflexSN2, @BatteryVoltage, @BatteryOK, @LoggingStarted, @ChannelsInUse, @Channel1, @Channel2, @Channel3, @Channel4, @Channel5, @Channel6, @Channel7, @Channel8, @Channel9, @Channel10, @Channel11, @Channel12, @Channel13, @Channel14, @Channel15, @Channel16, @PulseInput1Volume, @PulseInput2Volume, @PulseInput1Type, @PulseInput2Type, @StationName, @StationVersion, @AnalogZero, @AnalogSlope, @WellSensorDepth, @LoggingInterval,@GroupSel,@Comments)";
            try
            {
                conn.Open();
                cmd = new OleDbCommand(insert, conn);
                cmd.Parameters.AddWithValue("@StationNumber", fieldStation.StationNumber);
                cmd.Parameters.AddWithValue("@RadioID", fieldStation.RadioID);
                cmd.Parameters.AddWithValue("@ConfigCRC", fieldStation.ConfigCRC);
                cmd.Parameters.AddWithValue("@Active", true);
                cmd.Parameters.AddWithValue("@UpToDate", false);
                cmd.Parameters.AddWithValue("@AquaflexSN1", fieldStation.AquaflexSN1);
                cmd.Parameters.AddWithValue("@AquaflexSN2", fieldStation.AquaflexSN2);
                cmd.Parameters.AddWithValue("@BatteryVoltage", fieldStation.BatteryVoltage);
                cmd.Parameters.AddWithValue("@BatteryOK", fieldStation.BatteryOK);
                cmd.Parameters.AddWithValue("@LoggingStarted", fieldStation.LoggingStarted);
                cmd.Parameters.AddWithValue("@ChannelsInUse", fieldStation.ChannelsInUse);
                int i = 0;
                // Same 16-value positional rule for Channels as in Create_ActiveFieldStation.
                foreach (int aquaflexID in fieldStation.Channels)
                {
                    i++;
                    cmd.Parameters.AddWithValue("@Channel" + i.ToString(), aquaflexID);
                }
                cmd.Parameters.AddWithValue("@PulseInput1Volume", fieldStation.PulseInput1Vol);
                cmd.Parameters.AddWithValue("@PulseInput2Volume", fieldStation.PulseInput2Vol);
                cmd.Parameters.AddWithValue("@PulseInput1Type", fieldStation.PulseInput1Type);
                cmd.Parameters.AddWithValue("@PulseInput2Type", fieldStation.PulseInput2Type);
                cmd.Parameters.AddWithValue("@StationName", fieldStation.StationName);
                cmd.Parameters.AddWithValue("@StationVersion", fieldStation.StationVersion);
                cmd.Parameters.AddWithValue("@AnalogZero", fieldStation.AnalogZero);
                cmd.Parameters.AddWithValue("@AnalogSlope", fieldStation.AnalogMax);
                cmd.Parameters.AddWithValue("@WellSensorDepth", fieldStation.WellSensorDepth);
                cmd.Parameters.AddWithValue("@LoggingInterval", fieldStation.LoggingInterval);
                if (fieldStation.GroupSel == null)
                {
                    fieldStation.GroupSel = "";
                }
                cmd.Parameters.AddWithValue("@GroupSel", fieldStation.GroupSel);
                cmd.Parameters.AddWithValue("@Comments", fieldStation.Comments);
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();

                // Thrown inside the try, so the caller receives it prefixed by the catch's "Error
                // in Create_ActiveFieldStation_AllDetails" text.
                if (records_affected == 0)
                {
                    throw new Exception("The Field Station details were not created in the Station Database\n");
                }
            }

            catch (Exception e)
            {
                throw new Exception("Error in Create_ActiveFieldStation_AllDetails: Failed to create a database connection.\r\n" + e.Message);
            }

            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }



        internal int Create_Network(NetworkSettings ns)
        {
            // Adds a NetworkSettings row with an empty AquaflexDBPath; both catches produce the
            // same wrapped message, so the exception type does not reach the caller.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            try
            {
                conn.Open();
                // No space separates ")" and "VALUES"; the provider accepts the joined text as it
                // stands.
                OleDbCommand cmd = new OleDbCommand("INSERT INTO NetworkSettings (NetworkCode, NetworkName, IPNumber, Port, AquaflexDBPath)" +
                "VALUES (@NetworkCode, @NetworkName, @IPNumber, @Port, @AquaflexDBPath)", conn);
                cmd.Parameters.AddWithValue("@NetworkCode", ns.NetworkCodeNumber);
                cmd.Parameters.AddWithValue("@NetworkName", ns.NetworkName);
                cmd.Parameters.AddWithValue("@IPNumber", ns.IPAddress);
                cmd.Parameters.AddWithValue("@Port", ns.PortNumber);
                cmd.Parameters.AddWithValue("@AquaflexDBPath", "");
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }

            catch (OleDbException eOle)
            {
                throw new Exception("Error in Create_Network: Failed to create a database connection.\r\n" + eOle.Message);
            }

            catch (Exception einfo)
            {
                throw new Exception("Error in Create_Network: Failed to create a database connection.\r\n" + einfo.Message);
            }

            finally
            {
                conn.Dispose();
            }
            return records_affected;
        }

        /// <summary>
        /// Returns a count for the number of duplicate entries found per stationNumber and radioID combination
        /// </summary>
        internal int Read_DuplicateStationsCount(string radioID, int stationNum)
        {
            // Counts rows sharing both RadioID and StationNumber and returns 0 when there are
            // none. RadioID is bound as a parameter, so a null radioID is matched as "", while the
            // station number is concatenated as an integer.
            string select = "SELECT COUNT(id) FROM tblASHUnits WHERE (RadioID = @RadioID" +
                " AND StationNumber = " + stationNum + ")";

            int count = 0;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // COUNT yields one row, so this loop runs once and the count is its first
                    // column.
                    count = Convert.ToInt32(reader[0]);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_DuplicateStationsCount: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return count; 
        }

        /// <summary>
        /// Returns a list of all duplicate station numbers in the database
        /// </summary>
        public ArrayList Read_DuplicateStationNumbers()
        {
            // Groups by station number and keeps the groups holding more than one row; three rows
            // numbered 5 produce the entry ["3", "5", null].
            string select = "SELECT count(StationNumber) AS Total, StationNumber " + 
                " FROM tblASHUnits GROUP BY StationNumber HAVING (count(StationNumber) > 1)";

            ArrayList results = new ArrayList();
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Only slots 0 and 1 are filled; slot 2 of each array stays null.
                    string[] stationNumber = new string[3];
                    stationNumber[0] = reader[0].ToString();
                    stationNumber[1] = reader[1].ToString();
                    results.Add(stationNumber);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_DuplicateStationNumbers: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
                cmd.Dispose();
            }

            return results;
        }

        /// <summary>
        /// Get all station numbers
        /// </summary>
        public ArrayList Read_StationNumbers()
        {
            // Returns one single-element string array per distinct number; a NULL StationNumber
            // appears as "".
            string select = "select distinct StationNumber from tblASHUnits";
            ArrayList list = new ArrayList();

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    string[] stationNumber = new string[1];
                    stationNumber[0] = reader[0].ToString();
                    list.Add(stationNumber);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_StationNumbers: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return list;
        }


        /// <summary>
        /// Get all field station radioids from the database table tblASHUnits
        /// </summary>
        public ArrayList Read_RadioIDs()
        {
            // Entries are string arrays [RadioID, StationName, Id] sorted by name. The return
            // inside the try still runs the finally, so command and connection are disposed before
            // the list reaches the caller.
            string select = "select RadioID, StationName, Id from tblASHUnits ORDER BY StationName";
            ArrayList list = new ArrayList();
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    string[] radioID = new string[3];
                    radioID[0] = reader[0].ToString();
                    radioID[1] = reader[1].ToString();
                    radioID[2] = reader[2].ToString();

                    list.Add(radioID);
                }

                reader.Close();
                reader.Dispose();

                return list;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_RadioIDs: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Read the route fail counts
        /// </summary>
        public void Read_RouteFailCounts(int stationNb, out int primaryCount, out int secondaryCount)
        {
            // Reads the counts that Set_RouteErrorCount stores, HydrologgerMin as primary and
            // HydrologgerMax as secondary. Both outputs stay -1 when no station matches; with a
            // match, a NULL or non-integer column makes int.TryParse set that count to 0, not -1.
            // With several rows for one number the last row wins.
            string select = "select HydrologgerMin, HydrologgerMax from tblASHUnits WHERE StationNumber = " + stationNb.ToString();
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            primaryCount = -1;
            secondaryCount = -1;
            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    string[] stationRouteCounts = new string[2];
                    stationRouteCounts[0] = reader[0].ToString();
                    stationRouteCounts[1] = reader[1].ToString();
                    // int.TryParse writes its out argument even on failure, which is why an
                    // unreadable value ends as 0 here.
                    int.TryParse(stationRouteCounts[0], out primaryCount);
                    int.TryParse(stationRouteCounts[1], out secondaryCount);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Read_RouteFailCounts: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

        }

        /// <summary>
        /// Set the station route error conunt
        /// </summary>
        public void Set_RouteErrorCount(int stationNb, int routeType, int count)
        {
            // Only PRIMARY_ROUTE and SECONDARY_ROUTE are handled; any other routeType returns
            // before a connection is opened. Every row with the given station number is updated.
            string update;
            if (routeType == PRIMARY_ROUTE)
            {
                update = "UPDATE tblASHUnits SET HydrologgerMin = @PrimaryRouteErrorCount WHERE StationNumber = " + stationNb.ToString();
            }
            else if (routeType == SECONDARY_ROUTE)
            {
                update = "UPDATE tblASHUnits SET HydrologgerMax = @SecondaryRouteErrorCount WHERE StationNumber = " + stationNb.ToString();
            }
            else
            {
                return;
            }

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            try
            {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(update, conn);

                if (routeType == PRIMARY_ROUTE)
                {
                    // The count is bound as text, so 3 is written as "3", the same form
                    // Read_RouteFailCounts parses back.
                    cmd.Parameters.AddWithValue("@PrimaryRouteErrorCount", count.ToString());
                }
                else
                {
                    cmd.Parameters.AddWithValue("@SecondaryRouteErrorCount", count.ToString());
                }
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Set_RouteErrorCount Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Get all field station radioids from the database table tblASHUnits with specific id and active
		/// for use by AquaschedulerHost
        /// </summary>
        public ArrayList Read_RadioIDs(int id)
        {
            // Same [RadioID, StationName, Id] arrays as the overload without arguments, limited to
            // one network code; the code is concatenated as an integer and there is no Active
            // filter.
            string select = "select RadioID, StationName, Id from tblASHUnits " + 
				" WHERE NetworkCode = " + id + " ORDER BY StationName";
            ArrayList list = new ArrayList();
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
				conn.Open();
				OleDbDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					string[] radioID = new string[3];
					radioID[0] = reader[0].ToString();
					radioID[1] = reader[1].ToString();
					radioID[2] = reader[2].ToString();

					list.Add(radioID);
				}
				reader.Close();
				reader.Dispose();
                return list;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_RadioIDs: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }


        internal void Read_FieldStation_PulseInputTypes(ref DataBlock_FieldStation st)
        {
            // Fills the pulse types and volumes of st from the row matching its RadioID and
            // StationNumber. NULL or non-integer values become 0 through DatabaseNULL_To_Int, and
            // st is left untouched when no row matches.
            string select = "select PulseInput1Type, PulseInput2Type, PulseInput1Volume, PulseInput2Volume from tblASHUnits " +
                            "Where (RadioId = @RadioID AND StationNumber = " + st.StationNumber + ")";

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            // A null RadioID on the block is looked up as "" rather than binding a null value.
            cmd.Parameters.AddWithValue("@RadioID", st.RadioID ?? "");

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    st.PulseInput1Vol = DatabaseNULL_To_Int(reader, _FIELD_PULSE_VOL_1);
                    st.PulseInput2Vol = DatabaseNULL_To_Int(reader, _FIELD_PULSE_VOL_2);
                    st.PulseInput1Type = DatabaseNULL_To_Int(reader, _FIELD_PULSE_TYPE_1);
                    st.PulseInput2Type = DatabaseNULL_To_Int(reader, _FIELD_PULSE_TYPE_2);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_FieldStation_PulseInputTypes: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        /// <summary>
        /// do a check to see if this station number is already in used
        /// </summary>
        public int Read_IsStatioNumberAvaliable(int stationNo)
        {
            // Returns the Id of a row already using stationNo, or -1 when the number is free; with
            // several rows the last one read is returned.
            string select = "SELECT Id FROM tblASHUnits WHERE StationNumber = " + stationNo.ToString();
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            OleDbDataReader reader;
            int id = -1;
            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();
                // Convert.ToInt32 on the Id column assumes it is never NULL; a NULL would throw
                // and be rethrown as a connection error.
                while (reader.Read())
                {
                    id = Convert.ToInt32(reader[0]);
                }

                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_IsStatioNumberAvaliable: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return id;
        }

        /// <summary>
        /// check to see if the radio id is already in the database
        /// if it is return the station database id number
        /// </summary>
        public int Read_IsRadioIDAvaliable(string radioID)
        {
            // Same contract keyed by radio ID: -1 means unused, otherwise the Id of the last
            // matching row. The using blocks dispose reader, command and connection, and a null
            // radioID is looked up as "".
            string select = "SELECT Id FROM tblASHUnits WHERE RadioID = @RadioID";
            int id = -1;
            try
            {
                using (OleDbConnection conn = new OleDbConnection(_station_db_con))
                {
                    using (OleDbCommand cmd = new OleDbCommand(select, conn))
                    {
                        cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");
                        conn.Open();
                        using (OleDbDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                id = Convert.ToInt32(reader[0]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_IsRadioIDAvaliable: Failed to create a database connection.\r\n" + e.Message);
            }
            return id;
        }

        /// <summary>
        /// get all the field stations thamarked as Frostmonitor
        /// </summary>
        public ArrayList Read_FieldStation_WithFrostMonitor()
        {
            // Selects active, downloading frost-monitor stations with a positive station number.
            // Each row becomes a new DataBlock_FieldStationDownloadImmediate, with reader
            // positions 0 to 6 following the column order of this statement.
            string select = "SELECT id, StationNumber, RadioID, CriticalAlertSent, WarningAlertSent, StationName, StationVersion FROM tblASHUnits WHERE FrostMonitor = true AND Active = true AND StationNumber > 0 And Download = true";
            
            ArrayList frostMonitorDevices = new ArrayList();
            
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // A new block per row keeps the list entries separate. Convert.ToBoolean
                    // throws on a NULL alert flag, and that failure is rewrapped below, so both
                    // alert columns need values in every selected row.
                    DataBlock_FieldStationDownloadImmediate st = new DataBlock_FieldStationDownloadImmediate();                    
                    st.StationDatabaseID = Convert.ToInt32(reader[0]);
                    st.StationNumber = Convert.ToInt32(reader[1]);
                    st.RadioID = reader[2].ToString();
                    st.CriticalAlarmSent = Convert.ToBoolean(reader[3]);
                    st.WarningAlarmSent = Convert.ToBoolean(reader[4]);
                    st.StationName = reader[5].ToString();
                    st.StationVersion = reader[6].ToString();
                    frostMonitorDevices.Add(st);
                }

                reader.Close();
                reader.Dispose();

                return frostMonitorDevices;
            }
            catch (Exception e)
            {
                throw new Exception("Error inRead_FieldStation_WithFrostMonitor; Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        public bool Read_FieldStation_UpToDate(int stationNo, string radioID)
        {

            // Returns false when no row matches; otherwise the last matching row decides.
            string select = "SELECT UpToDate FROM tblASHUnits WHERE (StationNumber = " + 
                stationNo + " AND RadioID = @RadioID)";
            bool upToDate = false;

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // A NULL UpToDate makes Convert.ToBoolean throw, which is rethrown as a
                    // connection error rather than read as false.
                    upToDate = Convert.ToBoolean(reader[0]);
                }

                reader.Close();
                reader.Dispose();

            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_FieldStation_UpToDate: Failed to create a database connection.\r\n" + e.Message);
            }

            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return upToDate;

        }

        public string Read_FieldStation_Version(int stationNo, string radioID)
        {

            // Returns "" when no row matches or the version is NULL, since Convert.ToString turns
            // DBNull into "".
            string select = "SELECT StationVersion FROM tblASHUnits WHERE (StationNumber = " +
                stationNo + " AND RadioID = @RadioID)";
            string version = "";

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    version = Convert.ToString(reader[0]);
                }

                reader.Close();
                reader.Dispose();

            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_FieldStation_Version: Failed to create a database connection.\r\n" + e.Message);
            }

            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return version;

        }

        public string Read_FieldStation_Version(string radioID)
        {

            // Matches on radio ID alone, so when several rows share the ID the last one read
            // decides.
            string select = "SELECT StationVersion FROM tblASHUnits WHERE RadioID = @RadioID ";
            string version = "";

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    version = Convert.ToString(reader[0]);
                }

                reader.Close();
                reader.Dispose();

            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_FieldStation_Version: Failed to create a database connection.\r\n" + e.Message);
            }

            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return version;

        }


        public ArrayList Read_AllRadioIDs()
        {
            // Returns plain strings, one per row in table order; a NULL RadioID appears as "".
            string select = "select RadioID from tblASHUnits";
            ArrayList list = new ArrayList();

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(reader[0].ToString());
                }
                
                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_AllRadioIDs: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }

            return list;
        }


        /// <summary>
        /// Get the last time the field station recorded data
        /// for use by the Aquaflex database housekeeping
        /// </summary>
        internal ArrayList Read_StationLastRecordTime()
        {
            // Lists active, downloading stations with Id above 0. Rows whose LastRecordTime is
            // NULL or does not parse are dropped, because a NULL reads as "" and DateTime.TryParse
            // rejects it. A battery voltage that fails double.TryParse is reported as 0. Both
            // values pass through text, so parsing follows the current culture.
            string select = "SELECT Id, StationNumber, StationName, LastRecordTime, NetworkCode, BatteryVoltage FROM tblASHUnits WHERE Id > 0 AND Active = True AND Download = True";
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            DateTime lastRecordTime;
            bool result;
            ArrayList recordTimes = new ArrayList();

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    StationLastRecordTime t = new StationLastRecordTime();
                    t.ID = Convert.ToInt32(reader[_FIELD_STATION_DB_ID]);
                    t.StationNumber = DatabaseNULL_To_Int(reader, _FIELD_STATION_NUMBER);
                    t.StationName = reader[_FIELD_STATION_NAME].ToString();
                    // A NULL NetworkCode is reported as 0, not as a missing value.
                    t.NetworkCodeNumber = DatabaseNULL_To_Int(reader, "NetworkCode");
                    double d = 0;
                    double.TryParse(reader[_FIELD_BATTERY_VOLTAGE].ToString(), out d);
                    t.BatteryVoltage = d;
                    // The entry is added only after a successful parse, so every returned item
                    // carries a real LastRecordTime.
                    result = DateTime.TryParse(reader[_FIELD_LAST_RECORD_TIME].ToString(), out lastRecordTime);
                    if (result)
                    {
                        t.LastRecordTime = lastRecordTime;
                        recordTimes.Add(t);
                    }
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_StationLastRecordTime: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }

            return recordTimes;
        }

        public int Read_LastRecordTimeHoursFromNow(int stationNo, string radioID)
        {
            // Returns whole hours since the last record for the station matching both keys; 0
            // comes back when no row matches or the time does not parse.
            string select = "SELECT Active, Download, LastRecordTime FROM tblASHUnits WHERE (StationNumber = " + 
                stationNo + " AND RadioID = @RadioID)";

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");
            OleDbDataReader reader;
            int hours = 0;
            DateTime lastRecordTime, now;
            bool result;

            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    result = DateTime.TryParse(reader[_FIELD_LAST_RECORD_TIME].ToString(), out lastRecordTime);
                    if (result)
                    {
                        now = DateTime.Now;

                        TimeSpan t = now.Subtract(lastRecordTime);
                        // The cast truncates toward zero, so 25 h 50 min gives 25, and a stored
                        // time later than now gives a negative count.
                        hours = (int)t.TotalHours;
                    }
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_LastRecordTimeHoursFromNow: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return hours;
        }





        public ArrayList Read_TCP_IP_Settings(int id)
        {

            // Each matching row appends two strings, address then port, with NULL mapped to "". An
            // unknown id gives an empty list, so callers must check Count before indexing.
            string select = "SELECT IPNumber, Port FROM tblASHUnits Where Id = " + id;
            ArrayList list = new ArrayList();

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader[0] == DBNull.Value)
                        list.Add("");
                    else
                        list.Add(reader[0].ToString());
                    if (reader[1] == DBNull.Value)
                        list.Add("");
                    else
                        list.Add(reader[1].ToString());
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_TCP_IP_Settings: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }

            return list;
        }


        public bool Read_RecordHasAirTemp(int id)
        {
            bool hasAir = false;

            // Only rows whose StationVersion ends in a two-digit number above 21 come back: a
            // version ending in "22" gives RIGHT$ "22" and CINT 22, while a NULL version becomes 0
            // and the row is excluded. Any such row with a channel equal to 7 makes the method
            // return true; an unknown id or an older version returns false.
            string select = "SELECT Channel1, Channel2, Channel3, Channel4, Channel5, Channel6, Channel7, Channel8, Channel9, Channel10, Channel11, Channel12, Channel13, Channel14, Channel15, Channel16 FROM tblASHUnits WHERE CINT(IIF(StationVersion Is Null,'0',RIGHT$(StationVersion, 2))) > 21 And Id = " + id;

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);            
            OleDbDataReader reader;
            int i;          

            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    for (i = 0; i < 16; i++)
                    {
                        // A NULL channel column makes Convert.ToInt32 throw, and the catch
                        // rethrows it as a connection error.
                        if (Convert.ToInt32(reader[_FIELD_CHANNEL + (i + 1).ToString()]) == 7)
                        {
                            hasAir = true;
                        }
                        if(hasAir == true)
                        {
                            // Leaves the channel loop at the first match; hasAir cannot return to
                            // false afterwards.
                            break;
                        }
                    }
                   
                }

                reader.Close();
                reader.Dispose();
                return hasAir;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_RecordHasAirTemp: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        /// <summary>
        /// get the field station details from the database
        /// </summary>
        public DataBlock_FieldStation Read_AllStationDetails(int id)
        {
            // Starts from a default block and overwrites it from the row with this Id; if no row
            // matches, the defaults come back. Errors are only written to the console, so a
            // conversion failure midway returns a block filled up to the failing column instead of
            // an exception.
            DataBlock_FieldStation st = new DataBlock_FieldStation();

            string select = "select * from tblASHUnits where Id = " + id;

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Required columns use Convert directly and fail on NULL, while the pulse
                    // fields go through DatabaseNULL_To_Int and map NULL to 0.
                    st.StationNumber = Convert.ToInt32(reader[_FIELD_STATION_NUMBER]);
                    st.RadioID = reader[_FIELD_RADIO_ID].ToString();
                    st.ConfigCRC = reader[_FIELD_CONFIG_CRC].ToString();
                    // LastRecordTime and BatteryVoltage are kept as text, so a NULL shows up as
                    // "".
                    st.LastRecordTime = reader[_FIELD_LAST_RECORD_TIME].ToString();
                    st.UpToDate = Convert.ToBoolean(reader[_FIELD_UP_TO_DATE]);
                    st.AquaflexSN1 = Convert.ToInt32(reader[_FIELD_AQUAFLEX_SERIAL_NUM1]);
                    st.AquaflexSN2 = Convert.ToInt32(reader[_FIELD_AQUAFLEX_SERIAL_NUM2]);
                    st.BatteryVoltage = reader[_FIELD_BATTERY_VOLTAGE].ToString();
                    st.BatteryOK = Convert.ToBoolean(reader[_FIELD_BATTERY_OK]);
                    st.LoggingStarted = Convert.ToBoolean(reader[_FIELD_LOGGING_STARTED]);
                    st.ChannelsInUse = Convert.ToInt32(reader[_FIELD_CHANNELS_IN_USE]);

                    int[] channels = new int[16];
                    int k = 0;
                    for (int i = 0; i < 16; i++)
                    {
                        k++;
                        // k runs one ahead of i to build the 1-based names Channel1 to Channel16
                        // while filling the 0-based array.
                        channels[i] = Convert.ToInt32(reader[_FIELD_CHANNEL + k.ToString()]);
                    }
                    st.Channels = channels;
                    st.PulseInput1Vol = DatabaseNULL_To_Int(reader, _FIELD_PULSE_VOL_1);
                    st.PulseInput2Vol = DatabaseNULL_To_Int(reader, _FIELD_PULSE_VOL_2);
 
                    st.PulseInput1Type = DatabaseNULL_To_Int(reader, _FIELD_PULSE_TYPE_1);
                    st.PulseInput2Type = DatabaseNULL_To_Int(reader, _FIELD_PULSE_TYPE_2);

                    st.StationName = reader[_FIELD_STATION_NAME].ToString();
                    st.StationVersion = reader[_FIELD_STATION_VERSION].ToString();

                    // Converted through double and then to float.
                    st.AnalogZero = Convert.ToSingle(Convert.ToDouble(reader[_FIELD_ANALOG_ZERO]));
                    st.AnalogMax = Convert.ToSingle(Convert.ToDouble(reader[_FIELD_ANALOG_MAX]));

                    // Unlike Read_StationDetails, a NULL well depth is not guarded here and ends
                    // the read through the console-only catch.
                    st.WellSensorDepth = Convert.ToSingle(reader[_FIELD_WELL_SENSOR_DEPTH]);

                    st.RadioFirmwareVersion = reader[_FIELD_RADIO_FIRMWARE_VERSION].ToString();

                    st.AlarmEmail = reader[_FIELD_ALARM_EMAIL].ToString();
                    st.AlarmPhone = reader[_FIELD_ALARM_PHONE].ToString();

                    // Optional limits all follow one pattern: a NULL column reads as "" and clears
                    // the matching fieldsEnabled flag while leaving the property at its default;
                    // any value sets the flag and is converted. Aqua1Max NULL gives a false flag;
                    // Aqua1Max 12.5 gives true and 12.5f.
                    if (reader[_FIELD_P1_MAX_FLOW_RATE].ToString() != "")
                    {
                        st.fieldsEnabled.P1MaxFlowRate = true;
                        st.P1MaxFlowRate = Convert.ToSingle(reader[_FIELD_P1_MAX_FLOW_RATE]);
                    }
                    else
                    {
                        st.fieldsEnabled.P1MaxFlowRate = false;
                    }
                    if (reader[_FIELD_P2_MAX_FLOW_RATE].ToString() != "")
                    {
                        st.fieldsEnabled.P2MaxFlowRate = true;
                        st.P2MaxFlowRate = Convert.ToSingle(reader[_FIELD_P2_MAX_FLOW_RATE]);
                    }
                    else
                    {
                        st.fieldsEnabled.P2MaxFlowRate = false;
                    }
                    if (reader[_FIELD_DOWNLOAD_INTERVAL].ToString() != "")
                    {
                        st.fieldsEnabled.DownloadInterval = true;
                        st.DownloadInterval = Convert.ToInt32(reader[_FIELD_DOWNLOAD_INTERVAL]);
                    }
                    else
                    {
                        st.fieldsEnabled.DownloadInterval = false;
                    }
                    if (reader[_FIELD_AQUA_1_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua1Max = true;
                        st.Aqua1Max = Convert.ToSingle(reader[_FIELD_AQUA_1_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua1Max = false;
                    }
                    if (reader[_FIELD_AQUA_1_MIN].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua1Min = true;
                        st.Aqua1Min = Convert.ToSingle(reader[_FIELD_AQUA_1_MIN]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua1Min = false;
                    }
                    if (reader[_FIELD_AQUA_2_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua2Max = true;
                        st.Aqua2Max = Convert.ToSingle(reader[_FIELD_AQUA_2_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua2Max = false;
                    }
                    if (reader[_FIELD_AQUA_2_MIN].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua2Min = true;
                        st.Aqua2Min = Convert.ToSingle(reader[_FIELD_AQUA_2_MIN]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua2Min = false;
                    }
                    if (reader[_FIELD_WELL_DEPTH_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.WellDepthMax = true;
                        st.WellDepthMax = Convert.ToSingle(reader[_FIELD_WELL_DEPTH_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.WellDepthMax = false;
                    }
                    if (reader[_FIELD_ANALOG_MAX_VALUE].ToString() != "")
                    {
                        st.fieldsEnabled.AnalogMaxValue = true;
                        st.AnalogMaxValue = Convert.ToSingle(reader[_FIELD_ANALOG_MAX_VALUE]);
                    }
                    else
                    {
                        st.fieldsEnabled.AnalogMaxValue = false;
                    }
                    if (reader[_FIELD_ANALOG_MIN_VALUE].ToString() != "")
                    {
                        st.fieldsEnabled.AnalogMinValue = true;
                        st.AnalogMinValue = Convert.ToSingle(reader[_FIELD_ANALOG_MIN_VALUE]);
                    }
                    else
                    {
                        st.fieldsEnabled.AnalogMinValue = false;
                    }
                    // These are the same columns Set_RouteErrorCount writes as route failure
                    // counts, so once a count is set it appears here as an enabled Hydrologger
                    // value.
                    if (reader[_FIELD_HYDROLOGGER_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.HydrologgerMax = true;
                        st.HydrologgerMax = Convert.ToSingle(reader[_FIELD_HYDROLOGGER_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.HydrologgerMax = false;
                    }
                    if (reader[_FIELD_HYDROLOGGER_MIN].ToString() != "")
                    {
                        st.fieldsEnabled.HydrologgerMin = true;
                        st.HydrologgerMin = Convert.ToSingle(reader[_FIELD_HYDROLOGGER_MIN]);
                    }
                    else
                    {
                        st.fieldsEnabled.HydrologgerMin = false;
                    }
                    // LoggingInterval has no enabled flag; a NULL leaves the block's default.
                    if (reader[_FIELD_LOGGING_INTERVAL].ToString() != "")
                        st.LoggingInterval = Convert.ToInt32(reader[_FIELD_LOGGING_INTERVAL]);
                    // This method does not read the IP address, port, group or comments;
                    // Read_StationDetails does.
                    st.FrostMonitor = Convert.ToBoolean(reader[_FIELD_FROST_MONITOR]);
                }

                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error in Read_AllStationDetails: Failed to create a database connection. \n{0}", e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            // Always returns a block, never null, even after an error, so callers cannot tell a
            // missing row from a failed read by the return value alone.
            return st;

        }

        /// <summary>
        /// get the field station details from the database
        /// </summary>
        public ArrayList Read_StationDetails(string where)
        {
            // where is appended verbatim after WHERE, so it must be a complete condition in the
            // provider's SQL, such as "Active = True AND NetworkCode = 3". On any failure,
            // including a bad condition, the message is printed and null is returned, so callers
            // must check for null.
            string select = "select * from tblASHUnits WHERE " + where;

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                DataBlock_FieldStation st = new DataBlock_FieldStation();

                ArrayList stations = new ArrayList();

                // Fields are filled in the same order and with the same rules as
                // Read_AllStationDetails, plus StationDatabaseID and the network, group and
                // comment columns.
                while (reader.Read())
                {
                    st.StationDatabaseID = Convert.ToInt32(reader[_FIELD_STATION_DB_ID]);
                    st.StationNumber = Convert.ToInt32(reader[_FIELD_STATION_NUMBER]);
                    st.RadioID = reader[_FIELD_RADIO_ID].ToString();
                    st.ConfigCRC = reader[_FIELD_CONFIG_CRC].ToString();
                    st.LastRecordTime = reader[_FIELD_LAST_RECORD_TIME].ToString();
                    st.UpToDate = Convert.ToBoolean(reader[_FIELD_UP_TO_DATE]);
                    st.AquaflexSN1 = Convert.ToInt32(reader[_FIELD_AQUAFLEX_SERIAL_NUM1]);
                    st.AquaflexSN2 = Convert.ToInt32(reader[_FIELD_AQUAFLEX_SERIAL_NUM2]);
                    st.BatteryVoltage = reader[_FIELD_BATTERY_VOLTAGE].ToString();
                    st.BatteryOK = Convert.ToBoolean(reader[_FIELD_BATTERY_OK]);
                    st.LoggingStarted = Convert.ToBoolean(reader[_FIELD_LOGGING_STARTED]);
                    st.ChannelsInUse = Convert.ToInt32(reader[_FIELD_CHANNELS_IN_USE]);

                    int[] channels = new int[st.ChannelsAvaliable];
                    int k = 0;
                    for (int i = 0; i < 16; i++)
                    {
                        k++;
                        channels[i] = Convert.ToInt32(reader[_FIELD_CHANNEL + k.ToString()]);
                    }
                    st.Channels = channels;
                    st.PulseInput1Vol = DatabaseNULL_To_Int(reader, _FIELD_PULSE_VOL_1);
                    st.PulseInput2Vol = DatabaseNULL_To_Int(reader, _FIELD_PULSE_VOL_2);
 
                    st.PulseInput1Type = DatabaseNULL_To_Int(reader, _FIELD_PULSE_TYPE_1);
                    st.PulseInput2Type = DatabaseNULL_To_Int(reader, _FIELD_PULSE_TYPE_2);

                    st.StationName = reader[_FIELD_STATION_NAME].ToString();
                    st.StationVersion = reader[_FIELD_STATION_VERSION].ToString();

                    // Converted straight to float here, without the double step used in
                    // Read_AllStationDetails.
                    st.AnalogZero = Convert.ToSingle(reader[_FIELD_ANALOG_ZERO]);
                    st.AnalogMax = Convert.ToSingle(reader[_FIELD_ANALOG_MAX]);

                    // Only the well depth is guarded: a NULL or unconvertible value becomes 0
                    // instead of ending the whole read.
                    try
                    {
                        st.WellSensorDepth = Convert.ToSingle(reader[_FIELD_WELL_SENSOR_DEPTH]);
                    }
                    catch
                    {
                        st.WellSensorDepth = 0;
                    }
                    st.RadioFirmwareVersion = reader[_FIELD_RADIO_FIRMWARE_VERSION].ToString();

                    st.AlarmEmail = reader[_FIELD_ALARM_EMAIL].ToString();
                    st.AlarmPhone = reader[_FIELD_ALARM_PHONE].ToString();

                    if (reader[_FIELD_P1_MAX_FLOW_RATE].ToString() != "")
                    {
                        st.fieldsEnabled.P1MaxFlowRate = true;
                        st.P1MaxFlowRate = Convert.ToSingle(reader[_FIELD_P1_MAX_FLOW_RATE]);
                    }
                    else
                    {
                        st.fieldsEnabled.P1MaxFlowRate = false;
                    }
                    if (reader[_FIELD_P2_MAX_FLOW_RATE].ToString() != "")
                    {
                        st.fieldsEnabled.P2MaxFlowRate = true;
                        st.P2MaxFlowRate = Convert.ToSingle(reader[_FIELD_P2_MAX_FLOW_RATE]);
                    }
                    else
                    {
                        st.fieldsEnabled.P2MaxFlowRate = false;
                    }
                    if (reader[_FIELD_DOWNLOAD_INTERVAL].ToString() != "")
                    {
                        st.fieldsEnabled.DownloadInterval = true;
                        st.DownloadInterval = Convert.ToInt32(reader[_FIELD_DOWNLOAD_INTERVAL]);
                    }
                    else
                    {
                        st.fieldsEnabled.DownloadInterval = false;
                    }
                    if (reader[_FIELD_AQUA_1_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua1Max = true;
                        st.Aqua1Max = Convert.ToSingle(reader[_FIELD_AQUA_1_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua1Max = false;
                    }
                    if (reader[_FIELD_AQUA_1_MIN].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua1Min = true;
                        st.Aqua1Min = Convert.ToSingle(reader[_FIELD_AQUA_1_MIN]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua1Min = false;
                    }
                    if (reader[_FIELD_AQUA_2_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua2Max = true;
                        st.Aqua2Max = Convert.ToSingle(reader[_FIELD_AQUA_2_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua2Max = false;
                    }
                    if (reader[_FIELD_AQUA_2_MIN].ToString() != "")
                    {
                        st.fieldsEnabled.Aqua2Min = true;
                        st.Aqua2Min = Convert.ToSingle(reader[_FIELD_AQUA_2_MIN]);
                    }
                    else
                    {
                        st.fieldsEnabled.Aqua2Min = false;
                    }
                    if (reader[_FIELD_WELL_DEPTH_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.WellDepthMax = true;
                        st.WellDepthMax = Convert.ToSingle(reader[_FIELD_WELL_DEPTH_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.WellDepthMax = false;
                    }
                    if (reader[_FIELD_ANALOG_MAX_VALUE].ToString() != "")
                    {
                        st.fieldsEnabled.AnalogMaxValue = true;
                        st.AnalogMaxValue = Convert.ToSingle(reader[_FIELD_ANALOG_MAX_VALUE]);
                    }
                    else
                    {
                        st.fieldsEnabled.AnalogMaxValue = false;
                    }
                    if (reader[_FIELD_ANALOG_MIN_VALUE].ToString() != "")
                    {
                        st.fieldsEnabled.AnalogMinValue = true;
                        st.AnalogMinValue = Convert.ToSingle(reader[_FIELD_ANALOG_MIN_VALUE]);
                    }
                    else
                    {
                        st.fieldsEnabled.AnalogMinValue = false;
                    }
                    if (reader[_FIELD_HYDROLOGGER_MAX].ToString() != "")
                    {
                        st.fieldsEnabled.HydrologgerMax = true;
                        st.HydrologgerMax = Convert.ToSingle(reader[_FIELD_HYDROLOGGER_MAX]);
                    }
                    else
                    {
                        st.fieldsEnabled.HydrologgerMax = false;
                    }
                    if (reader[_FIELD_HYDROLOGGER_MIN].ToString() != "")
                    {
                        st.fieldsEnabled.HydrologgerMin = true;
                        st.HydrologgerMin = Convert.ToSingle(reader[_FIELD_HYDROLOGGER_MIN]);
                    }
                    else
                    {
                        st.fieldsEnabled.HydrologgerMin = false;
                    }
                    if (reader[_FIELD_LOGGING_INTERVAL].ToString() != "")
                    {
                        st.LoggingInterval = Convert.ToInt32(reader[_FIELD_LOGGING_INTERVAL]);
                    }
                    st.IPAddress = reader[_FIELD_IP_ADDRESS].ToString();
                    // A NULL port becomes 0 through DatabaseNULL_To_Int, while a NULL address
                    // becomes "".
                    st.PortNumber = DatabaseNULL_To_Int(reader, _FIELD_PORT_NUMBER);
                    st.FrostMonitor = Convert.ToBoolean(reader[_FIELD_FROST_MONITOR]);

                    st.GroupSel = reader[_GROUP].ToString();

                    st.Comments = reader[_COMMENTS].ToString();
                    // Assigned again after the optional block: a NULL DownloadInterval leaves
                    // fieldsEnabled.DownloadInterval false but sets the value to 0.
                    st.DownloadInterval = DatabaseNULL_To_Int(reader, _FIELD_DOWNLOAD_INTERVAL);
                    stations.Add(st);
                }

                reader.Close();
                reader.Dispose();

                // Returns an empty list, not null, when the condition matches no rows.
                return stations;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error in Read_StationDetails: Failed to create a database connection. \n{0}", e.Message);
                return null;
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

        }

        /// <summary>
        /// Maps NULL to 0 and otherwise parses the column's text as an int. Text that is not a
        /// whole number also gives 0, because int.TryParse sets its out value to 0 on failure: "42"
        /// gives 42, while "12.5" and "abc" both give 0.
        /// </summary>
        public int DatabaseNULL_To_Int(System.Data.OleDb.OleDbDataReader reader, string field)
        {
            int n = 0;
            if(reader[field] == DBNull.Value)
            {
                n = 0;
            }
            else
            {
                int.TryParse(reader[field].ToString(), out n);
            }
            return n;
        }
        /// <summary>
        /// If the StationNumber has been updated, then it is friendlier to get the field station name
        /// rather than the radioID
        /// </summary>
        public string Read_FieldStationFriendlyName(string radioID)
        {
            // Returns the StationName of the last row with this radio ID, or "" when none matches,
            // the name is NULL, or the query fails; failures are printed rather than thrown.
            string select = "SELECT StationName FROM tblASHUnits WHERE RadioID = @RadioID";
            string name = "";

            OleDbConnection conn = new OleDbConnection(_station_db_con);OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@RadioID", radioID ?? "");
            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if(System.DBNull.Value != reader[_FIELD_STATION_NAME])
                    {
                        name = reader[_FIELD_STATION_NAME].ToString();
                    }
                    
                }
                reader.Close();
                reader.Dispose();
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error in Read_FieldStationFriendlyName: Failed to create a database connection. \n{0}", e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

            return name;
        }





		/// <summary>
		/// update a field station database row
		/// </summary>
		public int UpdateFieldStation_AllDetails(DataBlock_FieldStation fieldStation, int id)
		{

			// Overwrites every polled column of the row with this Id and forces Active to true and
			// UpToDate to false. Network, address, alarm and limit columns are not touched.
			// Returns the row count, 0 when no row has the Id.
			OleDbConnection conn = new OleDbConnection(_station_db_con);
			OleDbCommand cmd;
			int records_affected = -1;


			try
			{
				conn.Open();
				// The parameters below are added in the same order as this SET list, ending with
				// @id, which positional binding requires.
				cmd = new OleDbCommand("UPDATE tblASHUnits SET " +
								"StationNumber = @new_StationNumber, " +
								"RadioID = @new_RadioID, " +
								"ConfigCRC = @new_ConfigCRC, " +
								"Active = @new_Active, " +
								"UpToDate = @new_UpToDate, " +
								"AquaflexSN1 = @new_AquaflexSN1, " +
								"AquaflexSN2 = @new_AquaflexSN2, " +
								"BatteryVoltage = @new_BatteryVoltage, " +
								"BatteryOK = @new_BatteryOK, " +
								"LoggingStarted = @new_LoggingStarted, " +
								"ChannelsInUse = @new_ChannelsInUse, " +
								"Channel1 = @new_Channel1, " +
								"Channel2 = @new_Channel2, " +
								"Channel3 = @new_Channel3, " +
								"Channel4 = @new_Channel4, " +
								"Channel5 = @new_Channel5, " +
								"Channel6 = @new_Channel6, " +
								"Channel7 = @new_Channel7, " +
								"Channel8 = @new_Channel8, " +
								"Channel9 = @new_Channel9, " +
								"Channel10 = @new_Channel10, " +
								"Channel11 = @new_Channel11, " +
								"Channel12 = @new_Channel12, " +
								"Channel13 = @new_Channel13, " +
								"Channel14 = @new_Channel14, " +
								"Channel15 = @new_Channel15, " +
								"Channel16 = @new_Channel16, " +
								"PulseInput1Volume = @new_PulseInput1Volume, " +
								"PulseInput2Volume = @new_PulseInput2Volume, " +
                                "PulseInput1Type = @new_PulseInput1Type, " +
                                "PulseInput2Type = @new_PulseInput2Type, " +
								"StationName = @new_StationName, " +
								"StationVersion = @new_StationVersion, " +
								"AnalogZero = @new_AnalogZero, " +
								"AnalogSlope = @new_AnalogSlope, " +
								"WellSensorDepth = @new_WellSensorDepth, " +
                                "LoggingInterval = @new_LoggingInterval " +
							  "WHERE (Id = @id)", conn);


				cmd.Parameters.AddWithValue("@new_StationNumber", fieldStation.StationNumber);
				cmd.Parameters.AddWithValue("@new_RadioID", fieldStation.RadioID);
				cmd.Parameters.AddWithValue("@new_ConfigCRC", fieldStation.ConfigCRC);
				cmd.Parameters.AddWithValue("@new_Active", true);
				cmd.Parameters.AddWithValue("@new_UpToDate", false);
				cmd.Parameters.AddWithValue("@new_AquaflexSN1", fieldStation.AquaflexSN1);
				cmd.Parameters.AddWithValue("@new_AquaflexSN2", fieldStation.AquaflexSN2);
                cmd.Parameters.AddWithValue("@new_BatteryVoltage", fieldStation.BatteryVoltage);
                cmd.Parameters.AddWithValue("@new_BatteryOK", fieldStation.BatteryOK);
				cmd.Parameters.AddWithValue("@new_LoggingStarted", fieldStation.LoggingStarted);
				cmd.Parameters.AddWithValue("@new_ChannelsInUse", fieldStation.ChannelsInUse);

				// As in the inserts, the 16 channel values must come in array order and exactly 16
				// of them, or the pulse, name and id values shift into the wrong columns.
				int i = 0;
				foreach (int aquaflexID in fieldStation.Channels)
				{
					i++;
					cmd.Parameters.AddWithValue("@new_Channel" + i.ToString(), aquaflexID);
				}
				cmd.Parameters.AddWithValue("@new_PulseInput1Volume", fieldStation.PulseInput1Vol);
				cmd.Parameters.AddWithValue("@new_PulseInput2Volume", fieldStation.PulseInput2Vol);
                cmd.Parameters.AddWithValue("@new_PulseInput1Type", fieldStation.PulseInput1Type);
                cmd.Parameters.AddWithValue("@new_PulseInput2Type", fieldStation.PulseInput2Type);

				cmd.Parameters.AddWithValue("@new_StationName", fieldStation.StationName);
				cmd.Parameters.AddWithValue("@new_StationVersion", fieldStation.StationVersion);
				cmd.Parameters.AddWithValue("@new_AnalogZero", fieldStation.AnalogZero);
				cmd.Parameters.AddWithValue("@new_AnalogSlope", fieldStation.AnalogMax);
				cmd.Parameters.AddWithValue("@new_WellSensorDepth", fieldStation.WellSensorDepth);
				cmd.Parameters.AddWithValue("@new_LoggingInterval", fieldStation.LoggingInterval);
				// The id is bound last because it fills the WHERE placeholder that ends the
				// statement.
				cmd.Parameters.AddWithValue("@id", id);

				records_affected = cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
			catch (Exception einfo)
			{
				throw new Exception("Error in UpdateFieldStation_AllDetails: Failed to create a database connection.\r\n" + einfo.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return records_affected;


		}


        /// <summary>
        /// update a field station database row
        /// </summary>
        public int Update_FieldStation(DataBlock_FieldStation fieldStation, int id)
        {

            // Writes the identity, CRC, battery, logging, channel and version columns and sets
            // Active to true. UpToDate, StationName, analog settings and pulse fields stay
            // untouched in this statement; pulse data is handled afterwards by separate calls,
            // each on its own connection.
            string update = "UPDATE tblASHUnits SET " +
                "RadioID = @new_RadioID, " +
                "StationNumber = @new_StationNumber, " +
                "Active = @new_Active, " +
                "ConfigCRC = @new_ConfigCRC, " +
                "AquaflexSN1 = @new_AquaflexSN1, " +
				"AquaflexSN2 = @new_AquaflexSN2, " +
				"BatteryVoltage = @new_BatteryVoltage, " +
				"BatteryOK = @new_BatteryOK, " +
				"LoggingStarted = @new_LoggingStarted, " +
				"ChannelsInUse = @new_ChannelsInUse, " +
				"Channel1 = @new_Channel1, " +
				"Channel2 = @new_Channel2, " +
				"Channel3 = @new_Channel3, " +
				"Channel4 = @new_Channel4, " +
				"Channel5 = @new_Channel5, " +
				"Channel6 = @new_Channel6, " +
				"Channel7 = @new_Channel7, " +
				"Channel8 = @new_Channel8, " +
				"Channel9 = @new_Channel9, " +
				"Channel10 = @new_Channel10, " +
				"Channel11 = @new_Channel11, " +
				"Channel12 = @new_Channel12, " +
				"Channel13 = @new_Channel13, " +
				"Channel14 = @new_Channel14, " +
				"Channel15 = @new_Channel15, " +
                "Channel16 = @new_Channel16, " +
                "StationVersion = @new_StationVersion, " +
                "LoggingInterval = @new_LoggingInterval " +
				"WHERE (Id = @id)";

            int records_affected = -1;

            OleDbConnection conn = new OleDbConnection(_station_db_con);

            try
            {
                conn.Open();
                // The 16 channel values are bound between ChannelsInUse and StationVersion,
                // matching their place in the SET list.
                OleDbCommand cmd = new OleDbCommand(update, conn);
                cmd.Parameters.AddWithValue("@new_RadioID", fieldStation.RadioID);
                cmd.Parameters.AddWithValue("@new_StationNumber", fieldStation.StationNumber);
                cmd.Parameters.AddWithValue("@new_Active", true);
                cmd.Parameters.AddWithValue("@new_ConfigCRC", fieldStation.ConfigCRC);
                cmd.Parameters.AddWithValue("@new_AquaflexSN1", fieldStation.AquaflexSN1);
				cmd.Parameters.AddWithValue("@new_AquaflexSN2", fieldStation.AquaflexSN2);
                cmd.Parameters.AddWithValue("@new_BatteryVoltage", fieldStation.BatteryVoltage);
                cmd.Parameters.AddWithValue("@new_BatteryOK", fieldStation.BatteryOK);
                cmd.Parameters.AddWithValue("@new_LoggingStarted", fieldStation.LoggingStarted);
                cmd.Parameters.AddWithValue("@new_ChannelsInUse", fieldStation.ChannelsInUse);

                int i = 0;
                foreach (int aquaflexID in fieldStation.Channels)
                {
                    i++;
                    cmd.Parameters.AddWithValue("@new_Channel" + i.ToString(), aquaflexID);
                }
                cmd.Parameters.AddWithValue("@new_StationVersion", fieldStation.StationVersion);
                cmd.Parameters.AddWithValue("@new_LoggingInterval", fieldStation.LoggingInterval);
				cmd.Parameters.AddWithValue("@id", id);

				// records_affected is read below to decide whether pulse types are written.
				records_affected = cmd.ExecuteNonQuery();
                
				cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            //update the pulse types seperately as we do not want this to be written for Config3 Implementations
            if (records_affected > 0)
            {
                // Types are written only if the main update changed at least one row and the minor
                // version is above 21; 22 writes them, 21 does not.
                if (fieldStation.StationMinorVersion > 21)
                {
                    Update_FieldStation_ForPulseTypes(fieldStation, id);
                }
            }
			// Volumes are written per input whenever that input's type is below 2, even if the
			// main update matched no row; with types 0 and 3 only PulseInput1Volume is written.
			if (fieldStation.PulseInput1Type < 2)
			{			
					Update_FieldStation_PulseVol(fieldStation.PulseInput1Vol, _FIELD_PULSE_VOL_1, id);				
			}
			if (fieldStation.PulseInput2Type < 2)
			{			
					Update_FieldStation_PulseVol(fieldStation.PulseInput2Vol, _FIELD_PULSE_VOL_2, id);				
			}

            return records_affected;
        }

        /// <summary>
        /// update a field station database row for aqConfig4 implementation
        /// </summary>
        public int Update_FieldStation_Config4(DataBlock_FieldStation fieldStation, int id)
        {

            // One statement that also writes pulse volumes and types, analog zero and slope, well
            // depth and radio firmware version, with Active forced true and UpToDate left
            // unchanged. No follow-up calls run, so the pulse fields are written on every call
            // whatever the version or type.
            string update = "UPDATE tblASHUnits SET " +
                "RadioID = @new_RadioID, " +
                "StationNumber = @new_StationNumber, " +
                "Active = @new_Active, " +
                "ConfigCRC = @new_ConfigCRC, " +
                "AquaflexSN1 = @new_AquaflexSN1, " +
				"AquaflexSN2 = @new_AquaflexSN2, " +
				"BatteryVoltage = @new_BatteryVoltage, " +
				"BatteryOK = @new_BatteryOK, " +
				"LoggingStarted = @new_LoggingStarted, " +
				"ChannelsInUse = @new_ChannelsInUse, " +
				"Channel1 = @new_Channel1, " +
				"Channel2 = @new_Channel2, " +
				"Channel3 = @new_Channel3, " +
				"Channel4 = @new_Channel4, " +
				"Channel5 = @new_Channel5, " +
				"Channel6 = @new_Channel6, " +
				"Channel7 = @new_Channel7, " +
				"Channel8 = @new_Channel8, " +
				"Channel9 = @new_Channel9, " +
				"Channel10 = @new_Channel10, " +
				"Channel11 = @new_Channel11, " +
				"Channel12 = @new_Channel12, " +
				"Channel13 = @new_Channel13, " +
				"Channel14 = @new_Channel14, " +
				"Channel15 = @new_Channel15, " +
                "Channel16 = @new_Channel16, " +
                "PulseInput1Volume = @new_PulseInput1Volume, " +
                "PulseInput2Volume = @new_PulseInput2Volume, " +
                "StationVersion = @new_StationVersion, " +
                "PulseInput1Type = @new_PulseInput1Type, " +
                "PulseInput2Type = @new_PulseInput2Type, " +
                "AnalogZero = @new_AnalogZero, " +
                "AnalogSlope = @new_AnalogSlope, " +
                "WellSensorDepth = @new_WellSensorDepth, " +
                "RadioFirmwareVersion = @new_RadioFirmwareVersion, " +
                "LoggingInterval = @new_LoggingInterval " +
				"WHERE (Id = @id)";

            int records_affected = -1;

            OleDbConnection conn = new OleDbConnection(_station_db_con);

            try
            {
                conn.Open();
                // The bind order here must follow this statement's own SET list, which places
                // StationVersion between the pulse volumes and pulse types.
                OleDbCommand cmd = new OleDbCommand(update, conn);
                cmd.Parameters.AddWithValue("@new_RadioID", fieldStation.RadioID);
                cmd.Parameters.AddWithValue("@new_StationNumber", fieldStation.StationNumber);
                cmd.Parameters.AddWithValue("@new_Active", true);
                cmd.Parameters.AddWithValue("@new_ConfigCRC", fieldStation.ConfigCRC);
                cmd.Parameters.AddWithValue("@new_AquaflexSN1", fieldStation.AquaflexSN1);
				cmd.Parameters.AddWithValue("@new_AquaflexSN2", fieldStation.AquaflexSN2);
                cmd.Parameters.AddWithValue("@new_BatteryVoltage", fieldStation.BatteryVoltage);
                cmd.Parameters.AddWithValue("@new_BatteryOK", fieldStation.BatteryOK);
                cmd.Parameters.AddWithValue("@new_LoggingStarted", fieldStation.LoggingStarted);
                cmd.Parameters.AddWithValue("@new_ChannelsInUse", fieldStation.ChannelsInUse);

                int i = 0;
                foreach (int aquaflexID in fieldStation.Channels)
                {
                    i++;
                    cmd.Parameters.AddWithValue("@new_Channel" + i.ToString(), aquaflexID);
				}
				cmd.Parameters.AddWithValue("@new_PulseInput1Volume", fieldStation.PulseInput1Vol);
				cmd.Parameters.AddWithValue("@new_PulseInput2Volume", fieldStation.PulseInput2Vol);
                cmd.Parameters.AddWithValue("@new_StationVersion", fieldStation.StationVersion);
                cmd.Parameters.AddWithValue("@new_PulseInput1Type", fieldStation.PulseInput1Type);
                cmd.Parameters.AddWithValue("@new_PulseInput2Type", fieldStation.PulseInput2Type);
                cmd.Parameters.AddWithValue("@new_AnalogZero", fieldStation.AnalogZero);
                cmd.Parameters.AddWithValue("@new_AnalogSlope", fieldStation.AnalogMax);
                cmd.Parameters.AddWithValue("@new_WellSensorDepth", fieldStation.WellSensorDepth);
                // A null firmware version is bound as given; unlike Create_ActiveFieldStation, no
                // "" is substituted.
                cmd.Parameters.AddWithValue("@new_RadioFirmwareVersion", fieldStation.RadioFirmwareVersion);
                cmd.Parameters.AddWithValue("@new_LoggingInterval", fieldStation.LoggingInterval); 
				cmd.Parameters.AddWithValue("@id", id);

				records_affected = cmd.ExecuteNonQuery();
                
				cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_Config4: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// This is to stop the Aquaflex database from being updated with false pulse volumes
		/// if this column is populated then it implies that the station database has been updated.
        /// </summary>
        private int Update_FieldStation_PulseVol(int vol, string field, int id)
        {
            // The column name cannot be a parameter, so the statement is built by concatenation;
            // the only callers pass _FIELD_PULSE_VOL_1 or _FIELD_PULSE_VOL_2. Volume 40 for input
            // 1 on Id 7 gives "UPDATE tblASHUnits SET PulseInput1Volume = 40 WHERE Id = 7".
            string update = "UPDATE tblASHUnits SET " + field + " = " + vol.ToString() +
                " WHERE Id = " + id.ToString();

			int records_affected =-1;

            OleDbConnection conn = new OleDbConnection(_station_db_con);

            try
            {
                conn.Open();

                OleDbCommand cmd = new OleDbCommand(update, conn);
                // Each call opens its own connection, so Update_FieldStation may open up to four
                // connections in turn.
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error inUpdate_FieldStation_PulseVol: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        public int Update_FieldStation_ForPulseTypes(DataBlock_FieldStation fieldStation, int id)
        {
            // Writes only the two pulse types. Update_FieldStation calls it when the minor version
            // is above 21, and it is public so other code can call it on its own.
            string update = "UPDATE tblASHUnits SET " + "PulseInput1Type = @new_PulseInput1Type, " +
				 "PulseInput2Type = @new_PulseInput2Type " +
				 "WHERE (Id = @id)";

			int records_affected = -1;

			OleDbConnection conn = new OleDbConnection(_station_db_con);

			try
			{
				conn.Open();
				OleDbCommand cmd = new OleDbCommand(update, conn);
				// Bound in the order PulseInput1Type, PulseInput2Type, Id, matching the two SET
				// placeholders and the WHERE placeholder.
				cmd.Parameters.AddWithValue("@new_PulseInput1Type", fieldStation.PulseInput1Type);
				cmd.Parameters.AddWithValue("@new_PulseInput2Type", fieldStation.PulseInput2Type);
				cmd.Parameters.AddWithValue("@id", id);

				records_affected = cmd.ExecuteNonQuery();

				cmd.Dispose();
			}
			catch (Exception e)
			{
				throw new Exception("Error in Update_FieldStation_ForPulseTypes: Failed to create a database connection.\r\n" + e.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return records_affected;
        }

        internal int Update_FieldStation_ActiveFlag(StringCollection stations, bool active)
        {
            // No stations, no IN list: nothing to update.
            if (stations.Count == 0)
                return 0;
            // For three radio IDs, the loop builds "(@id0,@id1,@id2," and the Substring below
            // drops the last comma before ")" closes the list. The second loop binds the IDs in
            // the same order, with null entries matched as "".
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd;
            string ids = "(";
            int n = 0;
            foreach(string s in stations)
            {
                ids += "@id" + n.ToString() + ",";
                n++;
            }

            // The early return for an empty collection guarantees at least one "@idN," here, so
            // removing one character leaves a valid list.
            ids = ids.Substring(0, ids.Length - 1);
            ids += ")";

            // active.ToString() writes True or False straight into the statement, which the
            // provider reads as boolean literals.
            string update = "UPDATE tblASHUnits SET Active = " + active.ToString() +
                            " Where RadioID IN " + ids;

            try
            {
                conn.Open();
                cmd = new OleDbCommand(update, conn);
                n = 0;
                foreach (string s in stations)
                {
                    cmd.Parameters.AddWithValue("@id" + n.ToString(), s ?? "");
                    n++;
                }

                // Returns the number of rows whose RadioID is in the list; IDs not present in the
                // table simply match nothing.
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_ActiveFlag: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// set the active flag for all field stations in the database
        /// </summary>
        internal int Update_FieldStation_AllActiveFlag(bool active)
        {
            // No WHERE clause: every row in tblASHUnits gets the flag, and the return value is the
            // number of rows updated.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            OleDbCommand cmd;

            string update = "UPDATE tblASHUnits SET Active = " + active.ToString();

            try
            {
                conn.Open();
                cmd = new OleDbCommand(update, conn);

                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_AllActiveFlag: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// update the last record time in the database
        /// </summary>
        internal int UpdateFieldStation_LastRecordTime(string radioID, string stationNumber, DateTime lastRecordTime)
        {
            // Only rows matching both the radio ID and the station number change. The time
            // parameter is typed as OleDbType.Date explicitly instead of being inferred by
            // AddWithValue, and stationNumber is bound as text for the provider to compare with
            // the column.
            int record_affected = -1;

            string update = "UPDATE tblASHUnits SET LastRecordTime = @new_LastRecordTime " +
                "WHERE RadioID = @RadioID AND StationNumber = @StationNumber";

            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            try
            {
                OleDbCommand cmd = new OleDbCommand(update, conn);
                conn.Open();
                // The command was built before Open, so the parameters are still added before
                // execution, in the order the placeholders appear.
                cmd.Parameters.Add("@new_LastRecordTime", OleDbType.Date).Value = lastRecordTime;
                cmd.Parameters.AddWithValue("@RadioID", radioID);
                cmd.Parameters.AddWithValue("@StationNumber", stationNumber);

                record_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in UpdateFieldStation_LastRecordTime: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return record_affected;
        }

        /// <summary>
        /// Keyed by radio ID only, so every row with that ID gets the time. lastRecordTime is
        /// parsed with Convert.ToDateTime in the current culture, and a string that does not parse
        /// is rethrown as a connection error before any update.
        /// </summary>
        internal int UpdateFieldStation_LastRecordTime(string radioID, string lastRecordTime)
        {
            int record_affected = -1;

            string update = "UPDATE tblASHUnits SET LastRecordTime = @new_LastRecordTime " +
                "WHERE RadioID = @RadioID";

            OleDbConnection conn = new OleDbConnection(_station_db_con);

            try
            {
                OleDbCommand cmd = new OleDbCommand(update, conn);
                conn.Open();
                cmd.Parameters.AddWithValue("@new_LastRecordTime", Convert.ToDateTime(lastRecordTime));
                cmd.Parameters.AddWithValue("@RadioID", radioID);

                record_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in UpdateFieldStation_LastRecordTime: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return record_affected;
        }

        /// <summary>
        /// set the up to date flag for all field stations of a network
        /// </summary>
        internal int Update_FieldStation_UpToDate_Network(int NetworkCode, bool upToDate)
        {
            // Sets the flag on every station in one network and returns how many matched, 0 for an
            // unused code.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            try
            {
                OleDbCommand cmd = new OleDbCommand("UPDATE tblASHUnits SET UpToDate = @new_UpToDate WHERE (NetworkCode = @NetworkCode)", conn);
                conn.Open();
                cmd.Parameters.AddWithValue("@new_UpToDate", upToDate);
                cmd.Parameters.AddWithValue("@NetworkCode", NetworkCode);

                records_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_UpToDate_Network: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// set the up to date flag for one field station
        /// </summary>
        internal int Update_FieldStation_UpToDate(int stationID, bool upToDate)
        {
            // Targets a single row by database Id; returns 0 when that Id does not exist.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            try
            {
                OleDbCommand cmd = new OleDbCommand("UPDATE tblASHUnits SET UpToDate = @new_UpToDate WHERE Id = @ID", conn);
                conn.Open();
                cmd.Parameters.AddWithValue("@new_UpToDate", upToDate);
                cmd.Parameters.AddWithValue("@ID", stationID);
 
                records_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_UpToDate: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// set the up to date flag for all field stations in the database
        /// </summary>
        internal int Update_FieldStation_AllUpToDate(bool upToDate)
        {
            // No WHERE clause, so every station row gets the same flag.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            try
            {
                OleDbCommand cmd = new OleDbCommand("UPDATE tblASHUnits SET UpToDate = @new_UpToDate", conn);
                conn.Open();
                cmd.Parameters.AddWithValue("@new_UpToDate", upToDate);

                records_affected = cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_AllUpToDate: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// update a field station database row status flags
        /// </summary>
        internal int Update_FieldStationStatusSettings(DataBlock_FieldStation fieldStation)
        {
            // Writes only battery voltage, battery OK and logging flag, keyed by the block's
            // StationDatabaseID rather than an id argument, so the block must come from a reader
            // that fills that field, such as Read_StationDetails.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            try
            {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand("UPDATE tblASHUnits SET " +
                    "BatteryVoltage = @new_BatteryVoltage, " +
                    "BatteryOK = @new_BatteryOK, " +
                    "LoggingStarted = @new_LoggingStarted " +
                    "WHERE Id = @ID", conn);

                cmd.Parameters.AddWithValue("@new_BatteryVoltage", fieldStation.BatteryVoltage);
                cmd.Parameters.AddWithValue("@new_BatteryOK", fieldStation.BatteryOK);
                cmd.Parameters.AddWithValue("@new_LoggingStarted", fieldStation.LoggingStarted);
                cmd.Parameters.AddWithValue("@ID", fieldStation.StationDatabaseID);
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStationStatusSettings: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }

        /// <summary>
        /// Called from the GUI to update the parameters of a StationDatabase row
        /// </summary>
        internal int Update_StationDatabaseRow(string stationName, DateTime lastTime, 
            string comments, string id, bool frost, string netName, 
            float analogZero, float analogMax, bool download, float wellSensorDepth, 
            string p1MaxFlowRate, 
            string p2MaxFlowRate, string groupSel, string radioFirmwareVersion,
            string downloadInterval,
            string aqua1Max,
            string aqua1Min,
            string aqua2Max,
            string aqua2Min,
            string alarmEmail,
            string alarmPhone,
            string wellDepthMax,
            string analogMaxValue,
            string analogMinValue,
            string hydrologgerMax,
            string hydrologgerMin,
            string loggingInterval,
            int netCode, string RadioID)
        {
            // Default DateTime serves as the marker for "no time": a lastTime equal to it is
            // written as NULL.
            DateTime localLastTime = new DateTime();
			int updated_rows = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);

			try
			{
				conn.Open();
				// The SET list and the AddWithValue calls below match one for one, ending with
				// @Id. The limit fields arrive as strings for the provider to convert, and id is
				// bound as text against the Id column.
				OleDbCommand cmd = new OleDbCommand("UPDATE tblASHUnits SET " + 
					"Download = @download, " +
					"StationName = @stationName, " +
					"LastRecordTime = @lastTime, " +
					"Comments = @comments, " +
					"FrostMonitor = @frost, " +
					"NetworkName = @netName, " +
					"AnalogZero = @analogZero, " +
					"AnalogSlope = @analogSlope, " +
					"WellSensorDepth = @WellSensorDepth, " +
					"P1MaxFlowRate = @P1MaxFlowRate, " +
					"P2MaxFlowRate = @P2MaxFlowRate, " +
					"GroupSel = @groupSel, " +
					"RadioFirmwareVersion = @RadioFirmwareVersion, " +
					"DownloadInterval = @DownloadInterval, " +
					"Aqua1Max = @Aqua1Max, " +
					"Aqua1Min = @Aqua1Min, " +
					"Aqua2Max = @Aqua2Max, " +
					"Aqua2Min = @Aqua2Min, " +
					"AlarmEmail = @AlarmEmail, " +
					"AlarmPhone = @AlarmPhone, " +
					"WellDepthMax = @WellDepthMax, " +
					"AnalogMaxValue = @AnalogMaxValue, " +
					"AnalogMinValue = @AnalogMinValue, " +
					"HydrologgerMax = @HydrologgerMax, " +
					"HydrologgerMin = @HydrologgerMin, " +
					"LoggingInterval = @LoggingInterval, " +
					"NetworkCode = @netCode, " +
					"RadioID = @radioID " +
					"WHERE (Id = @Id)", conn);
				cmd.Parameters.AddWithValue("@download", download);
				cmd.Parameters.AddWithValue("@stationName", stationName);
				// A cleared LastRecordTime means Read_StationLastRecordTime leaves this station
				// out until a new time is written.
				if (lastTime == localLastTime)
				{
					cmd.Parameters.AddWithValue("@lastTime", System.DBNull.Value);
				}
				else
				{
					cmd.Parameters.AddWithValue("@lastTime", lastTime);
				}

				cmd.Parameters.AddWithValue("@comments", comments);
				cmd.Parameters.AddWithValue("@frost", frost);
				cmd.Parameters.AddWithValue("@netName", netName);
				cmd.Parameters.AddWithValue("@analogZero", analogZero);
				cmd.Parameters.AddWithValue("@analogSlope", analogMax);
				cmd.Parameters.AddWithValue("@WellSensorDepth", wellSensorDepth);
				cmd.Parameters.AddWithValue("@P1MaxFlowRate", p1MaxFlowRate);
				cmd.Parameters.AddWithValue("@P2MaxFlowRate", p2MaxFlowRate);
				cmd.Parameters.AddWithValue("@groupSel", groupSel);
				cmd.Parameters.AddWithValue("@RadioFirmwareVersion", radioFirmwareVersion);
				cmd.Parameters.AddWithValue("@DownloadInterval", downloadInterval);
				cmd.Parameters.AddWithValue("@Aqua1Max", aqua1Max);
				cmd.Parameters.AddWithValue("@Aqua1Min", aqua1Min);
				cmd.Parameters.AddWithValue("@Aqua2Max", aqua2Max);
				cmd.Parameters.AddWithValue("@Aqua2Min", aqua2Min);
				cmd.Parameters.AddWithValue("@AlarmEmail", alarmEmail);
				cmd.Parameters.AddWithValue("@AlarmPhone", alarmPhone);
				cmd.Parameters.AddWithValue("@WellDepthMax", wellDepthMax);
				cmd.Parameters.AddWithValue("@AnalogMaxValue", analogMaxValue);
				cmd.Parameters.AddWithValue("@AnalogMinValue", analogMinValue);
				cmd.Parameters.AddWithValue("@HydrologgerMax", hydrologgerMax);
				cmd.Parameters.AddWithValue("@HydrologgerMin", hydrologgerMin);
				cmd.Parameters.AddWithValue("@LoggingInterval", loggingInterval);
				// netCode -1 writes NULL, which DatabaseNULL_To_Int later reads back as 0.
				if (netCode == -1)
				{
					cmd.Parameters.AddWithValue("@netCode", System.DBNull.Value);
				}
				else
				{
					cmd.Parameters.AddWithValue("@netCode", netCode);
				}
				cmd.Parameters.AddWithValue("@radioID", RadioID);
				
				cmd.Parameters.AddWithValue("@Id", id);


				// Returns the number of rows with this Id, normally 1, or 0 when the Id is absent.
				updated_rows = cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
			catch (Exception e)
			{
				throw new Exception("Error in Update_StationDatabaseRow: Failed to create a database connection.\r\n" + e.Message);
			}
			finally
			{
				conn.Dispose();
			}

			return updated_rows;
        }

        /// <summary>
        /// Re-Arm Alarm Flags after being called after an FS has been sent a Frost Notification
        /// </summary>
        internal int Update_FrostMonitor_ReArm(bool criticalAlarmSent, bool warningAlarmSent, int id)
        {
            // Sets both alert-sent flags for one Id; failures are rethrown, and the using blocks
            // dispose command and connection either way.
            int updated_rows = -1;
            string update = "UPDATE tblASHUnits SET CriticalAlertSent = @c_alarm, WarningAlertSent = @w_alarm WHERE Id = @ID";

            using (OleDbConnection conn = new OleDbConnection(_station_db_con))
            {
                try
                {
                    conn.Open();
                    using (OleDbCommand cmd = new OleDbCommand(update, conn))
                    {
                        cmd.Parameters.AddWithValue("@c_alarm", criticalAlarmSent);
                        cmd.Parameters.AddWithValue("@w_alarm", warningAlarmSent);
                        cmd.Parameters.AddWithValue("@ID", id);
                        updated_rows = cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Error in Update_FrostMonitor_ReArm: Failed to create a database connection.\r\n" + e.Message);
                }
            }
            return updated_rows;
        }

        internal int Update_FrostMonitor_AlertSentDate(int id)
        {
            // Stamps the current local time on one row. Every exception is swallowed, so -1 is the
            // only sign of a failure.
            int updated_rows = -1;
            string update = "UPDATE tblASHUnits SET alertsentdate = @alert_sent WHERE Id = @ID";

            using (OleDbConnection conn = new OleDbConnection(_station_db_con))
            {
                try
                {
                    conn.Open();
                    using (OleDbCommand cmd = new OleDbCommand(update, conn))
                    {
                        cmd.Parameters.Add("@alert_sent", OleDbType.Date).Value = DateTime.Now;
                        cmd.Parameters.AddWithValue("@ID", id);
                        updated_rows = cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception)
                {
                }
            }
            return updated_rows;
        }

        /// <summary>
        /// deletes the record that matches the QueryString passed in
        /// </summary>
        internal int Delete_StationDatabaseRow(string where)
        {
			// Deletes all rows matching where, which is placed verbatim inside parentheses;
			// "DELETE * FROM" is the form the provider accepts. Returns the number of rows
			// removed.
			int records_affected = -1;
			OleDbConnection conn = new OleDbConnection(_station_db_con);

			try
			{
                OleDbCommand cmd = new OleDbCommand("DELETE * FROM tblASHUnits WHERE (" + where + ")", conn);
                conn.Open();
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Delete_StationDatabaseRow: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }


        public ArrayList Read_AllNetworkNames()
        {
            // Returns only the names, sorted; the ID column is selected but not copied, and
            // Read_NetworkCode maps a name back to its code.
            string select = "SELECT ID, NetworkName FROM NetworkSettings ORDER BY NetworkName";
            ArrayList list = new ArrayList();

			OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);

            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
					list.Add(reader["NetworkName"].ToString());
                }
                reader.Close();
                reader.Dispose();
                return list;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_AllNetworkNames: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        public ArrayList Read_AllNetworkCodes()
        {
            // Only networks flagged Download = True, distinct and ascending; each code is a boxed
            // int, and a NULL code makes Convert.ToInt32 throw, which is rewrapped below.
            string select = "SELECT DISTINCT NetworkCode FROM NetworkSettings WHERE Download = True ORDER BY NetworkCode";
            ArrayList list = new ArrayList();
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
					list.Add(Convert.ToInt32(reader["NetworkCode"]));
                }
                reader.Close();
                reader.Dispose();

                return list;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_AllNetworkCodes: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

		public void Update_AllNetworkCodesInFieldStation(int newNetworkCode)
		{
			// No WHERE clause, so every station row moves to newNetworkCode. The parameter is
			// typed Integer explicitly, and the affected count is discarded.
			string update = "UPDATE tblASHUnits SET NetworkCode = @networkCode";

			using (OleDbConnection conn = new OleDbConnection(_station_db_con))
			{
				try
				{
					conn.Open();
					using (OleDbCommand cmd = new OleDbCommand(update, conn))
					{
                        cmd.Parameters.Add("@networkCode", OleDbType.Integer).Value = newNetworkCode;
						cmd.ExecuteNonQuery();
					}
				}
				catch (Exception e)
				{
					throw new Exception("Error in Update_AllNetworkCodesInFieldStation: Failed to create a database connection.\r\n" + e.Message);
				}
				
			}
			
		}

        /// <summary>
        /// gets the friendly name of the network given the network code
        /// </summary>
        public string Read_NetworkName(int netCode)
        {
			// Returns string.Empty when no network has the code; with several matches the last row
			// read wins.
			string networkName = string.Empty;
            string select = "SELECT NetworkName FROM NetworkSettings WHERE NetworkCode = " + netCode.ToString();
      
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
					networkName = reader["NetworkName"].ToString();
                }
                reader.Close();
                reader.Dispose();
                return networkName;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_NetworkName: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        public int Read_NetworkCode(string netName)
        {
            // Returns -1 when no network has the name; with duplicate names the last row read
            // decides.
            int networkCode = -1;
            string select = "SELECT NetworkCode FROM NetworkSettings WHERE NetworkName = @NetworkName";
            
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
            cmd.Parameters.AddWithValue("@NetworkName", netName ?? "");
            try
            {
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
					networkCode = Convert.ToInt32(reader["NetworkCode"]);
                }
                reader.Close();
                reader.Dispose();
                return networkCode;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_NetworkCode: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        public NetworkSettings Read_NetworkSettings(int netCode)
        {
            // Fills ns from the last row with the code. The address and port are read with the
            // same column constants as tblASHUnits, so NetworkSettings must use the IPNumber and
            // Port names too.
            string select = string.Empty;
            select = "SELECT ID, NetworkCode, NetworkName, IPNumber, Port, AquaflexDBPath FROM NetworkSettings WHERE NetworkCode = " + netCode.ToString();
            
			OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(select, conn);
			OleDbDataReader reader;
            NetworkSettings ns = new NetworkSettings();
            try
            {
				conn.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    ns.ID = Convert.ToInt32(reader["ID"]);
                    ns.NetworkCodeNumber = DatabaseNULL_To_Int(reader, "NetworkCode");
                    ns.NetworkName = reader["NetworkName"].ToString();
					ns.IPAddress = reader[_FIELD_IP_ADDRESS].ToString();
                    ns.PortNumber = DatabaseNULL_To_Int(reader, _FIELD_PORT_NUMBER);
                    ns.AquaflexDatabasePath = reader["AquaflexDBPath"].ToString();
                }
                reader.Close();
                reader.Dispose();
                // Set becomes true whenever the query ran without error, even if no row matched,
                // so an unknown code returns a block with its default values and Set true.
                ns.Set = true;
                return ns;
            }
            catch (Exception e)
            {
                throw new Exception("Error in Read_NetworkSettings: Failed to create a database connection.\r\n" + e.Message);
            }
			finally
			{
                cmd.Dispose();
                conn.Dispose();
			}
        }

		internal int Update_NetworkDatabaseRow(NetworkSettings ns, bool download)
		{
			// OleDb binds these values by position: the first AddWithValue fills @new_Download,
			// the second @new_NetworkCode and so on through @ID, whatever names the calls use, so
			// the call order must keep matching this SET list.
			string update= "UPDATE NetworkSettings SET " +
				   "Download = @new_Download, " +
				   "NetworkCode = @new_NetworkCode, " +
				   "NetworkName = @new_NetworkName, " +
				   "IPNumber = @new_IPNumber, " +
				   "Port = @new_Port, " +
				   "AquaflexDBPath = @new_AquaflexDBPath " +
				   "WHERE ID = @ID";
			int records_affected = -1;

            OleDbConnection conn = new OleDbConnection(_station_db_con);

			try
			{
				OleDbCommand cmd = new OleDbCommand(update, conn);
				conn.Open();
				cmd.Parameters.AddWithValue("@new_NetworkCode", download);
				cmd.Parameters.AddWithValue("@new_NetworkCode", ns.NetworkCodeNumber);
				cmd.Parameters.AddWithValue("@new_NetworkName", ns.NetworkName);
				cmd.Parameters.AddWithValue("@new_IPNumber", ns.IPAddress);
				cmd.Parameters.AddWithValue("@new_Port", ns.PortNumber);
				cmd.Parameters.AddWithValue("@new_AquaflexDBPath", ns.AquaflexDatabasePath);
				cmd.Parameters.AddWithValue("@ID", ns.ID);

				records_affected = cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
			catch (Exception e)
			{
				throw new Exception("Error in Update_NetworkDatabaseRow: Failed to create a database connection.\r\n" + e.Message);
			}
			finally
			{
                conn.Dispose();
			}

			return records_affected;
		}

		internal int Delete_NetworkDatabaseRow(int id)
		{
			// Deletes by NetworkSettings ID only; station rows that still carry that network's
			// code are left unchanged.
			int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);

			try
			{
                OleDbCommand cmd = new OleDbCommand("DELETE * FROM NetworkSettings WHERE ID = " + id.ToString(), conn);
                conn.Open();
                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Delete_NetworkDatabaseRow: Failed to create a database connection.\r\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }
            return records_affected;
        }

        /// <summary>
        /// set the active flag for all field stations in th database with this Network ID
        /// </summary>
        internal int Update_FieldStation_AllActiveFlag(int NetworkCode, bool active)
        {
            // Writes the same True or False literal as the overload without a network code,
            // limited to one code; rows whose NetworkCode is NULL do not match.
            int records_affected = -1;
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            
            OleDbCommand cmd;

			string update = "UPDATE tblASHUnits SET Active = " + active.ToString() +
				" WHERE NetworkCode = " + NetworkCode.ToString();

            try
            {
                conn.Open();
                cmd = new OleDbCommand(update, conn);

                records_affected = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Error in Update_FieldStation_AllActiveFlag: Failed to create a database connection.\n" + e.Message);
            }
            finally
            {
                conn.Dispose();
            }

            return records_affected;
        }
    }
}
