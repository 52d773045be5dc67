INSERT INTO Activity (Id, CustomerId, ParentId, QueryType, ActivityType, StartTime, DurationInSeconds, Field, Distance, IsDeleted) VALUES
 (1, 7, NULL, 'Practices', NULL, '2016-03-07 10:00:00', 1800, NULL, NULL, 0),
 (2, 7, 1, 'Practices', NULL, '2016-03-07 10:05:00', 0, 'Easy1', 100, 0),
 (3, 7, 1, 'Practices', NULL, '2016-03-07 10:15:00', 0, 'Med2', 150, 0),
 (4, 7, NULL, 'Practices', NULL, '2016-03-08 11:00:00', 3660, NULL, NULL, 0),
 (5, 7, NULL, 'Practices', NULL, '2016-03-09 11:00:00', 600, NULL, NULL, 1),
 (6, 8, NULL, 'Practices', NULL, '2016-03-10 11:00:00', 600, NULL, NULL, 0),
 (7, 8, 6, 'Practices', NULL, '2016-03-10 11:05:00', 0, 'Hard3', 220, 0),
 (10, 7, NULL, 'Challenges', 'Bullseye', '2016-03-09 09:00:00', 90000, NULL, NULL, 0),
 (11, 7, NULL, 'Challenges', 'Bullseye', '2016-03-10 09:00:00', 20, NULL, NULL, 0),
 (12, 7, NULL, 'Challenges', 'ClosestToPin', '2016-03-11 09:00:00', 300, NULL, NULL, 0),
 (13, 7, NULL, 'Challenges', 'LongDrive', '2016-03-12 09:00:00', 300, NULL, NULL, 0),
 (14, 7, NULL, 'Challenges', 'LongDrive', '2016-03-13 09:00:00', 300, NULL, NULL, 0),
 (20, 7, NULL, 'GameImprovements', 'SkillsAssessment', '2016-03-12 10:00:00', 900, NULL, NULL, 0),
 (21, 7, 20, 'GameImprovements', 'SkillsAssessment', '2016-03-12 10:00:00', 0, NULL, 50, 0),
 (22, 7, 20, 'GameImprovements', 'SkillsAssessment', '2016-03-12 10:05:00', 0, NULL, 100, 0),
 (30, 10, NULL, 'Practices', NULL, '2016-04-02 10:00:00', 60, NULL, NULL, 0),
 (31, 10, NULL, 'Practices', NULL, '2016-04-01 10:00:00', 120, NULL, NULL, 0);
INSERT INTO Shot (ActivityId, Club, BallSpeed, LaunchAngle, Carry, Total, Offline, Score) VALUES
 (1, 'Driver', 150, 12, 230, 250, -4, NULL),
 (2, 'PW', 90, 24, 98, 100, 1, 1), (2, 'PW', 88, 25, 95, 97, 8, 0), (3, '7I', 110, 18, 148, 152, -2, 1),
 (4, '7I', 112, 17, 150, 155, 3, NULL), (4, '7I', 111, 18, 149, 153, -1, NULL),
 (5, 'Driver', 150, 12, 230, 250, 0, NULL), (6, 'Driver', 150, 12, 230, 250, 0, NULL), (7, 'Driver', 150, 12, 210, 222, 0, 1),
 (10, 'PW', 90, 24, 98, 100, 1, 100), (10, 'PW', 90, 24, 98, 100, 1, 50), (10, 'PW', 90, 24, 98, 100, 1, 25),
 (11, 'PW', 90, 24, 98, 100, 1, 50), (11, 'PW', 90, 24, 98, 100, 1, 0),
 (12, '9I', 95, 22, 120, 124, 1, 1.2), (12, '9I', 95, 22, 120, 124, 1, 0.5),
 (13, 'Driver', 150, 12, 230, 250, 0, NULL),
 (14, 'Driver', 150, 12, 230, 250, 0, 250.4), (14, 'Driver', 150, 12, 230, 240, 0, 240),
 (14, 'Driver', 150, 12, 240, 260, 0, 260.6), (14, 'Driver', 150, 12, 235, 255, 0, 255),
 (21, 'SW', 70, 30, 48, 50, 2, 3.5), (21, 'SW', 70, 30, 48, 50, 2, 4), (22, 'PW', 90, 24, 98, 100, 1, 7.2),
 (31, 'PW', 90, 24, 98, 100, 1, NULL);
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 25)
INSERT INTO Activity (Id, CustomerId, QueryType, StartTime, DurationInSeconds) SELECT 100 + i, 9, 'Practices', printf('2017-01-%02d 10:00:00', i), 60 FROM n;
INSERT INTO Shot (ActivityId, Club) SELECT Id, 'Driver' FROM Activity WHERE CustomerId = 9;
