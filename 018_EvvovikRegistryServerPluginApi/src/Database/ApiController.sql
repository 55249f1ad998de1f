-- Schema of ApiController.sqlite (ApiControllerEntities).
CREATE TABLE IF NOT EXISTS "Config" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"  TEXT,
    "Description"  TEXT,
    "Requesturi"  TEXT,
    "Guid"  TEXT,
    "Versionnumber"  TEXT,
    "Createdate"  DATETIME NOT NULL,
    "Modifieddate"  DATETIME
);
CREATE TABLE IF NOT EXISTS "Plugin" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"  TEXT,
    "Description"  TEXT,
    "Registered"  INTEGER,
    "Requesturi"  TEXT,
    "Guid"  TEXT,
    "Versionnumber"  TEXT,
    "Createdate"  DATETIME,
    "Modifieddate"  DATETIME
);
