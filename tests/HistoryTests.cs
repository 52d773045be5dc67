/*
 * Drives the history panel through scripts: tabs, paging, opening and deleting a session, and the
 * green, challenge and skills detail screens. Rows strips the Drag lines from the dumps so the
 * expected text stays short.
 */
using System.Text.RegularExpressions;
using Xunit;

public class HistoryTests
{
	public HistoryTests()
	{
		// xUnit builds a new instance per test, so every test gets its own copy of the history.
		Script.NewHistory();
	}

	static string Rows(string output)
	{
		// Removes each Drag line together with its newline and indent.
		return Regex.Replace(output.Replace("\r", ""), @"\n +Drag", "");
	}

	[Fact]
	public void TabsListTheSignedInPlayersSessionsNewestFirst()
	{
		var output = Rows(Script.Run(@"set ChallengesTab value true
show Rows
login 7 Right
set PracticeTab value true
show HistoryPanel
set ChallengesTab value true
show Rows
set SkillsTab value true
show HistoryPanel"));

		// Signed out, the challenges tab shows empty Rows.
		Assert.StartsWith("Rows\nHistoryPanel", output);
		// Rows step down 40 from y 552, newest first, and a row with greens gets GreenIcon.
		Assert.Contains(@"  SpecialLabel ""GREEN PERFORMANCE""
  Rows
    HistoryRow(Clone) at (-77, 552, 0)
      Date ""03/08/2016 11:00""
      Duration ""1:1 HRS""
      Clubs ""1""
      Shots ""2""
    HistoryRow(Clone) at (-77, 512, 0)
      Date ""03/07/2016 10:00""
      Duration ""30 MIN""
      Clubs ""3""
      Shots ""4""
      GreenIcon
  PrevButton", output);
		// Challenge rows carry a grey or white ChallengeIcon.
		Assert.Contains(@"    Date ""03/12/2016 09:00""
    Duration ""5 MIN""
    Clubs ""1""
    Shots ""1""
    ChallengeIcon color=(128,128,128)", output);
		Assert.Contains("Duration \"1 MIN\"\n    Clubs \"1\"\n    Shots \"2\"\n    ChallengeIcon color=(255,255,255)", output);
		// A session over a day shows days before hours.
		Assert.Contains("Duration \"1 DAYS / 1:0 HRS\"", output);
		Assert.Contains(@"  SpecialLabel ""SKILLS PERFORMANCE""
  Rows
    HistoryRow(Clone) at (-77, 552, 0)
      Date ""03/12/2016 10:00""
      Duration ""15 MIN""
      Clubs ""2""
      Shots ""3""
      SkillsIcon color=(255,255,255)
  PrevButton", output);

		// Another login with PopulateTables swaps the list to that player's sessions; a session
		// with no shots still gets a row.
		output = Rows(Script.Run("login 10 Left\nclick HistoryPanel PopulateTables\nshow Rows"));
		Assert.EndsWith("Shots \"0\"\n  HistoryRow(Clone) at (-77, 512, 0)\n    Date \"04/01/2016 10:00\"\n    Duration \"2 MIN\"\n    Clubs \"1\"\n    Shots \"1\"\n", output);
	}

	[Fact]
	public void PagesOfTenStopAtTheEnds()
	{
		var output = Rows(Script.Run(@"login 9 Left
click HistoryPanel PopulateTables
show PagesLabel
click NextButton OnClick
show PagesLabel
click NextButton OnClick
click NextButton OnClick
show PagesLabel
show Rows
click PrevButton OnClick
click PrevButton OnClick
click PrevButton OnClick
show PagesLabel"));

		// Next at the last page and Prev at the first leave the page unchanged.
		Assert.Contains("\"Page 1 of 3\"\nPagesLabel \"Page 2 of 3\"\nPagesLabel \"Page 3 of 3\"\nRows\n", output);
		// Page three holds the five remaining rows.
		Assert.Equal(5, Regex.Matches(output, "HistoryRow").Count);
		Assert.Contains("Date \"01/05/2017 10:00\"", output);
		Assert.EndsWith("PagesLabel \"Page 1 of 3\"\n", output);
	}

	[Fact]
	public void OpeningASessionSlidesInItsShotsAndDeleteRemovesThatDate()
	{
		var output = Rows(Script.Run(@"login 7 Right
click HistoryPanel PopulateTables
click HistoryRow(Clone)#2 OnRowClicked
show SessionGraph
click HistoryRow(Clone)#1 OnRowClicked
click DeleteSessionButton OnClick
show Rows
show SessionGraph"));

		// Opening a row fills the graph with that session's date and numbered shots.
		Assert.Contains(@"SessionGraph
  HistoryToggleObject
    Title ""03/07/2016 10:00""
    ShotsTable ""1. Driver 150.0 MPH 12.0 DEG CARRY 230.0 TOTAL 250.0 OFFLINE -4.0
2. PW 90.0 MPH 24.0 DEG CARRY 98.0 TOTAL 100.0 OFFLINE 1.0
3. PW 88.0 MPH 25.0 DEG CARRY 95.0 TOTAL 97.0 OFFLINE 8.0
4. 7I 110.0 MPH 18.0 DEG CARRY 148.0 TOTAL 152.0 OFFLINE -2.0""", output);
		// Row 1, 03/08, was deleted, so only 03/07 remains, moved up to 552, and the graph is
		// emptied.
		Assert.EndsWith("Rows\n  HistoryRow(Clone) at (-77, 552, 0)\n    Date \"03/07/2016 10:00\"\n    Duration \"30 MIN\"\n    Clubs \"3\"\n    Shots \"4\"\n    GreenIcon\nSessionGraph\n", output);
	}

	[Fact]
	public void GreenPerformanceListsThePracticesTargetGreens()
	{
		var output = Script.Run("login 7 Right\nclick HistoryPanel PopulateTables\nclick HistoryRow(Clone)#2 OnGreenPerformanceClicked\nshow GreenPerformance");

		// Each green shows its distance and a count like 1 OF 2; the title is the session's date
		// as weekday, month and day.
		Assert.Equal(@"GreenPerformance
  ScrollView
    Grid
      PerformanceRow ""Easy1  100 YDS  1 OF 2""
      PerformanceRow ""Med2  150 YDS  1 OF 1"" at (0, -40, 0)
  Title ""Monday, Mar 07""
", output.Replace("\r", ""));
	}

	[Fact]
	public void ChallengeLeaderboardShowsShotsBestMarkedAndTheBestOfEachChallenge()
	{
		// The fifth challenge row opens a points leaderboard: stored games ranked by score and its
		// shots with the best marked.
		var output = Script.Run("click ResultsScreen Hide\nlogin 7 Right\nset ChallengesTab value true\nclick HistoryRow(Clone)#5 OnChallengeClicked\nshow ResultsScreen").Replace("\r", "");
		Assert.DoesNotContain("exception", output);
		Assert.Contains("ScoreLabel \"POINTS\"", output);
		Assert.Contains("Rank \"1\"\n      Date \"03/09/2016\"\n      Score \"100 PTS\"\n", output);
		Assert.Contains("Rank \"2\"\n      Date \"03/10/2016\"\n      Score \"50 PTS\"\n", output);
		Assert.Contains("ShotNumber \"SHOT 1\"\n      Score \"100 PTS\"\n      BestShot\n", output);
		Assert.Contains("ShotNumber \"SHOT 3\"\n      Score \"25 PTS\"\n      RightDivider\n", output);

		output = Script.Run("login 7 Right\nset ChallengesTab value true\nclick HistoryRow(Clone)#1 OnChallengeClicked\nclick HistoryRow(Clone)#2 OnChallengeClicked\nshow ResultsScreen").Replace("\r", "");
		// Opening two rows in turn leaves six shot panels; the distance challenge scores in yards.
		Assert.Equal(6, Regex.Matches(output, "ShotPanel.Clone").Count);
		Assert.Contains("Score \"261 YDS\"\n      BestShot\n", output);
		Assert.Contains("Date \"03/13/2016\"\n      Score \"261 YDS\"\n", output);

		output = Script.Run("login 7 Right\nset ChallengesTab value true\nclick HistoryRow(Clone)#3 OnChallengeClicked\nshow ResultsScreen").Replace("\r", "");
		Assert.Contains("ScoreLabel \"PIN DISTANCE\"", output);
		// Pin distance is shown in feet and inches.
		Assert.Contains("Score \"1'6\"\"\n      BestShot\n", output);
		Assert.Contains("Rank \"1\"\n      Date \"03/11/2016\"\n      Score \"1'6\"\"\n", output);
	}

	[Fact]
	public void SkillsPerformanceListsTheTargetsWithTheirShots()
	{
		var output = Script.Run("login 7 Right\nset SkillsTab value true\nclick HistoryRow(Clone)#1 OnSkillsAssessmentClicked\nshow SkillsPerformance");

		// Targets list their distance and each shot's yards to one decimal.
		Assert.Equal("SkillsPerformance\n  Targets \"TARGET 1: 50 YDS  SHOTS: 3.5 YDS, 4.0 YDS\nTARGET 2: 100 YDS  SHOTS: 7.2 YDS\"\n", output.Replace("\r", ""));
	}
}
