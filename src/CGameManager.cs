/*
 * Holds the running game's type and its step cycle. StartGame records the type and player count,
 * and creates a GameTypeTarget only for Bullseye. Each Update then calls SetUp until it returns
 * true, then runs one step, moving on only when that step returns true and wrapping from PostShot
 * back to SetNextShot. RequestShutdown drops the game type, so Update idles, and asks for the
 * "Main" level.
 */
using System;
using UnityEngine;

/// <summary>Starts a game and drives its game type's steps, one a frame until each is done.</summary>
public class CGameManager : MonoBehaviour
{
	public enum GAME_RULES_TYPE { LongDrive, ClosestToPin, Bullseye, SkillsAssessment }

	public static CGameManager instance;

	public GAME_RULES_TYPE currentGameType;
	public bool IsGameOver;

	private IGameTypeInterface _gameType;
	private int _playersPlaying;
	private bool _isSetUp;
	private int _step;

	void Awake()
	{
		instance = this;
	}

	public void StartGame(GAME_RULES_TYPE gameType, int playersPlaying)
	{
		currentGameType = gameType;
		IsGameOver = false;
		_playersPlaying = playersPlaying;
		_isSetUp = false;
		_step = 0;
		_gameType = gameType == GAME_RULES_TYPE.Bullseye ? new GameTypeTarget(2f, 2f, 5f) : null;
		APIBaseClass.PauseRequestsQueue();
	}

	void Update()
	{
		if (_gameType == null || IsGameOver)
		{
			return;
		}
		if (!_isSetUp)
		{
			_isSetUp = _gameType.SetUp(_playersPlaying);
			return;
		}
		// The array is rebuilt each frame from the current game type, and _step is its index; with
		// five steps it runs 0→4 and wraps to 0.
		var steps = new Func<bool>[] { _gameType.SetNextShot, _gameType.PrepTee, _gameType.TakeShot, _gameType.WatchShot, _gameType.PostShot };
		if (steps[_step]())
		{
			_step = (_step + 1) % steps.Length;
		}
	}

	public void RequestShutdown(bool isGameComplete)
	{
		_gameType = null;
		IsGameOver = true;
		Application.LoadLevel("Main");
	}
}
