-- A small legacy configuration database, "Performance SeNTry.MDB", in the tables and column
-- types the OLE DB loader reads: the Master Collection Set and two other sets, their counters,
-- filters and servers.
CREATE TABLE DCSNames (
    DCSID INTEGER PRIMARY KEY, DataCollectionSetName VARCHAR(255), CreateDate VARCHAR(50),
    ModifiedDate VARCHAR(50), UserName VARCHAR(50), CycleDuration SMALLINT, CycleHour SMALLINT,
    DataPath VARCHAR(255), DiskLimit SMALLINT, DiskLimitMB SMALLINT, WriteDiscovery SMALLINT,
    StartMarkerSecs SMALLINT, Protected VARCHAR(10), IntervalSeconds SMALLINT, HeaderFormat SMALLINT,
    SuppressTotal SMALLINT, MessageReportingLevel VARCHAR(10), DataFileRetentionTime VARCHAR(50),
    CollectNewObjects SMALLINT, PercentCapping SMALLINT, DiscoveryRecordObjects VARCHAR(255),
    DiscoveryRecords VARCHAR(10), DataFileNameSeparator VARCHAR(5), DataFileSharing SMALLINT,
    DataFileYearIndicator SMALLINT, AutomaticFileManagement VARCHAR(10), DataFileDelimiter VARCHAR(5),
    CycleEndCommand VARCHAR(255), EventLogging SMALLINT, LogFileCreate SMALLINT, LogFileSharing SMALLINT,
    LogFileSize SMALLINT, LogFileAge SMALLINT, ExportFlag SMALLINT, CycleEndCommandInhibit SMALLINT,
    CycleEndCommandLaunch VARCHAR(255), IntervalPriorityBoost SMALLINT, DataFileCustomQualifier VARCHAR(50),
    ActiveFilterRecords SMALLINT, DiskConfigurationRecords SMALLINT, NextDCS VARCHAR(255),
    OnErrorCommand VARCHAR(255), CollectionPeriod VARCHAR(50), NT4Compatibility SMALLINT,
    WriteBaseCounters SMALLINT, SmfCompression VARCHAR(20), ReportRegistryInfo VARCHAR(255),
    CycleDataReadyDelay VARCHAR(10));
CREATE TABLE Objects (ObjectId INTEGER PRIMARY KEY, ObjectName VARCHAR(255));
CREATE TABLE Counters (CounterId INTEGER PRIMARY KEY, CounterName VARCHAR(255));
CREATE TABLE DCSDefinition (DCSID INTEGER, ObjectId INTEGER, CounterId INTEGER);
CREATE TABLE FilterProperties (FilterId INTEGER PRIMARY KEY, FilterName VARCHAR(255));
CREATE TABLE FilterItemProperties (DCSID INTEGER, FilterId INTEGER, Status SMALLINT);
CREATE TABLE FilterExpression (DCSID INTEGER, FilterId INTEGER, SequenceId INTEGER,
    Conjunction VARCHAR(10), Operator VARCHAR(10), ValueType VARCHAR(20), Value VARCHAR(255),
    CounterId INTEGER, ObjectId INTEGER);
CREATE TABLE ServerNames (ServerName VARCHAR(255), ServiceVersion VARCHAR(50), DCSID INTEGER);

INSERT INTO DCSNames VALUES (1, 'Master Collection Set', '1/1/2010', '1/2/2010', 'admin', 24, 0,
    'C:\PerfSentry\Data', NULL, 0, 1, 0, 'N', 60, 1, 0, 'IW', '7,30,365', 1, 1, '', '567', '.', 0, 1,
    'ON', ',', '', 1, 1, 0, 5, 30, 0, 0, '', 0, '', 0, 0, '', '', '', 0, 0, '', '', '5');
INSERT INTO DCSNames VALUES (2, 'Web Servers', '2/1/2010', '2/2/2010', 'admin', 24, 0,
    'C:\PerfSentry\Data', 10, 100, 1, 0, 'N', 60, 1, 1, 'W', '3,14,90', 1, 0, '', '5', '.', 0, 1,
    'ON', ',', 'cycle.cmd', 1, 1, 0, 5, 30, 0, 0, 'launch.cmd,15', 0, 'web', 1, 0, '06:30,Night',
    '', '135:08:00,17:30', 0, 0, 'ON,DEL', 'HKLM\Software\Web,HKLM\Software\IIS', '');
INSERT INTO DCSNames VALUES (3, 'SQL Servers', '3/1/2010', '3/2/2010', 'dba', 24, 0,
    'D:\PerfData', NULL, 0, 0, 0, 'N', 30, 1, 0, '', '7,30,365', 0, 0, '', '', '.', 0, 1,
    'OFF', ',', '', 1, 0, 0, 5, 30, 0, 0, '', 0, '', 0, 1, '', '', '', 0, 0, '', '', '');

INSERT INTO Objects VALUES (1, 'Process'), (2, 'Memory'), (3, 'Processor'),
    (4, 'U1FMU2VydmVy.RGF0YWJhc2Vz');
INSERT INTO Counters VALUES (1, '% Processor Time'), (2, '% User Time'), (3, 'ID Process'),
    (4, 'Available Bytes'), (5, 'Pages/sec'), (6, 'Working Set'), (7, 'Transactions/sec');
INSERT INTO DCSDefinition VALUES (1, 1, 1), (1, 1, 2), (1, 1, 3), (1, 1, 6), (1, 2, 4), (1, 2, 5),
    (1, 3, 1), (1, 4, 7),
    (2, 1, 1), (2, 1, 3), (2, 1, 6), (2, 2, 4), (2, 2, 5),
    (3, 1, 1), (3, 3, 1), (3, 4, 7);

INSERT INTO FilterProperties VALUES (1, 'Process Busy Threshold'), (11, 'Process Working Set Threshold');
INSERT INTO FilterItemProperties VALUES (2, 1, 1), (2, 11, 0), (3, 11, 1);
INSERT INTO FilterExpression VALUES (2, 1, 1, '', '>', 'Number', '5', 1, 1),
    (2, 11, 1, '', '>', 'Number', '50', 6, 1), (3, 11, 1, '', '>', 'Number', '80', 6, 1);

INSERT INTO ServerNames VALUES ('ADMIN01', '3.5', 1), ('WEB01', '3.5', 2), ('WEB02', '3.5', 2),
    ('SQL01', '3.5', 3);
