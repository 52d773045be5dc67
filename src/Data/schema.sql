-- The history database. StartTime is 'yyyy-MM-dd HH:mm:ss'; QueryType and ActivityType hold the enum
-- names (DatabaseManager.QueryType, CGameManager.GAME_RULES_TYPE). A practice's target greens and a
-- skills assessment's targets are child activities (ParentId) with their own shots.
CREATE TABLE IF NOT EXISTS Activity (
    Id INTEGER PRIMARY KEY,
    CustomerId INTEGER NOT NULL,
    ParentId INTEGER NULL REFERENCES Activity(Id),
    QueryType TEXT NOT NULL,
    ActivityType TEXT NULL,
    StartTime TEXT NOT NULL,
    DurationInSeconds INTEGER NOT NULL DEFAULT 0,
    Field TEXT NULL,
    Distance REAL NULL,
    IsDeleted INTEGER NOT NULL DEFAULT 0
);

-- Score: 1 for a green hit, yards from the target for a skills shot, a challenge shot's points,
-- yards or inches.
CREATE TABLE IF NOT EXISTS Shot (
    Id INTEGER PRIMARY KEY,
    ActivityId INTEGER NOT NULL REFERENCES Activity(Id),
    Club TEXT NOT NULL,
    BallSpeed REAL NOT NULL DEFAULT 0,
    LaunchAngle REAL NOT NULL DEFAULT 0,
    Carry REAL NOT NULL DEFAULT 0,
    Total REAL NOT NULL DEFAULT 0,
    Offline REAL NOT NULL DEFAULT 0,
    Score REAL NULL
);
