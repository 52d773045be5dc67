/*
 * Holds a sheet of nullable round scores, one row per player in turn order. Rounds left unscored
 * stay null and are skipped by every reader. SetUp must run first: it sizes the sheet and loads
 * the earlier best scores. These belong to the signed-in customer, or customer 0, for the current
 * game type, at most topScoreEntries of them, highest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The players' scores by round, and the best scores of earlier games of the running challenge.
/// </summary>
public class CGameScoreCard : MonoBehaviour
{
	public enum POINTS_TYPE { YARDS, INCHES, POINTS }

	public static CGameScoreCard instance;

	private List<CPlayer> _players = new List<CPlayer>();
	private int?[][] _trackSheet = new int?[0][];
	private ChallengeTopScore[] _earlierBestScores = new ChallengeTopScore[0];

	void Awake()
	{
		instance = this;
	}

	public void SetUp(uint rounds, List<CPlayer> players, POINTS_TYPE pointsType)
	{
		_players = players;
		_trackSheet = players.Select(player => new int?[rounds]).ToArray();
		var customerId = ApplicationDataManager.instance.isUserLoggedIn ? ApplicationDataManager.instance.currentPlayerProfile.customerID : 0;
		_earlierBestScores = DatabaseManager.GetChallengeTopScoresByUser(customerId, CGameManager.instance.currentGameType, CGFinalResultsUIManager.topScoreEntries, false);
	}

	public void AddTrackSheetScore(uint round, uint turn, int score)
	{
		// The first index is the player's turn, its position in the players list, and the second
		// the round; either out of range throws.
		_trackSheet[turn][round] = score;
	}

	public IList<int> GetTrackSheetScores(string playerName)
	{
		return _trackSheet[_players.FindIndex(player => player.playerName == playerName)].Where(score => score.HasValue).Select(score => score.Value).ToList();
	}

	/// <summary>The player at that rank (1 is first) by highest score; ties keep the turn order.</summary>
	public string GetPlayerNameByWinningRank(uint rank)
	{
		// OrderByDescending keeps equal scores in turn order, and a player with no score counts as
		// Int32.MinValue and so ranks last. For A {5, 9} and B {} rank 1 is A.
		return _players.OrderByDescending(player => GetHighestScoreByPlayer(player.playerName)).ElementAt((int)rank - 1).playerName;
	}

	public int GetHighestScoreByPlayer(string playerName)
	{
		var scores = GetTrackSheetScores(playerName);
		return scores.Count == 0 ? Int32.MinValue : scores.Max();
	}

	public string GetDateAtLeaderboardPlace(uint place)
	{
		// Places count from 1, and a place past the loaded entries gives "InvalidEntry".
		return place <= _earlierBestScores.Length ? _earlierBestScores[place - 1].Date : "InvalidEntry";
	}

	public int GetPlayerScoreAtLeaderboardPlace(uint place)
	{
		return Mathf.RoundToInt(_earlierBestScores[place - 1].Score);
	}
}
