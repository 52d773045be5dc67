/*
 * Plain data holders for saved sessions and their shots, target-green results and challenge
 * scores, passed between the history screens; none of them has behaviour, and their arrays and
 * lists stay null until assigned.
 */
using System;
using System.Collections.Generic;

public class HistoryActivityData
{
	public int MainActivityId;
	public DateTime StartTime;
	public int DurationInSeconds;
	public string[] ClubsUsed;
	public CGameManager.GAME_RULES_TYPE ActivityType;
	public List<TFlightData> ShotsData;
}

public class TFlightData
{
	public string Club;
	public float BallSpeed;
	public float LaunchAngle;
	public float Carry;
	public float Total;
	public float Offline;
}

public class TargetGreenPerformanceData
{
	public string Field;
	public float Distance;
	public int Shots;
	/// <summary>
	/// Shown by TargetPracticePerformanceView as hits "OF" shots.
	/// </summary>
	public int Hits;
}

public class ChallengeHistoryData
{
	public float[] AllShotScores;
	public float BestScore;
}

public class ChallengeTopScore
{
	public float Score;
	public string Date;
	public int ActivityId;
}

public class SkillsAssessmentTargetData
{
	public float Distance;
	public float[] Scores;
}
