-- Schema of System.sqlite (SystemControllerEntities): the station's display name, first row only.
CREATE TABLE IF NOT EXISTS "Displayname" (
    "Id"   INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" TEXT
);
