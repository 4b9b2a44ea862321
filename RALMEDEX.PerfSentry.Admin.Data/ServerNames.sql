-- The server assignments database (SQL CE) that DataCollectionSetSqlCeDataSource reads and
-- writes: one row a server, naming the data collection set it is assigned to.
CREATE TABLE ServerNames (
    DataCollectionSetName NVARCHAR(255) NOT NULL,
    ServerName NVARCHAR(255) NOT NULL PRIMARY KEY,
    ServiceVersion NVARCHAR(64) NOT NULL
);
