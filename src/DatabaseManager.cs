/*
 * Every public method opens its own connection through Query or Scalar, binds its arguments in
 * order as @p0, @p1 and so on, and closes the connection on return. Activities form a tree: a
 * top-level session has a NULL ParentId, and its target greens or targets point at it through
 * ParentId, with shots attached to either level. Times are stored as "yyyy-MM-dd HH:mm:ss" text,
 * so text order and substr work on them. QueryType and ActivityType hold enum names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The session history: an SQLite file, history.db in persistentDataPath unless DatabasePath is set.
/// The schema shipped with the code is applied when the file is opened.
/// </summary>
public static class DatabaseManager
{
	public enum QueryType { Practices, Challenges, GameImprovements }

	private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
	/// <summary>
	/// Takes the session's own shots and those of its direct children, in insertion order by Id.
	/// Shots under a grandchild are not included.
	/// </summary>
	private const string ShotsOfActivityAndChildren = "SELECT * FROM Shot WHERE ActivityId IN (SELECT Id FROM Activity WHERE Id = @p0 OR ParentId = @p0) ORDER BY Id";

	public static string DatabasePath;

	private static SqliteConnection Open()
	{
		var connection = new SqliteConnection("Data Source=" + (DatabasePath ?? Path.Combine(Application.persistentDataPath, "history.db")));
		connection.Open();
		// The whole script runs on every open, so each of its statements has to succeed against a
		// file that already holds the tables.
		using (var schema = new StreamReader(typeof(DatabaseManager).Assembly.GetManifestResourceStream("schema.sql")))
		using (var command = connection.CreateCommand())
		{
			command.CommandText = schema.ReadToEnd();
			command.ExecuteNonQuery();
		}
		return connection;
	}

	private static List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] args)
	{
		using (var connection = Open())
		using (var command = connection.CreateCommand())
		{
			command.CommandText = sql;
			for (int i = 0; i < args.Length; i++)
			{
				// A null argument is bound as SQL NULL. Names follow position, so args[2] is
				// always @p2.
				command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
			}
			var rows = new List<T>();
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					// All rows are read before the connection is disposed, so the returned list
					// stays usable afterwards.
					rows.Add(read(reader));
				}
			}
			return rows;
		}
	}

	private static T Scalar<T>(string sql, params object[] args)
	{
		// Takes the first column of the first row, converted to T. No row or a NULL value gives
		// default(T), e.g. 0 for a long COUNT.
		return Query(sql, r => r.IsDBNull(0) ? default(T) : (T)Convert.ChangeType(r.GetValue(0), typeof(T), CultureInfo.InvariantCulture), args).FirstOrDefault();
	}

	private static DateTime ReadTime(SqliteDataReader reader, string column)
	{
		// The text must match the format exactly; anything else throws FormatException.
		return DateTime.ParseExact(reader.GetString(reader.GetOrdinal(column)), TimeFormat, CultureInfo.InvariantCulture);
	}

	private static CGameManager.GAME_RULES_TYPE ReadActivityType(SqliteDataReader reader)
	{
		var column = reader.GetOrdinal("ActivityType");
		// A NULL type reads as the enum's default, LongDrive. Otherwise the stored text must name
		// a member exactly, with case.
		return reader.IsDBNull(column) ? default(CGameManager.GAME_RULES_TYPE) : (CGameManager.GAME_RULES_TYPE)Enum.Parse(typeof(CGameManager.GAME_RULES_TYPE), reader.GetString(column));
	}

	/// <summary>The user's top-level sessions of that type that are not deleted, newest first.</summary>
	public static HistoryActivityData[] GetHistoryActivityDataByUser(int customerId, QueryType queryType)
	{
		// Clubs are the distinct clubs across the session and its children. A session with no
		// shots gets NULL and so an empty array. Sessions with the same start time come newest id
		// first.
		return Query(
			"SELECT a.Id, a.StartTime, a.DurationInSeconds, a.ActivityType, " +
			"(SELECT group_concat(DISTINCT s.Club) FROM Shot s WHERE s.ActivityId IN (SELECT Id FROM Activity WHERE Id = a.Id OR ParentId = a.Id)) AS Clubs " +
			"FROM Activity a WHERE a.CustomerId = @p0 AND a.QueryType = @p1 AND a.ParentId IS NULL AND a.IsDeleted = 0 " +
			"ORDER BY a.StartTime DESC, a.Id DESC",
			r => new HistoryActivityData
			{
				MainActivityId = r.GetInt32(0),
				StartTime = ReadTime(r, "StartTime"),
				DurationInSeconds = r.GetInt32(2),
				ActivityType = ReadActivityType(r),
				ClubsUsed = r.IsDBNull(4) ? new string[0] : r.GetString(4).Split(',')
			},
			customerId, queryType.ToString()).ToArray();
	}

	/// <summary>The session's shots, with those of its target greens or targets, in shot order.</summary>
	public static IEnumerable<TFlightData> GetHistoryShotsAsFlightData(int activityId)
	{
		return Query(ShotsOfActivityAndChildren, r => new TFlightData
		{
			Club = r.GetString(r.GetOrdinal("Club")),
			BallSpeed = r.GetFloat(r.GetOrdinal("BallSpeed")),
			LaunchAngle = r.GetFloat(r.GetOrdinal("LaunchAngle")),
			Carry = r.GetFloat(r.GetOrdinal("Carry")),
			Total = r.GetFloat(r.GetOrdinal("Total")),
			Offline = r.GetFloat(r.GetOrdinal("Offline"))
		}, activityId);
	}

	/// <summary>Marks every session of that type on that date (year, "MM-dd") as deleted.</summary>
	public static void MarkSessionDeleted(QueryType queryType, string year, string monthDay)
	{
		// StartTime characters 1–4 give the year and characters 6–10 the "MM-dd" part. The match
		// takes no customer, so it marks every user's rows of that type and day. Query only runs
		// the statement here; its result is empty.
		Query("UPDATE Activity SET IsDeleted = 1 WHERE QueryType = @p0 AND substr(StartTime, 1, 4) = @p1 AND substr(StartTime, 6, 5) = @p2",
			r => 0, queryType.ToString(), year, monthDay);
	}

	public static bool QueryExistsSubActivity(int activityId)
	{
		// SQLite returns COUNT as a 64-bit integer, hence long.
		return Scalar<long>("SELECT COUNT(*) FROM Activity WHERE ParentId = @p0", activityId) > 0;
	}

	public static bool DoesChallengeHaveLeaderboard(int activityId)
	{
		return Scalar<long>("SELECT COUNT(*) FROM Shot WHERE ActivityId = @p0 AND Score IS NOT NULL", activityId) > 0;
	}

	/// <summary>One entry per target green of the practice: its field, distance, shots and hits.</summary>
	public static IEnumerable<TargetGreenPerformanceData> GetTargetGreenPerformanceForParentActivity(int activityId)
	{
		return Query(
			"SELECT a.Field, a.Distance, COUNT(s.Id), COALESCE(SUM(s.Score = 1), 0) FROM Activity a LEFT JOIN Shot s ON s.ActivityId = a.Id " +
			"WHERE a.ParentId = @p0 GROUP BY a.Id ORDER BY a.Id",
			r => new TargetGreenPerformanceData
			{
				Field = r.IsDBNull(0) ? string.Empty : r.GetString(0),
				Distance = r.IsDBNull(1) ? 0f : r.GetFloat(1),
				Shots = r.GetInt32(2),
				Hits = r.GetInt32(3)
			},
			activityId);
	}

	/// <summary>The challenge's shot scores in order and the best of them: the lowest for ClosestToPin.</summary>
	public static ChallengeHistoryData GetChallengeHistory(int activityId)
	{
		var scores = Query("SELECT Score FROM Shot WHERE ActivityId = @p0 AND Score IS NOT NULL ORDER BY Id", r => r.GetFloat(0), activityId).ToArray();
		// For scores {12, 5, 8} the best is 5 for ClosestToPin and 12 for any other type; with no
		// scores it is 0.
		var lowestIsBest = Scalar<string>("SELECT ActivityType FROM Activity WHERE Id = @p0", activityId) == CGameManager.GAME_RULES_TYPE.ClosestToPin.ToString();
		return new ChallengeHistoryData
		{
			AllShotScores = scores,
			BestScore = scores.Length == 0 ? 0f : lowestIsBest ? scores.Min() : scores.Max()
		};
	}

	/// <summary>
	/// The best score of each challenge of that user and type that is not deleted, best first, at
	/// most count.
	/// </summary>
	public static ChallengeTopScore[] GetChallengeTopScores(int activityId, int count, bool lowestFirst)
	{
		// First throws when no activity has that id.
		var challenge = Query("SELECT CustomerId, ActivityType FROM Activity WHERE Id = @p0", r => new { CustomerId = r.GetInt32(0), ActivityType = ReadActivityType(r) }, activityId).First();
		return GetChallengeTopScoresByUser(challenge.CustomerId, challenge.ActivityType, count, lowestFirst);
	}

	public static ChallengeTopScore[] GetChallengeTopScoresByUser(int customerId, CGameManager.GAME_RULES_TYPE challengeType, int count, bool lowestFirst)
	{
		// Only the MIN or MAX and ASC or DESC words come from the flag; all values are bound as
		// parameters. Equal bests go to the earlier session, and LIMIT keeps the first count rows.
		// The Challenges name is passed fourth, so it binds to @p3.
		return Query(
			"SELECT a.StartTime, " + (lowestFirst ? "MIN" : "MAX") + "(s.Score) AS Best, a.Id FROM Activity a JOIN Shot s ON s.ActivityId = a.Id " +
			"WHERE a.IsDeleted = 0 AND a.ParentId IS NULL AND s.Score IS NOT NULL AND a.QueryType = @p3 AND a.CustomerId = @p0 AND a.ActivityType = @p1 " +
			"GROUP BY a.Id ORDER BY Best " + (lowestFirst ? "ASC" : "DESC") + ", a.StartTime LIMIT @p2",
			r => new ChallengeTopScore { Date = ReadTime(r, "StartTime").ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), Score = r.GetFloat(1), ActivityId = r.GetInt32(2) },
			customerId, challengeType.ToString(), count, QueryType.Challenges.ToString()).ToArray();
	}

	public static int AddChallengeActivity(int customerId, CGameManager.GAME_RULES_TYPE challengeType, DateTime startTime)
	{
		// The insert and last_insert_rowid run on the same connection, so the id returned is that
		// of the new row.
		return (int)Scalar<long>("INSERT INTO Activity (CustomerId, QueryType, ActivityType, StartTime) VALUES (@p0, @p1, @p2, @p3); SELECT last_insert_rowid();",
			customerId, QueryType.Challenges.ToString(), challengeType.ToString(), startTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
	}

	/// <summary>Adds a scored shot to the challenge and keeps its duration up to date.</summary>
	public static void AddChallengeShot(int activityId, TFlightData shot, float score, int durationInSeconds)
	{
		// Both statements run in one command. The duration is overwritten with the caller's value
		// on each shot, not added to.
		Query("INSERT INTO Shot (ActivityId, Club, BallSpeed, LaunchAngle, Carry, Total, Offline, Score) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7); " +
			"UPDATE Activity SET DurationInSeconds = @p8 WHERE Id = @p0",
			r => 0, activityId, shot.Club, shot.BallSpeed, shot.LaunchAngle, shot.Carry, shot.Total, shot.Offline, score, durationInSeconds);
	}

	/// <summary>The assessment's targets with their shots' yards from the target.</summary>
	public static SkillsAssessmentTargetData[] GetHistorySkillAssessments(int activityId, DateTime startTime)
	{
		// Targets are read in Id order. Each target's scores are then fetched with its own query
		// and connection, keeping only scored shots in Id order.
		return Query("SELECT Id, Distance FROM Activity WHERE ParentId = @p0 ORDER BY Id", r => new { Id = r.GetInt32(0), Distance = r.IsDBNull(1) ? 0f : r.GetFloat(1) }, activityId)
			.Select(target => new SkillsAssessmentTargetData
			{
				Distance = target.Distance,
				Scores = Query("SELECT Score FROM Shot WHERE ActivityId = @p0 AND Score IS NOT NULL ORDER BY Id", r => r.GetFloat(0), target.Id).ToArray()
			}).ToArray();
	}
}
