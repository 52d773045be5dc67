/*
 * The common base of the game types, plus the small player record they keep. The constructor looks
 * up the shared scene objects by name through CManagerTrackedGameObjects, so that registry must be
 * awake and filled before any game type is created. After SetUp, TakeShot polls until a new ball
 * is in flight and makes it currentBall; UpdateChallengeScore records that ball's shot, creating
 * one challenge activity in the database on first use; PostShot advances turn and round and, past
 * the last round, ends the game and fills the final results from the score card and the stored top
 * scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CPlayer
{
	public string playerName;
}

/// <summary>
/// The base of the game types: the scene parts they use, the players' turns and rounds, and the
/// steps of a shot that CGameManager calls.
/// </summary>
public abstract class IGameTypeInterface
{
	public enum GAME_TYPE { SINGLE_PLAYER, MULTI_PLAYER }

	protected GameObject pin;
	protected CGolfCamera golfCameraManager;
	protected CKitchenTimer ktWatchBall = new CKitchenTimer(0f);
	protected CKitchenTimer ktWatchWinnerScreen = new CKitchenTimer(0f);
	protected uint totalRoundsToPlay;
	protected uint currentRound;
	protected uint playerTurn;
	protected uint prevPlayerTurn;
	protected List<CPlayer> players = new List<CPlayer>();
	protected GAME_TYPE gamePlayersType;
	protected CGameScoreCard scoreCard;
	protected CGLeaderboardUIManager leaderboardUIManager;
	protected UIPillPanel uiPillPanel;
	protected UIMiniScoreBoard uiMiniScoreBoard;
	protected GameObject uiDialsHUD;
	protected GameObject uiClubSelect;
	protected CBall currentBall;
	protected float lastShotScore;
	protected Dictionary<int, object[]> bestShotsScore = new Dictionary<int, object[]>();

	private readonly List<CBall> _prevBalls = new List<CBall>();
	private int _challengeActivityId;
	private bool _isLowerScoreBetter;
	private DateTime _startTime;

	protected IGameTypeInterface()
	{
		// A name missing from the registry gives null, and the GetComponent call on it then
		// throws, so construction fails.
		var tracked = CManagerTrackedGameObjects.instance;
		pin = tracked.FindGameObject("Pin");
		golfCameraManager = tracked.FindGameObject("GolfCamera").GetComponent<CGolfCamera>();
		scoreCard = tracked.FindGameObject("ScoreCard").GetComponent<CGameScoreCard>();
		leaderboardUIManager = tracked.FindGameObject("Leaderboard").GetComponent<CGLeaderboardUIManager>();
		uiPillPanel = tracked.FindGameObject("PillPanel").GetComponent<UIPillPanel>();
		uiMiniScoreBoard = tracked.FindGameObject("MiniScoreBoard").GetComponent<UIMiniScoreBoard>();
		uiDialsHUD = tracked.FindGameObject("DialsHUD");
		uiClubSelect = tracked.FindGameObject("ClubSelect");
	}

	public virtual bool SetUp(int playersPlaying)
	{
		// Names run "PLAYER 1", "PLAYER 2" and so on; 0 players gives an empty list and
		// SINGLE_PLAYER, and a negative count makes Enumerable.Range throw.
		players = Enumerable.Range(1, playersPlaying).Select(i => new CPlayer { playerName = "PLAYER " + i }).ToList();
		gamePlayersType = playersPlaying > 1 ? GAME_TYPE.MULTI_PLAYER : GAME_TYPE.SINGLE_PLAYER;
		// Round and turn are counted from 1. totalRoundsToPlay is not set here; left at 0, the
		// first PostShot ends the game.
		currentRound = 1;
		playerTurn = 1;
		// Start of the game: the challenge activity is stamped with it and shot times are measured
		// from it.
		_startTime = DateTime.Now;
		return true;
	}

	public virtual bool PrepTee()
	{
		return true;
	}

	/// <summary>True once the launch monitor's shot launched the ball on the tee.</summary>
	public virtual bool TakeShot()
	{
		// Returns false until the simulation reports a ball in flight other than currentBall, so
		// the same launch is never taken twice.
		var launched = CSimulationManager.instance.ballInFlight;
		if (launched == null || launched == currentBall)
		{
			return false;
		}
		currentBall = launched;
		UI_PreShot.instance.SetActive(false);
		return true;
	}

	public abstract bool WatchShot();

	/// <summary>Hands the turn to the next player, and after the last player to the next round.</summary>
	public virtual bool PostShot()
	{
		// E.g. 2 players and 3 rounds: turn goes 1 to 2 in round 1, then back to 1 with round 2;
		// after player 2 shoots in round 3 the round becomes 4, which is past 3, so the game ends.
		// prevPlayerTurn keeps who just shot.
		prevPlayerTurn = playerTurn;
		if (playerTurn < players.Count)
		{
			playerTurn++;
		}
		else
		{
			playerTurn = 1;
			currentRound++;
		}
		// Checked after every shot, once the turn has moved on.
		if (currentRound > totalRoundsToPlay)
		{
			CGameManager.instance.IsGameOver = true;
			ShowFinalResults();
		}
		return true;
	}

	public virtual bool SetNextShot()
	{
		return true;
	}

	protected virtual void ShowBallMarker()
	{
	}

	public void MovePinToDistance(float yards)
	{
		// Converts yards to metres at 1.09361 yards per metre and puts the pin straight down the z
		// axis, e.g. 150 yards gives a z of about 137.16.
		pin.transform.position = new Vector3(0f, 0f, yards / 1.09361f);
	}

	public void CreateNewBall()
	{
		// Does not touch currentBall; TakeShot adopts the ball once it is in flight.
		CSimulationManager.instance.GetNewBall();
	}

	public void AddCurrentBallToPrevBalls()
	{
		_prevBalls.Add(currentBall);
	}

	/// <summary>
	/// Before a shot the pill shows with the mini scoreboard, after a shot with the leaderboard.
	/// </summary>
	public void DoPillPreShot(bool show)
	{
		uiPillPanel.Display(show);
		uiMiniScoreBoard.Display(show);
	}

	public void DoPillPostShot(bool show)
	{
		uiPillPanel.Display(show);
		leaderboardUIManager.DisplayScreen(show);
	}

	/// <summary>Records the shot and its score for the running challenge in the history database.</summary>
	public void UpdateChallengeScore(float score, bool lowerIsBetter, string unit)
	{
		// Kept for the top-score query in ShowFinalResults.
		_isLowerScoreBetter = lowerIsBetter;
		// 0 means no activity yet: the first score creates it, under the logged-in customer's id
		// or 0 when nobody is logged in, and later scores reuse it.
		if (_challengeActivityId == 0)
		{
			var customerId = ApplicationDataManager.instance.isUserLoggedIn ? ApplicationDataManager.instance.currentPlayerProfile.customerID : 0;
			_challengeActivityId = DatabaseManager.AddChallengeActivity(customerId, CGameManager.instance.currentGameType, _startTime);
		}
		// Needs currentBall from TakeShot; elapsed time is truncated to whole seconds, e.g. 95.8 s
		// is stored as 95.
		DatabaseManager.AddChallengeShot(_challengeActivityId, currentBall.shotData, score, (int)(DateTime.Now - _startTime).TotalSeconds);
	}

	private void ShowFinalResults()
	{
		var results = CManagerTrackedGameObjects.instance.FindGameObject("FinalResults").GetComponent<CGFinalResultsUIManager>();
		// Only the rank-1 player's scores fill the shot panels.
		var scores = scoreCard.GetTrackSheetScores(scoreCard.GetPlayerNameByWinningRank(1));
		results.CleanShotPanels();
		// Results are always labelled as points here.
		results.SetUp((int)totalRoundsToPlay, CGameScoreCard.POINTS_TYPE.POINTS);
		var bestScore = scores.Max();
		for (int i = 0; i < scores.Count; i++)
		{
			// Every score equal to the best is marked, so ties highlight more than one panel.
			results.UpdateShot(i, scores[i] + " PTS", scores[i] == bestScore);
		}
		// Uses the order from the last UpdateChallengeScore, false if it was never called, and an
		// id of 0 when no score was recorded.
		var topScores = DatabaseManager.GetChallengeTopScores(_challengeActivityId, CGFinalResultsUIManager.topScoreEntries, _isLowerScoreBetter);
		for (int i = 0; i < topScores.Length; i++)
		{
			// The row whose activity id is this game's own is flagged.
			results.UpdateRow(i, topScores[i].Date, topScores[i].Score + " PTS", topScores[i].ActivityId == _challengeActivityId);
		}
		results.Show();
	}
}
