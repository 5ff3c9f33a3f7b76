-- The VisitorStatistics table for the SQLite database that stands in for SQL Server.
CREATE TABLE VisitorStatistics (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    TDID INTEGER,
    Date DATETIME NOT NULL,
    RequestedUrl VARCHAR(256) NOT NULL,
    Roaming SMALLINT NOT NULL,
    Host VARCHAR(255) NOT NULL COLLATE NOCASE,
    Year INTEGER NOT NULL,
    Month INTEGER NOT NULL
);
