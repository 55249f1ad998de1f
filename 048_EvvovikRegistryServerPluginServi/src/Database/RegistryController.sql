-- Schema of RegistryController.sqlite (RegistryControllerEntities).
CREATE TABLE IF NOT EXISTS "Client" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"  TEXT,
    "Description"  TEXT,
    "Registered"  INTEGER,
    "Guid"  TEXT,
    "Versionnumber"  TEXT,
    "Createdate"  DATETIME NOT NULL,
    "Modifieddate"  DATETIME NOT NULL,
    "Displayname"  TEXT
);
CREATE TABLE IF NOT EXISTS "Config" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name"  TEXT,
    "Description"  TEXT,
    "Requesturi"  TEXT,
    "Guid"  TEXT,
    "Versionnumber"  TEXT,
    "Createdate"  DATETIME NOT NULL,
    "Modifieddate"  DATETIME NOT NULL
);
CREATE TABLE IF NOT EXISTS "Item" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Registered"  INTEGER,
    "Href"  TEXT,
    "Name"  TEXT,
    "Title"  TEXT,
    "Linkid"  INTEGER,
    FOREIGN KEY ("Linkid") REFERENCES "Link" ("Id")
);
CREATE TABLE IF NOT EXISTS "Link" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Registered"  INTEGER,
    "Href"  TEXT,
    "Name"  TEXT,
    "Title"  TEXT,
    "Clientid"  INTEGER,
    FOREIGN KEY ("Clientid") REFERENCES "Client" ("Id")
);
