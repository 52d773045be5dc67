/*
 * Text panels for the game screens: each writes strings into NGUI labels and shows or hides its
 * own GameObject. UI_PreShot and CGLeaderboardUIManager format scores handed in by the caller. The
 * leaderboard needs SetupUILeaderboard before PopulateLeaderboard, because the player and round
 * counts it prints come only from that call. UIMiniScoreBoard addresses its labels by child index,
 * so the order of its children is part of how it works.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The panel before a shot: the player, the round and the player's scores so far.</summary>
public class UI_PreShot : MonoBehaviour
{
	public static UI_PreShot instance;

	public bool isActive;
	public GameObject panel;
	public UILabel playerLabel;
	public UILabel roundLabel;
	public UILabel scoresLabel;

	void Awake()
	{
		instance = this;
	}

	public void SetActive(bool active)
	{
		isActive = active;
		panel.SetActive(active);
	}

	public void SetScoresForRoundsAndTurns(string playerName, IList<int> scores, int rounds, CGameScoreCard.POINTS_TYPE pointsType, uint currentRound)
	{
		playerLabel.text = playerName;
		// E.g. currentRound 2 and rounds 3 give "ROUND 2 OF 3".
		roundLabel.text = string.Format("ROUND {0} OF {1}", currentRound, rounds);
		// Any type other than POINTS is shown as yards; scores are joined by two spaces, e.g. [5,
		// 8] with POINTS gives "5 PTS  8 PTS", and an empty list gives empty text.
		scoresLabel.text = string.Join("  ", scores.Select(score => score + (pointsType == CGameScoreCard.POINTS_TYPE.POINTS ? " PTS" : " YDS")));
	}
}

public class UIPillPanel : MonoBehaviour
{
	public UILabel gameLabel;

	public void SetUp(CGameManager.GAME_RULES_TYPE gameType)
	{
		// Shows the enum member's name in upper case.
		gameLabel.text = gameType.ToString().ToUpper();
	}

	public void Display(bool show)
	{
		gameObject.SetActive(show);
	}
}

/// <summary>Three rows of rank, name or date, and score: row children, each with three labels.</summary>
public class UIMiniScoreBoard : MonoBehaviour
{
	public void UpdateDataRow(int row, int column, string text)
	{
		// Row and column are child indexes counted from 0; an index past the existing children
		// throws.
		transform.GetChild(row).GetChild(column).GetComponent<UILabel>().text = text;
	}

	public void Display(bool show)
	{
		gameObject.SetActive(show);
	}
}

/// <summary>The players ranked, each with the scores of the rounds played.</summary>
public class CGLeaderboardUIManager : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel scoresLabel;

	private uint _players;
	private uint _rounds;

	public void SetupUILeaderboard(uint players, bool showRounds, uint rounds, CGameScoreCard scoreCard)
	{
		_players = players;
		_rounds = rounds;
		// A fresh setup always shows shot 0.
		PopulateLeaderboard(0, scoreCard, showRounds);
	}

	public void DisplayScreen(bool show)
	{
		gameObject.SetActive(show);
	}

	public void PopulateLeaderboard(uint shotsPlayed, CGameScoreCard scoreCard, bool showRounds)
	{
		// Total shots is players times rounds, e.g. 2 players and 3 rounds give "SHOT 0 OF 6";
		// before SetupUILeaderboard both counts are 0.
		titleLabel.text = string.Format("SHOT {0} OF {1}", shotsPlayed, _players * _rounds);
		// One line per rank from 1 to the player count, e.g. "1. PLAYER 2  4 7"; the score card
		// supplies the name at each rank and that player's scores.
		scoresLabel.text = string.Join("\n", Enumerable.Range(1, (int)_players).Select(rank =>
		{
			var playerName = scoreCard.GetPlayerNameByWinningRank((uint)rank);
			return string.Format("{0}. {1}  {2}", rank, playerName, string.Join(" ", scoreCard.GetTrackSheetScores(playerName)));
		}));
	}
}
