/*
 * Prepares the registry settings and the Jet station database when the program starts, then asks
 * the connected station which mode it is in. StartUp runs FirstRun. For a missing database,
 * FirstRun creates a new one, brings it to schema version 7 and may copy units from an older
 * station database. For an existing database, it reads the stored version and runs each
 * Create_VersionN_Tables step still needed, in ascending order. Every database method rebuilds its
 * connection string from the registry's StationDatabase path, so that path must be set before any
 * of them runs. SetMode runs only when a com type is configured; it stores the station mode and,
 * for a base station, writes route files beside the database.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Data;
using System.Data.OleDb;

using CyveVo.Library.SystemEnviromentManager;
using CyveVo.BaseStation;


namespace CyveVo
{
    /// <summary>
    /// Installation manager: sets up the registry settings and the station database,
    /// upgrading an older station database to the current version.
    /// </summary>
    public class Install
    {
        /// <summary>
        /// Raised by OnUpdate with a progress number and a message. The calls in this class pass
        /// 10, 20, 40, 60 or 80, with text that usually ends in a line break.
        /// </summary>
        public event ProcessingStatus Updated;
        /// <summary>
        /// Holds the version string returned by the station in SetMode. It stays empty when SetMode
        /// is not reached or the query throws.
        /// </summary>
        private string _version = "";
        /// <summary>
        /// Connection string for the current station database. Each database method rebuilds it
        /// from the registry path at its start, so nothing carries over between calls.
        /// </summary>
        private string _station_db_con = "";
        /// <summary>
        /// Connection string for the older station database under the install path. Only
        /// TransferStationDatabaseData sets and uses it.
        /// </summary>
        private string _old_station_con = "";
        /// <summary>
        /// Prefix for every connection string in this class. A full string is this text followed
        /// directly by the database file path, with nothing in between.
        /// </summary>
        private string _JET_OLEDB_CONNECTION = "Provider=Microsoft.Jet.OLEDB.4.0; data source=";

        //reg settings
        private RegistryManager _regSettings = new RegistryManager();
        /// <summary>
        /// Supplies the install paths, the station database file name, and the checks and creation
        /// call for the station databases. FirstRun and TransferStationDatabaseData use it.
        /// </summary>
        private MachineDetails _systemInstall = new MachineDetails();

        /// <summary>
        /// Forwards progress to subscribers. With no handler attached the event field is null, so
        /// the call does nothing.
        /// </summary>
        protected virtual void OnUpdate(int complete, string message)
        {
            if (Updated!= null)
                Updated(complete, message);
        }

        /// <summary>
        /// Exposes the station version read in SetMode, so it is filled only after StartUp has
        /// reached the station query.
        /// </summary>
        public string version
        {
            get { return _version; }
        }
        
        /// <summary>
        /// An exception from FirstRun leaves StartUp before the com setting is read, so SetMode
        /// runs only after FirstRun has completed.
        /// </summary>
        public void StartUp()
        {
            OnUpdate(10, "Initialising.............\r\n");
            // Runs the registry and database setup. Its exceptions are not caught here and reach
            // the caller already wrapped with the install message.
            FirstRun();          
            

            // An empty com type skips the station query entirely and only reports 80 with a
            // request to configure the port. The registry mode then keeps whatever value it had.
            if( _regSettings.ComType.Length > 0)
                SetMode();
            else
                OnUpdate(80, "No serial com port set, please configure correct port\r\n");
    
        }

        /// <summary>
        /// Copies units from the older station database into the new one. The old table is read
        /// with 28 columns; the new one is read with the same 28 plus six more. The old rows are
        /// merged in, every row gets default pulse settings and a generated name, and every row of
        /// the merged table is then sent to the new database as an INSERT.
        /// </summary>
        private void TransferStationDatabaseData()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            _old_station_con = _JET_OLEDB_CONNECTION + _systemInstall.ASHInstallPath + _systemInstall.StationDatabaseName;

            // Column list of the older table: the 28 columns that both tables share.
            string selectQuery1 = "SELECT StationNumber, RadioID, ConfigCRC, LastRecordTime, Active, UpToDate, " +
                                 "AquaflexSN1,        AquaflexSN2, BatteryVoltage, BatteryOK, LoggingStarted, ChannelsInUse, Channel1, Channel2, " +
                                 "Channel3, Channel4, Channel5, Channel6, Channel7, Channel8, Channel9, Channel10, Channel11, " +
                                 "Channel12, Channel13, Channel14, Channel15, Channel16  FROM tblASHUnits";

            // The old query's columns plus six later fields. The command builder derives the
            // INSERT from this select, so this column order fixes the order of the insert
            // parameters.
            string selectQuery2 = "SELECT StationNumber, RadioID, ConfigCRC, LastRecordTime, Active, UpToDate, " +
                                "AquaflexSN1,        AquaflexSN2, BatteryVoltage, BatteryOK, LoggingStarted, ChannelsInUse, Channel1, Channel2, " +
                                "Channel3, Channel4, Channel5, Channel6, Channel7, Channel8, Channel9, Channel10, Channel11, " +
                                "Channel12, Channel13, Channel14, Channel15, Channel16, PulseInput1Volume, PulseInput2Volume, " +
                                "PulseInput1Type, PulseInput2Type, StationName, StationVersion  FROM tblASHUnits";

            // ASH Station database
            OleDbConnection oldCon = new OleDbConnection(_old_station_con);
            OleDbDataAdapter oldStation = new OleDbDataAdapter();
            oldStation.SelectCommand = new OleDbCommand(selectQuery1, oldCon);
            // The old connection is opened before the try, so a failure to open it is not wrapped
            // in the transfer message below.
            oldCon.Open();

            // Aqua Station database
            OleDbConnection newCon = new OleDbConnection(_station_db_con);
            OleDbDataAdapter newStation = new OleDbDataAdapter();
            newStation.SelectCommand = new OleDbCommand(selectQuery2, newCon);
            
            try
            {
                // The new connection stays open through the inserts because ExecuteNonQuery on the
                // generated command needs an open connection. Fill alone would open and close it
                // by itself.
                newCon.Open();

                // data set for old database
                DataSet oldDataSet = new DataSet();
                // Fill with default settings adds the columns but no primary key, so this table
                // has no key.
                oldStation.Fill(oldDataSet, "tblASHUnits");

                // data set for new database
                DataSet currentDataSet = new DataSet();
                // The new table may already hold rows. They are read here and stay in the set
                // alongside the old rows.
                newStation.Fill(currentDataSet, "tblASHUnits");

                // Merge dataset adding missing columns to the new table and data to the new dataset
                currentDataSet.Merge(oldDataSet);

                // update Pulse inputs
                foreach (DataRow r in currentDataSet.Tables["tblASHUnits"].Rows)
                {
                    // Runs over every row of the merged table. Neither table has a key, so the
                    // merge appends the old rows instead of matching them, and the old rows arrive
                    // with no value in the six later columns. These four pulse fields are set to 0
                    // for every row.
                    r["PulseInput1Volume"] = 0;
                    r["PulseInput2Volume"] = 0;
                    r["PulseInput1Type"] = 0;
                    r["PulseInput2Type"] = 0;
                    // Names each unit from its number; for example, StationNumber 12 gives
                    // "Station 12". StationVersion is not set here, so old rows keep no value in
                    // it.
                    r["StationName"] = "Station " + r["StationNumber"].ToString();
                }

                // The builder reads the select command's schema to produce the INSERT, which works
                // because selectQuery2 names a single table.
                OleDbCommandBuilder ocb = new OleDbCommandBuilder(newStation);

                // Passing true names the parameters after the columns, but the loop below still
                // fills them by position, not by name.
                newStation.InsertCommand = ocb.GetInsertCommand(true);

                // Update all the records with new values.
               foreach (DataRow r in currentDataSet.Tables["tblASHUnits"].Rows)
               {
                    // Indexes both the parameters and the row's ItemArray. This relies on the data
                    // table's column order matching the order of the insert parameters built from
                    // selectQuery2.
                    int i = 0;
                    foreach (DataColumn c in currentDataSet.Tables["tblASHUnits"].Columns)
                    {
                        // Writes each column name to the console as its value is bound.
                        Console.WriteLine(c.ColumnName.ToString());
                        // Copies the value at position i; a DBNull in the row is sent as DBNull.
                        newStation.InsertCommand.Parameters[i].Value = r.ItemArray[i]; 
                        i = i + 1;
                    }
                    // Runs one INSERT per row on the open new connection. A failure stops the loop
                    // and goes to the catch below.
                    newStation.InsertCommand.ExecuteNonQuery();

                    oldDataSet.Dispose();
                    currentDataSet.Dispose();
                };
                
            }
            catch (Exception e)
            {
                // Rethrows any failure in the transfer, including provider errors, as a plain
                // Exception with the message appended. The original exception object is not kept
                // as an inner exception.
                throw new Exception("Could not transfer data to the new version of the Station Database\n" + e.Message);
            }
            finally
            {
                // Releases both connections and both adapters whether or not the transfer
                // succeeded.
                oldCon.Dispose();
                newCon.Dispose();
                oldStation.Dispose();
                newStation.Dispose();
            }
        }

        /// <summary>
        /// Blanks the columns added for version 5/6 where a row holds no value in them yet, so
        /// values already stored (a version 5 database) stay; this runs after those columns
        /// exist, so the UPDATE can name them.
        /// </summary>
        private void InitialiseNewDataFieldsUpToVersion6()
        {
            // Rebuilt from the registry path, the same path used by the version 5 and 6 column
            // statements that run before this.
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            // Each IIF keeps a stored value and writes an empty string only where the column is
            // null. For example, a row with Aqua1Min '3' keeps '3', while a null Aqua1Min becomes
            // ''. The UPDATE has no WHERE clause, so it touches every row of the table.
            string updateCommand = "UPDATE tblASHUnits SET P1MaxFlowRate = IIF(P1MaxFlowRate Is Null, '', P1MaxFlowRate), " +
                                   "P2MaxFlowRate = IIF(P2MaxFlowRate Is Null, '', P2MaxFlowRate), " +
                                   "RadioFirmwareVersion = IIF(RadioFirmwareVersion Is Null, '', RadioFirmwareVersion), " +
                                   "DownloadInterval = IIF(DownloadInterval Is Null, '', DownloadInterval), " +
                                   "Aqua1Min = IIF(Aqua1Min Is Null, '', Aqua1Min), Aqua1Max = IIF(Aqua1Max Is Null, '', Aqua1Max), " +
                                   "Aqua2Min = IIF(Aqua2Min Is Null, '', Aqua2Min), Aqua2Max = IIF(Aqua2Max Is Null, '', Aqua2Max), " +
                                   "AlarmEmail = IIF(AlarmEmail Is Null, '', AlarmEmail), AlarmPhone = IIF(AlarmPhone Is Null, '', AlarmPhone), " +
                                   "WellDepthMax = IIF(WellDepthMax Is Null, '', WellDepthMax), " +
                                   "AnalogMaxValue = IIF(AnalogMaxValue Is Null, '', AnalogMaxValue), " +
                                   "AnalogMinValue = IIF(AnalogMinValue Is Null, '', AnalogMinValue), " +
                                   "HydrologgerMax = IIF(HydrologgerMax Is Null, '', HydrologgerMax), " +
                                   "HydrologgerMin = IIF(HydrologgerMin Is Null, '', HydrologgerMin), " +
                                   "LoggingInterval = IIF(LoggingInterval Is Null, '', LoggingInterval)";

            // Used below only as a probe for whether the table has rows; the selected value itself
            // is never read.
            string getWellSensor = "SELECT WellSensorDepth FROM tblASHUnits";
                    
            try
            {
                // One connection serves both the probe and the UPDATE. The using block closes it
                // even when either command fails.
                using (OleDbConnection conn = new OleDbConnection(_station_db_con))
                {
                    conn.Open();

                    using (OleDbCommand cmd = new OleDbCommand(getWellSensor, conn))
                    {
                        // ExecuteScalar gives null only when the table has no rows; otherwise the
                        // rows whose depth is empty (DBNull) get '0' and stored depths stay.
                        if (cmd.ExecuteScalar() != null)
                            updateCommand = updateCommand + ", WellSensorDepth = IIF(WellSensorDepth Is Null, '0', WellSensorDepth)";
                    }

                    // Runs the combined UPDATE. If any column it names is missing, the provider
                    // fails and the catch below wraps the error.
                    using (OleDbCommand cmd = new OleDbCommand(updateCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                // Wraps every failure, so Create_Version6_Tables and then FirstRun receive a plain
                // Exception carrying the provider message.
                throw new Exception("Could not initialise new fields \n" + e.Message);
            }
        }

        /// <summary>
        /// Sets Comments to an empty string and GroupSel to one fixed group name in every row.
        /// There is no WHERE clause, so values already stored in those two columns are overwritten
        /// each time this runs.
        /// </summary>
        private void InitialiseNewDataFieldsUpToVersion7()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            string updateCommand = "UPDATE tblASHUnits SET Comments = '', GroupSel = 'Contoso Labs'";

            try
            {
                using (OleDbConnection conn = new OleDbConnection(_station_db_con))
                {
                    conn.Open();

                    using (OleDbCommand cmd = new OleDbCommand(updateCommand, conn))
                    {
                        // Needs both columns to exist. Create_Version7_Tables calls it after
                        // adding them, or after the caught error code reports they are present.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Could not initialise new fields \n" + e.Message);
            }
        }


        /// <summary>
        /// Makes sure the registry and the station database are ready. The registry branch either
        /// handles a first install or ensures the SMTP settings exist. The database branch either
        /// creates and upgrades a new database or upgrades an existing one from its stored version.
        /// Any failure is rethrown with an install message.
        /// </summary>
        private void FirstRun()
        {
            try
            {
                // A fresh install writes both the base registry setup and the email defaults. An
                // existing install only ensures the SMTP settings.
                if (!_regSettings.AlreadyInstalled())
                {
                    OnUpdate(20, "First time install - setting up registry\r\n");
                    _regSettings.SetupRegistry();
                    _regSettings.CreateEmailSettingDefaults();
                }
                else
                {
                    // version 2.0 added the SMPT email settings so this check has to done for all customers upgrading from version 1.0 
                    _regSettings.CreateSMTP_Settings(); 
                    OnUpdate(20, "Registry settings retrieved successfully\r\n");
                }

                if (!_systemInstall.IsStationDatabaseAvailable())
                {
                    OnUpdate(40, "No Station Database - creating a new Station Database\r\n");
                    // Creates the database file. The registry path is pointed at it only
                    // afterwards, and every version step below reads that path, so the assignment
                    // must stay ahead of them.
                    _systemInstall.CreateNewStationDatabase();
                    // Waits a quarter of a second after creating the file, before the path is
                    // stored and any step opens the file.
                    Thread.Sleep(250);
                    _regSettings.StationDatabase = _systemInstall.DefaultInstallPath + _systemInstall.StationDatabaseName;
                    // A new database runs steps 4 to 7, and each step writes its own number into
                    // DatabaseVersion. The version 2 step is not run here, unlike the upgrade path
                    // for a version 0 database.
                    Create_Version4_Tables();
                    Create_Version5_Tables();
                    Create_Version6_Tables();
                    Create_Version7_Tables();

                    // Runs only after all four version steps, and only when the older station
                    // database is found.
                    if (_systemInstall.IsASHDatabaseAvailable())
                    {
                        OnUpdate(60, "Transfering data from the previous ASH station database\r\n");
                        TransferStationDatabaseData();
                    }
                }
                else
                {
                    // Each step runs when the stored version is below its number, in ascending
                    // order. For example, a version 5 database runs only the version 6 and 7
                    // steps, while version 0 runs all five, starting with the version 2 step.
                    int dbVersion = CheckStationDBVersion();
                    if (dbVersion < 7)
                    {
                        OnUpdate(40, "Older version of the Station Database found\r\n");

                        if (dbVersion == 0)
                            Create_Version2_Tables();

                        if (dbVersion < 4)
                            Create_Version4_Tables();

                        if (dbVersion < 5)
                            Create_Version5_Tables();

                        if (dbVersion < 6)
                            Create_Version6_Tables();

                        // Reached for every stored version below 7, so each upgrade runs the
                        // version 7 step and its row initialisation.
                        Create_Version7_Tables();
                    }
                    else
                        OnUpdate(40, "Station Database found\r\n");

                    // Fills in the default path only when the registry holds none.
                    if (_regSettings.StationDatabase == null)
                        _regSettings.StationDatabase = _systemInstall.DefaultInstallPath + _systemInstall.StationDatabaseName;

                    // Reports progress 60 with no text.
                    OnUpdate(60, "");
                }
            }
            catch (Exception e)
            {
                // Wraps every failure, including ones the version steps have already wrapped, so
                // the final message can hold several prefixes in a row.
                throw new Exception("Problems encounted with the install\r\n" + e.Message);
            }


        }

        /// <summary>
        /// Brings a database with no version table to version 2. It creates the version table with
        /// a single row of 2, creates the network settings table, and adds a Download flag set to
        /// True on every unit. Unlike the later steps it tolerates no existing objects, and
        /// FirstRun calls it only when CheckStationDBVersion returned 0.
        /// </summary>
        private void Create_Version2_Tables()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
  
            // The default of 0 covers rows inserted without a value; the insert below writes 2
            // explicitly.
            string createDatabaseVersionTable = "CREATE TABLE [DatabaseVersion] ([VersionNumber] DOUBLE DEFAULT 0);";
            string insertRow = "INSERT INTO DatabaseVersion (VersionNumber) VALUES (2)";
            // Each network gets an automatic ID as its primary key, and the UNIQUE constraint
            // stops two rows from sharing a NetworkCode.
            string createNetworkSettingsTable = "CREATE TABLE [NetworkSettings] (\t" +
                                                "[ID] AUTOINCREMENT,   Download YesNo DEFAULT True,\t" +
                                                "[NetworkCode] SMALLINT NOT NULL,\t[NetworkName] TEXT(100) WITH COMPRESSION,\t" +
                                                "[IPNumber] TEXT(50) WITH COMPRESSION,\t" +
                                                "[Port] SMALLINT DEFAULT 0,\t[AquaflexDBPath] TEXT(250) WITH COMPRESSION,\t" +
                                                "CONSTRAINT [PrimaryKey] PRIMARY KEY ([ID]),\tCONSTRAINT [NetworkCode] UNIQUE ([NetworkCode]));";
            // The UPDATE that follows sets Download to True on every row already in the table.
            string addNetmonAquaflexDownloadField = "ALTER TABLE tblASHUnits ADD COLUMN Download YesNo DEFAULT True";
            string setNetmonAquaflexDownloadField = "UPDATE tblASHUnits SET Download = True";

            // aqua version 2.0
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand createDatabaseVersionTableCommand = new OleDbCommand(createDatabaseVersionTable, conn);
            OleDbCommand insertRowCommand = new OleDbCommand(insertRow, conn);
            OleDbCommand createNetworkSettingsTableCommand = new OleDbCommand(createNetworkSettingsTable, conn);
            OleDbCommand addNetmonAquaflexDownloadFieldCommand = new OleDbCommand(addNetmonAquaflexDownloadField, conn);
            OleDbCommand setNetmonAquaflexDownloadFieldCommand = new OleDbCommand(setNetmonAquaflexDownloadField, conn);

            try
            {
                // Runs in this order because the insert needs the version table and the UPDATE
                // needs the new column.
                conn.Open();
                createDatabaseVersionTableCommand.ExecuteNonQuery();
                insertRowCommand.ExecuteNonQuery();
                createNetworkSettingsTableCommand.ExecuteNonQuery();
                addNetmonAquaflexDownloadFieldCommand.ExecuteNonQuery();
                setNetmonAquaflexDownloadFieldCommand.ExecuteNonQuery();
            }
            catch(OleDbException e)
            {
                // Catches only provider errors and rethrows them as a plain Exception with the
                // same message.
                throw new Exception(e.Message);
            }
            finally
            {
                // Disposes all five commands and then the connection in every case.
                createDatabaseVersionTableCommand.Dispose();
                insertRowCommand.Dispose();
                createNetworkSettingsTableCommand.Dispose();
                addNetmonAquaflexDownloadFieldCommand.Dispose();
                setNetmonAquaflexDownloadFieldCommand.Dispose();
                conn.Dispose();
            }

        }

        /// <summary>
        /// Adds the three alert columns and records version 4. The version number is written first,
        /// and one try covers all four statements. If an ALTER raises the tolerated error code, the
        /// statements after it in this method do not run, and FirstRun carries on with the next
        /// step.
        /// </summary>
        private void Create_Version4_Tables()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            string addCriticalAlertSentFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN CriticalAlertSent YesNo DEFAULT False";
            string addWarningAlertSentFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN WarningAlertSent YesNo DEFAULT False";
            string addAlertSendDateFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN AlertSentDate DateTime";
            // Requires the DatabaseVersion table, which the version 2 step creates on the upgrade
            // path.
            string setDBVersionCommand = "UPDATE DatabaseVersion SET VersionNumber = 4";

            // The using block closes the connection both on success and after a tolerated error.
            using (OleDbConnection conn = new OleDbConnection(_station_db_con))
            {
                try
                {
                    conn.Open();

                    using (OleDbCommand cmd = new OleDbCommand(setDBVersionCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addCriticalAlertSentFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addWarningAlertSentFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAlertSendDateFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                }
                catch (OleDbException e)
                {
                    // ignore exception thrown because fields already exist
                    if (e.ErrorCode != -2147217887)
                        throw new Exception(e.Message);
                }
               
            }
        }

        /// <summary>
        /// Adds sixteen text columns of station settings, turns AnalogZero and AnalogSlope into
        /// text columns, and records version 5. A caught error follows the same rule as in the
        /// version 4 step.
        /// </summary>
        private void Create_Version5_Tables()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            // WellSensorDepth is the only column here whose default is not an empty string; the
            // version 6 step changes its default to '0'.
            string addWellSensorDepthFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN WellSensorDepth TEXT(250) WITH COMPRESSION DEFAULT 0";
            string addP1MaxFlowRateFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN P1MaxFlowRate TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addP2MaxFlowRateFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN P2MaxFlowRate TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addRadioFirmwareVersionFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN RadioFirmwareVersion TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addDownloadIntervalFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN DownloadInterval TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAqua1MinFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN Aqua1Min TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAqua1MaxFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN Aqua1Max TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAqua2MinFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN Aqua2Min TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAqua2MaxFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN Aqua2Max TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAlarmEmailFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN AlarmEmail TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAlarmPhoneFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN AlarmPhone TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addWellDepthMaxFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN WellDepthMax TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAnalogMaxValueCommand = "ALTER TABLE tblASHUnits ADD COLUMN AnalogMaxValue TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addAnalogMinValueCommand = "ALTER TABLE tblASHUnits ADD COLUMN AnalogMinValue TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addHydrologgerMaxCommand = "ALTER TABLE tblASHUnits ADD COLUMN HydrologgerMax TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addHydrologgerMinCommand = "ALTER TABLE tblASHUnits ADD COLUMN HydrologgerMin TEXT(250) WITH COMPRESSION DEFAULT ''";
            // ALTER COLUMN changes columns that already exist, so AnalogZero and AnalogSlope must
            // already be in the table when these last two statements run.
            string alterAnalogZeroCommand = "ALTER TABLE tblASHUnits ALTER COLUMN AnalogZero TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAnalogSlopeCommand = "ALTER TABLE tblASHUnits ALTER COLUMN AnalogSlope TEXT(250) WITH COMPRESSION DEFAULT ''";
            string setDBVersionCommand = "UPDATE DatabaseVersion SET VersionNumber = 5";

            using (OleDbConnection conn = new OleDbConnection(_station_db_con))
            {
                try
                {
                    conn.Open();

                    using (OleDbCommand cmd = new OleDbCommand(setDBVersionCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addWellSensorDepthFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addP1MaxFlowRateFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addP2MaxFlowRateFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addRadioFirmwareVersionFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addDownloadIntervalFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAqua1MinFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAqua1MaxFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAqua2MinFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAqua2MaxFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAlarmEmailFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAlarmPhoneFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addWellDepthMaxFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAnalogMaxValueCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addAnalogMinValueCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addHydrologgerMaxCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addHydrologgerMinCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAnalogZeroCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAnalogSlopeCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                }
                catch (OleDbException e)
                {
                    // ignore exception thrown because fields already exist
                    if (e.ErrorCode != -2147217887)
                        throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// Adds LoggingInterval, redefines the version 5 text columns with ALTER COLUMN, records
        /// version 6 and then blanks nulls in the new columns. The initialisation sits outside the
        /// try, so it runs even when a tolerated error stopped the column statements. It does not
        /// run when any other error is thrown.
        /// </summary>
        private void Create_Version6_Tables()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            // LoggingInterval is among the columns the version 6 initialisation blanks, so it must
            // be added before that call.
            string addLoggingIntervalFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN LoggingInterval TEXT(250) WITH COMPRESSION DEFAULT ''";
            // WellSensorDepth keeps '0' as its default, matching the value the version 6
            // initialisation writes to empty depths.
            string alterWellSensorDepthFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN WellSensorDepth TEXT(250) WITH COMPRESSION DEFAULT '0'";
            // Each column keeps its text type and gets an empty-string default.
            // RadioFirmwareVersion, AlarmEmail and AlarmPhone are left as the version 5 step made
            // them.
            string alterP1MaxFlowRateFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN P1MaxFlowRate TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterP2MaxFlowRateFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN P2MaxFlowRate TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterDownloadIntervalFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN DownloadInterval TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAqua1MinFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN Aqua1Min TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAqua1MaxFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN Aqua1Max TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAqua2MinFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN Aqua2Min TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAqua2MaxFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN Aqua2Max TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterWellDepthMaxFieldCommand = "ALTER TABLE tblASHUnits ALTER COLUMN WellDepthMax TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAnalogMaxValueCommand = "ALTER TABLE tblASHUnits ALTER COLUMN AnalogMaxValue TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterAnalogMinValueCommand = "ALTER TABLE tblASHUnits ALTER COLUMN AnalogMinValue TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterHydrologgerMaxCommand = "ALTER TABLE tblASHUnits ALTER COLUMN HydrologgerMax TEXT(250) WITH COMPRESSION DEFAULT ''";
            string alterHydrologgerMinCommand = "ALTER TABLE tblASHUnits ALTER COLUMN HydrologgerMin TEXT(250) WITH COMPRESSION DEFAULT ''";
            string setDBVersionCommand = "UPDATE DatabaseVersion SET VersionNumber = 6";

            using (OleDbConnection conn = new OleDbConnection(_station_db_con))
            {
                try
                {
                    conn.Open();

                    using (OleDbCommand cmd = new OleDbCommand(setDBVersionCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addLoggingIntervalFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterWellSensorDepthFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterP1MaxFlowRateFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterP2MaxFlowRateFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterDownloadIntervalFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAqua1MinFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAqua1MaxFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAqua2MinFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAqua2MaxFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterWellDepthMaxFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAnalogMaxValueCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterAnalogMinValueCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterHydrologgerMaxCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(alterHydrologgerMinCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                }
                catch (OleDbException e)
                {
                    // ignore exception thrown because fields already exist
                    if (e.ErrorCode != -2147217887)
                        throw new Exception(e.Message);
                }
            }

            // Runs after the using block, so it opens its own connection once this one is closed.
            // Its UPDATE names LoggingInterval and the version 5 columns, so those must exist by
            // now.
            InitialiseNewDataFieldsUpToVersion6();
        }

        /// <summary>
        /// Adds Comments and GroupSel, records version 7, and then overwrites both columns in every
        /// row through InitialiseNewDataFieldsUpToVersion7. Like the version 6 initialisation, that
        /// call sits outside the try.
        /// </summary>
        private void Create_Version7_Tables()
        {
            _station_db_con = _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            string addCommentFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN Comments TEXT(250) WITH COMPRESSION DEFAULT ''";
            string addGroupSelFieldCommand = "ALTER TABLE tblASHUnits ADD COLUMN GroupSel TEXT(250) WITH COMPRESSION DEFAULT ''";
            string setDBVersionCommand = "UPDATE DatabaseVersion SET VersionNumber = 7";

            using (OleDbConnection conn = new OleDbConnection(_station_db_con))
            {
                try
                {
                    conn.Open();

                    using (OleDbCommand cmd = new OleDbCommand(setDBVersionCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addCommentFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    using (OleDbCommand cmd = new OleDbCommand(addGroupSelFieldCommand, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                }
                catch (OleDbException e)
                {
                    // ignore exception thrown because fields already exist
                    if (e.ErrorCode != -2147217887)
                        throw new Exception(e.Message);
                }
            }

            // Every pass through this step, whether on a new database or on any upgrade from below
            // 7, rewrites both columns in all rows.
            InitialiseNewDataFieldsUpToVersion7();
        }

        /// <summary>
        /// Returns the stored schema version, or 0 when the version table is missing; any other
        /// provider error is thrown.
        /// </summary>
        private int CheckStationDBVersion()
        {
            // The version is read through the registry path, so that path must already be set when
            // FirstRun gets here.
            _station_db_con =  _JET_OLEDB_CONNECTION + _regSettings.StationDatabase;
            // No WHERE clause: with several rows the loop keeps the last one read, and with no
            // rows the result stays 0.
            string sqlcmd = "select VersionNumber from DatabaseVersion";
            OleDbConnection conn = new OleDbConnection(_station_db_con);
            OleDbCommand cmd = new OleDbCommand(sqlcmd, conn);
            OleDbDataReader reader;
            int dbVersionNumber = 0;

            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Converts the stored DOUBLE to an int, rounding any fraction to the nearest
                    // whole number and to the even one on a tie; for example, 4.0 gives 4.
                    dbVersionNumber = Convert.ToInt32(reader["VersionNumber"]);
                    
                }

                reader.Close();
                reader.Dispose();
            }
            catch(OleDbException e)
            {
                // Prints the message for every provider error before the error code is checked.
                Console.WriteLine(e.Message);
                // version table does not exist
                if (e.ErrorCode == -2147217865)
                    dbVersionNumber = 0;
                else
                    throw new Exception(e.Message);
            }
            finally
            {
                // Releases the command and the connection whether the read worked, returned 0, or
                // threw.
                cmd.Dispose();
                conn.Dispose();
            }

            // 0 means no version table, a version table with no row, or a stored 0. FirstRun
            // treats all three alike and runs the version 2 step.
            return dbVersionNumber;
        }

        /// <summary>
        /// Asks the connected station for its version and mode through a BaseStationWorker, which
        /// is disposed when the method ends. Mode 0 stores "0" in the registry. Mode 1 first writes
        /// the primary and secondary route lists beside the station database, then stores "1". Any
        /// failure is rethrown with a message saying the mode could not be set.
        /// </summary>
        private void SetMode()
        {
            using (BaseStationWorker station = new BaseStationWorker())
            {
                try
                {

                    // In TCP/IP mode the worker needs the stored network settings. When none are
                    // set, the method reports 80 and returns without querying the station, leaving
                    // the registry mode unchanged.
                    if (_regSettings.ComType == "TCP/IP")
                    {
                        QuickUtilities utilities = new QuickUtilities();
                        NetworkSettings net = utilities.GetCurrentNetworkSettings();
                        if (!net.Set)
                        {
                            OnUpdate(80, "In TCP/IP mode and no IP or Port number settings available\r\n");
                            return;
                        }

                        // Other com types skip this assignment and query the station without
                        // network settings.
                        station.NetworkSetting = net;
                    }
                    int mode = -1;
                    // Stays empty if the query returns normally but leaves mode at -1, in which
                    // case the exception below carries an empty message.
                    string error = "";

                    try
                    {
                        // The query's error is kept; mode then stays -1 and is handled by the
                        // check below.
                        _version = station.GetBaseStationVersion(out mode);
                    }
                    catch (Exception e)
                    {
                        error = e.Message;
                    }
                    
                    // No reply is reported through the outer catch as a failure to set the mode,
                    // with the query's error.
                    if (mode == -1)
                        throw new Exception(error);

                    // Only modes 0 and 1 change the registry. Any other mode matches no case, so
                    // nothing is reported and the stored mode stays as it was.
                    switch (mode)
                    {
                        case -1:
                            OnUpdate(80, "No Station connected to this PC\r\n");
                            break;
                        case 0:
                            OnUpdate(80, "A Field Station connected to this PC\r\n");
                            _regSettings.Mode = "0";
                            break;
                        case 1:
                            OnUpdate(80, "A Base Station connected to this PC, saving routes...\r\n");
                            // Each entry in these lists must be a string array laid out as
                            // SaveRouteFile reads it.
                            ArrayList primary = station.GetActiveDetails();
                            ArrayList secondary = station.GetSecondaryActiveDetails();
                            int lastSlash = 0;
                            string path = _regSettings.StationDatabase;

                            // Finds the last backslash in the database path. For example,
                            // D:\Data\st.mdb gives index 7, and Remove then leaves D:\Data, the
                            // database's folder. With no backslash, lastSlash stays 0 and Remove
                            // leaves an empty string.
                            for (int i = 0; i < path.Length; i++)
                            {
                                if (path[i] == '\\')
                                    lastSlash = i;

                            }
                            path = path.Remove(lastSlash);
                            SaveRouteFile(path + "\\primary.sbd", primary);
                            SaveRouteFile(path + "\\secondary.sbd", secondary);
                           // The mode is recorded only after both route files are written, so a
                           // failure while writing leaves the stored mode unchanged.
                           _regSettings.Mode = "1";
                            break;
                    }
                }
                catch(Exception e)
                {
                    // Failures from the station query and from writing the route files all arrive
                    // here and are rethrown with this prefix.
                    throw new Exception("Could not set the Mode\r\n" + e.Message);
                }
                }
                
        }

        /// <summary>
        /// Writes one line per route, replacing any existing file. In each entry, element 1 starts
        /// the line, element 5 is parsed as a count, and the elements from index 6 up to index 4
        /// plus that count follow, each with a trailing space. For example, with data[5] = "3" the
        /// line holds data[1], data[6] and data[7]; a non-numeric data[5] leaves only data[1].
        /// </summary>
        public void SaveRouteFile(string filePath, ArrayList routeList)
        {
            // Passing false overwrites the file instead of appending to it.
            StreamWriter writer = new StreamWriter(filePath, false);
            int additional;
            string header = "BASE STATION ROUTES";
            header = header + Convert.ToChar(9);
            header = header + "1.0.0";

            foreach (string[] data in routeList)
            {
                // Starting from null works because += treats null as an empty string, so the line
                // begins directly with data[1].
                string route = null;
                route += data[1] + " ";

                if (int.TryParse(data[5], out additional))
                {
                    for (int i = 6; i < 5 + additional; i++)
                    {
                        route += data[i] + " ";
                    }
                }

                writer.WriteLine(route);
            }
            // Close flushes the written lines and releases the file.
            writer.Close();
            writer.Dispose();
        }

    }
}
