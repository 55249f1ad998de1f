-- Schema of Configuration.sqlite (ConfigurationEntities). The controller reads the first
-- ServerConfiguration row and saves by updating a row with the same Id, so one empty row ships.
CREATE TABLE IF NOT EXISTS "LauncherConfiguration" (
    "Id"             INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "CerecPath"      TEXT,
    "InlabPath"      TEXT,
    "CerecOrthoPath" TEXT,
    "Guid"           TEXT
);
CREATE TABLE IF NOT EXISTS "ServerConfiguration" (
    "Id"        INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "IpAddress" TEXT,
    "Port"      INTEGER NOT NULL DEFAULT 0
);
INSERT INTO "ServerConfiguration" ("Id") SELECT 1 WHERE NOT EXISTS (SELECT 1 FROM "ServerConfiguration");
