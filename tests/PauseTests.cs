/*
 * Checks what LoadMainMenu does in and out of a game and a skills assessment, and the pause menu's
 * single instance and offline handling.
 */
using Xunit;

public class PauseTests
{
	[Fact]
	public void MainMenuDuringAGameShutsItDownLoadsMainAndResumesTheQueue()
	{
		var output = Script.Run("click GameManager StartGame Bullseye 1\nframe 3\nclick PauseMenu LoadMainMenu\nshow GameManager").Replace("\r", "");

		// Pauses the request queue, loads Main, then resumes; GameManager is gone afterwards.
		Assert.Equal("Requests queue paused\nLoadLevel Main\nRequests queue resumed\nexception: no object GameManager\n", output);
		Assert.False(APIBaseClass.IsRequestsQueuePaused);
	}

	[Fact]
	public void MainMenuWithNoGameManagerLoadsMainDirectly()
	{
		var output = Script.Run("click GameManager StartGame Bullseye 1\nclick PauseMenu LoadMainMenu\nclick GameManager StartGame Bullseye 1\nclick PauseMenu LoadMainMenu").Replace("\r", "");

		// The first LoadMainMenu removed GameManager, so the next StartGame fails and the menu
		// loads Main without pausing.
		Assert.EndsWith("Requests queue resumed\nexception: no object GameManager\nLoadLevel Main\nRequests queue resumed\n", output);
	}

	[Fact]
	public void MainMenuDuringASkillsAssessmentSlidesMenusOutAndAsksToExit()
	{
		Script.NewHistory();
		var output = Script.Run("click GameManager StartGame SkillsAssessment 1\nlogin 7 Right\nclick HistoryPanel PopulateTables\nclick HistoryRow(Clone)#1 OnRowClicked\nclick PauseMenu LoadMainMenu\nshow SessionGraph\nshow SkillsAssessment").Replace("\r", "");

		// In a skills assessment the menus slide out and an exit popup shows instead, and the
		// queue stays paused.
		Assert.Equal("Requests queue paused\nSessionGraph\nSkillsAssessment\n  ExitPopup\n", output);
		Assert.True(APIBaseClass.IsRequestsQueuePaused);
	}

	[Fact]
	public void OnePauseMenuLivesHidesTheOfflinePanelAndLabelsOfflineOnClose()
	{
		var output = Script.Run(@"set PauseMenu active true
set PauseMenu#2 active true
show PauseMenu#2
frame
show OfflinePanel
set PauseMenu active false
frame
show OfflinePanel
show NumericDisplays
connect E1 1.0 5
set PauseMenu active true
set PauseMenu active false
show NumericDisplays").Replace("\r", "");

		// The second pause menu is removed; closing the menu shows the offline panel a frame later
		// and labels OFFLINE only while unconnected.
		Assert.Equal("exception: no object PauseMenu#2\nOfflinePanel (inactive)\nOfflinePanel\nNumericDisplays\n  OfflineLabel \"OFFLINE\"\nNumericDisplays\n  OfflineLabel \"\"\n", output);
	}
}
