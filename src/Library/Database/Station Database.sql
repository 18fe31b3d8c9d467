-- The empty station database the program copies on a first start, as an SQLite file for the Jet
-- stand-in (stubs/OleDb). It holds the tables as they stand before Install's steps 4 to 7, which
-- add the remaining tblASHUnits columns and set the version to 7.
-- Rebuild: sqlite3 "Station Database.mdb" < "Station Database.sql"
-- Text compares without case as in Jet, and NetworkSettings' SMALLINT columns refuse what
-- overflows Jet's Integer. AnalogZero and AnalogSlope are declared as the text that step 5 makes
-- of them, since the stand-in cannot alter a column.
CREATE TABLE tblASHUnits (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    StationNumber SMALLINT,
    RadioID TEXT(50) COLLATE NOCASE,
    ConfigCRC TEXT(50) COLLATE NOCASE,
    LastRecordTime DATETIME,
    Active YESNO DEFAULT 0,
    UpToDate YESNO DEFAULT 0,
    AquaflexSN1 INTEGER DEFAULT 0,
    AquaflexSN2 INTEGER DEFAULT 0,
    BatteryVoltage TEXT(50) COLLATE NOCASE,
    BatteryOK YESNO DEFAULT 0,
    LoggingStarted YESNO DEFAULT 0,
    ChannelsInUse INTEGER DEFAULT 0,
    Channel1 INTEGER DEFAULT 0,
    Channel2 INTEGER DEFAULT 0,
    Channel3 INTEGER DEFAULT 0,
    Channel4 INTEGER DEFAULT 0,
    Channel5 INTEGER DEFAULT 0,
    Channel6 INTEGER DEFAULT 0,
    Channel7 INTEGER DEFAULT 0,
    Channel8 INTEGER DEFAULT 0,
    Channel9 INTEGER DEFAULT 0,
    Channel10 INTEGER DEFAULT 0,
    Channel11 INTEGER DEFAULT 0,
    Channel12 INTEGER DEFAULT 0,
    Channel13 INTEGER DEFAULT 0,
    Channel14 INTEGER DEFAULT 0,
    Channel15 INTEGER DEFAULT 0,
    Channel16 INTEGER DEFAULT 0,
    PulseInput1Volume INTEGER,
    PulseInput2Volume INTEGER,
    PulseInput1Type INTEGER,
    PulseInput2Type INTEGER,
    StationName TEXT(100) COLLATE NOCASE,
    StationVersion TEXT(50) COLLATE NOCASE,
    AnalogZero TEXT(250) COLLATE NOCASE DEFAULT '',
    AnalogSlope TEXT(250) COLLATE NOCASE DEFAULT '',
    IPNumber TEXT(50) COLLATE NOCASE,
    Port INTEGER,
    NetworkName TEXT(100) COLLATE NOCASE,
    NetworkCode INTEGER,
    FrostMonitor YESNO DEFAULT 0,
    Download YESNO DEFAULT 1
);

CREATE TABLE DatabaseVersion (VersionNumber DOUBLE DEFAULT 0);
INSERT INTO DatabaseVersion (VersionNumber) VALUES (3);

CREATE TABLE NetworkSettings (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Download YESNO DEFAULT 1,
    NetworkCode SMALLINT NOT NULL UNIQUE CHECK (NetworkCode BETWEEN -32768 AND 32767),
    NetworkName TEXT(100) COLLATE NOCASE,
    IPNumber TEXT(50) COLLATE NOCASE,
    Port SMALLINT DEFAULT 0 CHECK (Port BETWEEN -32768 AND 32767),
    AquaflexDBPath TEXT(250) COLLATE NOCASE
);
