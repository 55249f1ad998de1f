-- Schema of ServerController.sqlite (ServerControllerEntities).
CREATE TABLE IF NOT EXISTS "Network" (
    "Id"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Ipaddress"  TEXT,
    "Port"  INTEGER,
    "Discoveryautomode"  INTEGER
);
