/*
 * Plays whole Bullseye games through scripts, feeding each shot's total and offline yards, and
 * checks the rings, pre-shot panel, mini scoreboard and final results. Each test starts on a fresh
 * history database, whose stored sessions fill the boards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BullseyeTests
{
	public BullseyeTests()
	{
		Script.NewHistory();
	}

	static string Game(string options, int players, params string[] totalAndOffline)
	{
		// Each shot is a PW at 90 mph and 24 degrees carrying 148; 25 frames let it land before
		// the rings are shown, and 25 more pass before the panels.
		return Script.Run(options + "\nclick GameManager StartGame Bullseye " + players + "\nframe 5\nshow PreShot\nshow MiniScoreBoard\n"
			+ string.Concat(totalAndOffline.Select(shot => "shot PW 90 24 148 " + shot + "\nframe 25\nshow TargetRings\nframe 25\nshow PreShot\nshow MiniScoreBoard\n"))).Replace("\r", "");
	}

	[Fact]
	public void OnePlayerScoresByRingsAndSeesResultsAtTheEnd()
	{
		var output = Game("login 7 Right\nset Options NumberOfTurns 3\nset Options YardsToPin 150", 1, "150 5", "165 0", "140 25");

		// The easy ring scale 54.864 equals 60 × 0.9144; the pin's z, times 1.09361, comes back to
		// 150 yards.
		Assert.Equal(new Vector3(54.864f, 54.864f, 54.864f), Host.Find("TargetRings").transform.localScale);
		Assert.Equal(150f, Host.Find("Pin").transform.position.z * 1.09361f, 3);
		Assert.Contains("Player \"PLAYER 1\"\n    Round \"ROUND 1 OF 3\"\n    Scores \"\"\nMiniScoreBoard\n  Row\n    Rank \"1\"\n    Name \"03/09/2016\"\n    Score \"100 PTS\"\n  Row\n    Rank \"2\"\n    Name \"03/10/2016\"\n    Score \"50 PTS\"\n  Row\n    Rank \"3\"\n    Name \"\"\n    Score \"\"\n", output);
		// Shot one (5 offline at 150) scores 100 and lights the bullseye; shot two, 15 yards long,
		// scores 50 on ring one.
		Assert.Contains("TargetRings material=Targets/TargetBullseye\nPreShot\n  PreShotPanel\n    Player \"PLAYER 1\"\n    Round \"ROUND 2 OF 3\"\n    Scores \"100 PTS\"\n", output);
		Assert.Contains("TargetRings material=Targets/TargetRing01\nPreShot\n  PreShotPanel\n    Player \"PLAYER 1\"\n    Round \"ROUND 3 OF 3\"\n    Scores \"100 PTS  50 PTS\"\n", output);
		Assert.Contains("TargetRings material=Targets/TargetRing02\n", output);
		Assert.True(CGameManager.instance.IsGameOver);

		output = Script.Run("show FinalResults", false).Replace("\r", "");
		Assert.Contains("Rank \"1\"\n      Date \"03/09/2016\"\n      Score \"100 PTS\"\n", output);
		// Today's 100 ties the stored 100 and ranks just below it, and its row carries the
		// highlight colour.
		Assert.Contains("RankRow(Clone) color=(255,204,0) at (0, -40, 0)\n      Rank \"2\"\n      Date \"" + System.DateTime.Now.ToString("MM/dd/yyyy") + "\"\n      Score \"100 PTS\"\n", output);
		Assert.Contains("Rank \"3\"\n      Date \"03/10/2016\"\n      Score \"50 PTS\"\n", output);
		Assert.Contains("ShotNumber \"SHOT 1\"\n      Score \"100 PTS\"\n      BestShot\n", output);
		Assert.Contains("ShotNumber \"SHOT 2\"\n      Score \"50 PTS\"\n    ShotPanel(Clone) at (100, 0, 0)\n      Background color=(255,255,255)\n      ShotNumber \"SHOT 3\"\n      Score \"25 PTS\"\n      RightDivider\n", output);
	}

	[Fact]
	public void RingBoundariesScoreTheOuterRing()
	{
		var output = Game("set Options NumberOfTurns 6\nset Options YardsToPin 200", 1, "200 10.1", "200 10.2", "200 20", "200 20.1", "200 29.9", "200 30.1");

		// Offline 10.1 still scores 100 and 10.2 drops to 50; 20 scores 50 and 20.1 scores 25;
		// 29.9 scores 25 and 30.1 scores 0.
		Assert.Contains("Scores \"100 PTS  50 PTS  50 PTS  25 PTS  25 PTS\"", output);
		Assert.Contains("Score \"0 PTS\"\n      RightDivider\n", Script.Run("show FinalResults", false).Replace("\r", ""));
		Assert.EndsWith("TargetRings material=Targets/TargetEmpty\nPreShot\nMiniScoreBoard (inactive)\n", output);
	}

	[Fact]
	public void TwoPlayersAlternateAndTheBestBallOfEachCarriesItsMarker()
	{
		var output = Game("", 2, "150 5", "150 40", "150 15", "150 25");

		// With two players the board lists them by name and shows - for one who has not shot.
		Assert.Contains("Player \"PLAYER 2\"\n    Round \"ROUND 1 OF 3\"\n    Scores \"\"\nMiniScoreBoard\n  Row\n    Rank \"1\"\n    Name \"PLAYER 1\"\n    Score \"100 PTS\"\n  Row\n    Rank \"2\"\n    Name \"PLAYER 2\"\n    Score \"-\"\n", output);
		Assert.Contains("Player \"PLAYER 1\"\n    Round \"ROUND 2 OF 3\"\n    Scores \"100 PTS\"\n", output);
		Assert.Contains("Player \"PLAYER 2\"\n    Round \"ROUND 2 OF 3\"\n    Scores \"0 PTS\"\n", output);
		var balls = Script.Run("show Ball#1\nshow Ball#2\nshow Ball#3\nshow Ball#4", false).Replace("\r", "");
		// Balls go P1, P2, P1, P2: player 1's best is ball 1 (offline 5) and player 2's is ball 4
		// (25 beats 40), and only those carry a marker.
		Assert.Equal(new[] { "PLAYER 1", null, null, "PLAYER 2" }, balls.Split("Ball at").Skip(1).Select(ball => ball.Contains("Marker") ? ball.Split('"')[1] : null));
	}

	[Fact]
	public void TheFinishedGameIsKeptInHistoryAndTheNextGamesBoard()
	{
		Game("login 8 Right", 1, "150 5", "150 15", "150 25");
		var output = Script.Run("login 8 Right\nset ChallengesTab value true\nclick HistoryRow(Clone)#1 OnRowClicked\nshow HistoryToggleObject\nclick GameManager StartGame Bullseye 1\nframe 5\nshow MiniScoreBoard").Replace("\r", "");

		Assert.Contains("ShotsTable \"1. PW 90.0 MPH 24.0 DEG CARRY 148.0 TOTAL 150.0 OFFLINE 5.0\n2. PW", output);
		// The board for user 8's next game lists just the finished game, dated today.
		Assert.Contains("Rank \"1\"\n    Name \"" + System.DateTime.Now.ToString("MM/dd/yyyy") + "\"\n    Score \"100 PTS\"\n  Row\n    Rank \"2\"\n    Name \"\"", output);
	}

	[Fact]
	public void HarderDifficultiesShrinkTheRings()
	{
		Game("set Options DifficultyTarget MEDIUM", 1);
		// Medium halves the easy scale and hard halves it again; on hard, 7.4 offline already
		// falls to 25.
		Assert.Equal(27.432f, Host.Find("TargetRings").transform.localScale.x, 3);
		Game("set Options DifficultyTarget HARD", 1, "150 7.4");
		Assert.Equal(13.716f, Host.Find("TargetRings").transform.localScale.x, 3);
		Assert.Contains("Scores \"25 PTS\"", Script.Run("show PreShot", false));
	}
}
