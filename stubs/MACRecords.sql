-- Stand-in data for the Jet provider stand-in: the MACRecords table as MyDbContext maps it, with
-- three records of the last half minute (one MAC twice) and one of an hour ago, in local time.
CREATE TABLE IF NOT EXISTS "MACRecords" (
    "PrimKey" INTEGER PRIMARY KEY,
    "Date/Time" TEXT NOT NULL,
    "MAC" TEXT,
    "COD" TEXT,
    "Class Description" TEXT,
    "Direction" TEXT,
    "Status" INTEGER,
    "RSSI" INTEGER,
    "Antenna" INTEGER,
    "Tag" INTEGER
);
INSERT INTO "MACRecords" ("Date/Time", "MAC") VALUES
    (datetime('now', 'localtime', '-20 seconds'), 'AA:BB:CC:00:00:01'),
    (datetime('now', 'localtime', '-10 seconds'), 'AA:BB:CC:00:00:01'),
    (datetime('now', 'localtime', '-5 seconds'), 'AA:BB:CC:00:00:02'),
    (datetime('now', 'localtime', '-1 hours'), 'AA:BB:CC:00:00:03');
