-- Schema of Launcher.sqlite (LauncherControllerEntities): the launcher's config row and its services,
-- the product-to-program table (Configuration) and the plugins known to the launcher.
CREATE TABLE IF NOT EXISTS "Config" (
    "Id"            INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"          TEXT,
    "Description"   TEXT,
    "Requesturi"    TEXT,
    "Guid"          TEXT,
    "Versionnumber" TEXT,
    "Createdate"    DATETIME NOT NULL,
    "Modifieddate"  DATETIME NOT NULL
);
CREATE TABLE IF NOT EXISTS "Service" (
    "Id"           INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"         TEXT,
    "Description"  TEXT,
    "Guid"         TEXT,
    "Createdate"   DATETIME NOT NULL,
    "Modifieddate" DATETIME NOT NULL,
    "Configid"     INTEGER REFERENCES "Config" ("Id")
);
CREATE TABLE IF NOT EXISTS "Configuration" (
    "Id"             INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"           TEXT,
    "Modifiedbyuser" BIT,
    "Versionnumber"  TEXT,
    "Path"           TEXT
);
CREATE TABLE IF NOT EXISTS "Plugin" (
    "Id"            INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"          TEXT,
    "Description"   TEXT,
    "Requesturi"    TEXT,
    "Guid"          TEXT,
    "Versionnumber" TEXT,
    "Client"        TEXT,
    "Baseaddress"   TEXT,
    "Port"          INTEGER,
    "Registered"    BIT,
    "Createdate"    DATETIME NOT NULL,
    "Modifieddate"  DATETIME NOT NULL
);
