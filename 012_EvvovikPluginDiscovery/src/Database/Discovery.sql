-- Schema of Discovery.sqlite (DiscoveryControllerEntities): one row each is used.
CREATE TABLE IF NOT EXISTS "Discovery" (
    "Id"        INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Ipaddress" TEXT,
    "Port"      INTEGER
);
CREATE TABLE IF NOT EXISTS "Network" (
    "Id"        INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Ipaddress" TEXT,
    "Port"      INTEGER
);
