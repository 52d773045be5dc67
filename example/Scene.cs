// The host's part: the objects that the game's scenes would hold, each with its components and
// the children its fields point at, wired as a scene file wires them.
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Parent for every object made without one. Build points it at the new "Scene" object, so
	/// everything made there hangs under it.
	/// </summary>
	static Transform root;

	/// <summary>
	/// A new run, or with a level name the level that Application.LoadLevel asked for ("Main" holds
	/// no game): the signed-in player, the connection state and the device stay, as they outlive a
	/// level in the engine.
	/// </summary>
	public static void Build(string level = null)
	{
		// These are read before UnloadScene removes the old objects. On a new run nothing is
		// carried over: the state starts DISCONNECTED, and the security service is reset.
		var player = level == null ? null : ApplicationDataManager.instance;
		var state = level == null ? ConnectedStatus.BOX_CONNECTION_STATE.DISCONNECTED : ConnectedStatus.Instance.currentState;
		if (level == null)
		{
			Security.SecurityWrapperService.Reset();
		}
		MonoBehaviour.UnloadScene();
		var scene = new GameObject("Scene");
		// The scene object stays inactive while the tree is built and its fields are wired, and is
		// activated only at the end of Build.
		scene.SetActive(false);
		root = scene.transform;
		// With no parent given, the offline panel is made directly under the scene root, not under
		// the auto-hide object.
		Add<UIOfflinePanelAutoHide>("OfflineAutoHide").offlinePanel = Make("OfflinePanel");
		var data = Add<ApplicationDataManager>("ApplicationDataManager");
		if (player != null)
		{
			data.isUserLoggedIn = player.isUserLoggedIn;
			data.currentPlayerProfile = player.currentPlayerProfile;
		}
		Add<ConnectedStatus>("ConnectedStatus").currentState = state;
		var numericDisplays = Add<NumericDisplays>("NumericDisplays");
		numericDisplays.offlineLabel = Add<UILabel>("OfflineLabel", numericDisplays.transform);
		// Inactive returns the GameObject, so the component is fetched back from it. BuildGame
		// adds a second object of the same name, which Host.Find reaches as "PauseMenu#2" or
		// "PauseMenu", depending on SceneObjects order.
		var pause = Inactive(Add<PauseMenu>("PauseMenu").gameObject).GetComponent<PauseMenu>();
		pause.HUDOfflineGraph = Make("HUDOfflineGraph");
		var skills = Add<SkillsAssessmentController>("SkillsAssessment");
		skills.exitPopup = Inactive(Make("ExitPopup", skills.transform));

		var info = Add<SkillsAssessmentTargetInfoView>("TargetInfo");
		// Wire sets fields that cannot be assigned by name, such as the underscored ones, by
		// reflection.
		Wire(info, "_targetDistanceLine", Add<UILabel>("TargetDistance", info.transform));
		Wire(info, "_shotNumberLine", Add<UILabel>("ShotNumber", info.transform));
		Wire(info, "_replayButton", Add<UIEventListener>("ReplayButton", info.transform));
		Wire(info, "_deleteButton", Add<UIEventListener>("DeleteButton", info.transform));
		Add<EllipseTexture>("Ellipse");

		var about = Add<AboutPanel>("AboutPanel");
		// Each label's object is named after its field without "Label", e.g. softwareVersionLabel
		// sits on an object called softwareVersion.
		foreach (var label in new[] { "softwareVersionLabel", "unitSerialNumberLabel", "firmwareVersionLabel", "registeredToLabel", "shotCounterLabel" })
		{
			Wire(about, label, Add<UILabel>(label.Replace("Label", string.Empty), about.transform));
		}
		Wire(about, "registerDeviceButton", Add<UIButton>("RegisterButton", about.transform).gameObject);
		Wire(about, "_loginWindow", Inactive(Make("LogsWindow", about.transform)));
		// The about panel is deactivated only after its children are made and wired.
		Inactive(about.gameObject);
		var icon = Add<ConnectionButtonToggle>("ConnectionIcon");
		icon.connectedState = Inactive(Add<UISprite>("ConnectedState", icon.transform).gameObject);

		BuildHistory();
		BuildTargetPractice();
		if (level != "Main")
		{
			BuildGame();
		}

		// Activation comes last, followed by one frame with zero delta, so the new scene has run a
		// frame before the next command.
		scene.SetActive(true);
		MonoBehaviour.RunFrame(0f);
	}

	/// <summary>
	/// Objects default to the scene root, so everything Build makes is switched off and on with the
	/// "Scene" object.
	/// </summary>
	static GameObject Make(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent ?? root;
		return go;
	}

	static void BuildHistory()
	{
		// The history row is a template under an inactive "Prefabs" object, so the row itself
		// never shows and only the panel's copies can.
		var prefabs = Inactive(Make("Prefabs")).transform;
		var row = Add<HistoryRowLabels>("HistoryRow", prefabs);
		row.dateLabel = Add<UILabel>("Date", row.transform);
		row.durationLabel = Add<UILabel>("Duration", row.transform);
		row.clubsLabel = Add<UILabel>("Clubs", row.transform);
		row.shotsLabel = Add<UILabel>("Shots", row.transform);
		row.greenIcon = Inactive(Make("GreenIcon", row.transform));
		row.challengeIcon = Add<UISprite>("ChallengeIcon", row.transform);
		row.skillsAssessmentIcon = Add<UISprite>("SkillsIcon", row.transform);
		Inactive(row.challengeIcon.gameObject);
		Inactive(row.skillsAssessmentIcon.gameObject);
		Add<UIDragScrollView>("Drag", row.transform);

		var history = Add<HistoryPanel>("HistoryPanel");
		history.historyRow = row.gameObject;
		history.historyRowHeight = 40;
		// The three history tabs share group 1, and only the practice tab starts on.
		history.practiceButton = Toggle("PracticeTab", history.transform, 1, history.UICall_OpenPracticeHistory, true);
		history.challengesButton = Toggle("ChallengesTab", history.transform, 1, history.UICall_OpenChallengesHistory);
		history.gameImprovementButton = Toggle("SkillsTab", history.transform, 1, history.UICall_OpenGameImprovementHistory);
		history.SpecialLabel = Add<UILabel>("SpecialLabel", history.transform);
		history.SpecialLabel.text = "GREEN PERFORMANCE";
		history.parentPanel = Add<UIScrollView>("Rows", history.transform).gameObject;
		history.PrevButton = Add<UIButton>("PrevButton", history.transform);
		history.PrevButton.onClick = history.PrevPageClicked;
		history.NextButton = Add<UIButton>("NextButton", history.transform);
		history.NextButton.onClick = history.NextPageClicked;
		history.PagesLabel = Add<UILabel>("PagesLabel", history.transform);

		var graph = Add<SessionGraph>("SessionGraph", history.transform);
		// The graph's title, shot table and delete button sit under one inactive object, so they
		// start hidden together.
		var sliding = Inactive(Make("HistoryToggleObject", graph.transform)).transform;
		graph.titleLabel = Add<UILabel>("Title", sliding);
		graph.shotsLabel = Add<UILabel>("ShotsTable", sliding);
		Add<UIButton>("DeleteSessionButton", sliding).onClick = graph.DeleteClicked;
		history.sessionHistoryPanel = graph;

		var green = Add<TargetPracticePerformancePanelMenuView>("GreenPerformance");
		var scroll = Add<UIScrollView>("ScrollView", green.transform);
		Wire(green, "_practiceNameLabel", Add<UILabel>("Title", green.transform));
		Wire(green, "_scrollView", scroll);
		Wire(green, "_itemsRootGrid", Add<UIGrid>("Grid", scroll.transform));
		// The same Inactive-then-GetComponent pattern hands the panel its component while its
		// object stays off.
		history.PerformancePanelMenuView = Inactive(green.gameObject).GetComponent<TargetPracticePerformancePanelMenuView>();

		// This results screen is separate from the game's "FinalResults", so each has its own rank
		// and shot templates.
		history.ChallengeLeaderboardView = ResultsScreen("ResultsScreen");
		var skills = Add<SkillsAssessmentSetupView>("SkillsPerformance");
		skills.targetsLabel = Add<UILabel>("Targets", skills.transform);
		history.SAPerformanceView = Inactive(skills.gameObject).GetComponent<SkillsAssessmentSetupView>();
	}

	static void BuildTargetPractice()
	{
		var view = Add<TargetPracticeSettingsView>("SettingsView");
		var controller = Add<TargetPracticeController>("TargetPractice");
		controller.pin = Make("TargetPin", controller.transform);
		Wire(controller, "_settingsView", view);
		var settings = Make("Settings", view.transform).transform;
		Wire(view, "_settingsGameObject", settings.gameObject);
		// Groups keep sets of toggles apart. The two tabs use group 2, the three size toggles
		// group 3, and the nine field toggles group 4; none start on.
		Wire(view, "_settingsToggle", Toggle("SettingsTab", view.transform, 2, view.SettingsClicked));
		Wire(view, "_performanceToggle", Toggle("PerformanceTab", view.transform, 2, view.PerformanceClicked));
		Wire(view, "_easyTargetSizeToggle", Toggle("EasyToggle", settings, 3, view.OnEasyFieldsClicked));
		Wire(view, "_mediumTargetSizeToggle", Toggle("MediumToggle", settings, 3, view.OnMediumFieldsClicked));
		Wire(view, "_hardTargetSizeToggle", Toggle("HardToggle", settings, 3, view.OnHardFieldsClicked));
		var handlers = new System.Action[] { view.Easy1Clicked, view.Easy2Clicked, view.Easy3Clicked, view.Medium4Clicked, view.Medium5Clicked, view.Medium6Clicked, view.Hard7Clicked, view.Hard8Clicked, view.Hard9Clicked };
		var selectors = new[] { "EasyModeFieldSelector", "MediumModeFieldSelector", "HardModeFieldSelector" };
		var toggles = new[] { "_easy1Toggle", "_easy2Toggle", "_easy3Toggle", "_med1Toggle", "_med2Toggle", "_med3Toggle", "_hard1Toggle", "_hard2Toggle", "_hard3Toggle" };
		Transform selector = null;
		// Every third pass opens a new selector, so i = 0, 3 and 6 make EasyFields, MediumFields
		// and HardFields. Each toggle is named after TargetGreenField cast from i. The enum, the
		// handler array and the field array must therefore keep the same order: i = 4 takes
		// Medium5Clicked, _med2Toggle and the MediumFields parent.
		for (int i = 0; i < 9; i++)
		{
			if (i % 3 == 0)
			{
				// Replace turns "EasyModeFieldSelector" into "EasyFields" for the object name,
				// while the field wired keeps the full name.
				selector = Make(selectors[i / 3].Replace("ModeFieldSelector", "Fields"), settings).transform;
				Wire(view, selectors[i / 3], selector.gameObject);
			}
			Wire(view, toggles[i], Toggle(((TargetGreenField)i).ToString(), selector, 4, handlers[i]));
		}
		// The slider, its label and its buttons sit under Settings, so they show only while that
		// part of the view is active.
		view.distanceSlider = Add<UISlider>("DistanceSlider", settings);
		view.distanceSlider.onChange = view.UpdateSlider;
		view.distanceSliderLabel = Add<UILabel>("DistanceLabel", settings);
		Add<UIButton>("PlusButton", settings).onClick = view.IncrementSlider;
		Add<UIButton>("MinusButton", settings).onClick = view.DecrementSlider;
		Add<UIButton>("ApplyButton", settings).onClick = view.Apply;
		Add<UIButton>("CloseButton", settings).onClick = view.CloseClicked;
		var performance = Make("Performance", view.transform);
		Wire(view, "_performanceGameObject", performance);
		Wire(view, "_performancePracticeNameLabel", Add<UILabel>("PracticeName", performance.transform));
		var scroll = Add<UIScrollView>("PerformanceScroll", performance.transform);
		Wire(view, "_performanceScrollView", scroll);
		Wire(view, "_performanceItemsRootGrid", Add<UIGrid>("PerformanceGrid", scroll.transform));
		// The whole settings view starts hidden once its wiring is done.
		Inactive(view.gameObject);
	}

	/// <summary>
	/// Adds the game-only objects, which are built only for levels other than "Main".
	/// </summary>
	static void BuildGame()
	{
		Add<CGameManager>("GameManager");
		Inactive(Add<PauseMenu>("PauseMenu").gameObject);
		Add<CSimulationManager>("Simulation");
		Add<UI_OptionsManager>("Options");
		Add<TracerManager>("Tracer");
		var fade = Add<PanelFade>("PanelFade");
		// The fade's widget is a sprite on the same object, not a child.
		fade.widget = fade.gameObject.AddComponent<UISprite>();
		var preShot = Add<UI_PreShot>("PreShot");
		preShot.panel = Inactive(Make("PreShotPanel", preShot.transform));
		preShot.playerLabel = Add<UILabel>("Player", preShot.panel.transform);
		preShot.roundLabel = Add<UILabel>("Round", preShot.panel.transform);
		preShot.scoresLabel = Add<UILabel>("Scores", preShot.panel.transform);

		var pin = Add<PinManager>("Pin");
		pin.theGreen = Make("Green", pin.transform);
		pin.yardMarkers = Make("YardMarkers", pin.transform);
		pin.pinAndFlag = Inactive(Make("PinAndFlag", pin.transform));
		// TargetRings carries a MeshRenderer, so Host.Show prints its material while it is active.
		pin.targetRings = Inactive(Add<MeshRenderer>("TargetRings", pin.transform).gameObject);
		var leaderboard = Add<CGLeaderboardUIManager>("Leaderboard");
		leaderboard.titleLabel = Add<UILabel>("Title", leaderboard.transform);
		leaderboard.scoresLabel = Add<UILabel>("Players", leaderboard.transform);
		var pill = Add<UIPillPanel>("PillPanel");
		pill.gameLabel = Add<UILabel>("GameName", pill.transform);
		var mini = Add<UIMiniScoreBoard>("MiniScoreBoard");
		// The mini scoreboard gets three rows, each with Rank labels preset to 1, 2 and 3 plus
		// empty Name and Score labels.
		for (int row = 0; row < 3; row++)
		{
			var line = Make("Row", mini.transform).transform;
			Add<UILabel>("Rank", line).text = (row + 1).ToString();
			Add<UILabel>("Name", line);
			Add<UILabel>("Score", line);
		}
		// Several entries are deactivated inline as the list is built, so the list holds objects
		// both on and off in the order written.
		Add<CManagerTrackedGameObjects>("TrackedObjects").trackedObjects = new System.Collections.Generic.List<GameObject>
		{
			pin.gameObject, Add<CGolfCamera>("GolfCamera").gameObject, Add<CGameScoreCard>("ScoreCard").gameObject,
			Inactive(leaderboard.gameObject), Inactive(pill.gameObject), Inactive(mini.gameObject), Make("DialsHUD"), Make("ClubSelect"),
			Add<TargetPracticePreShotInerrupt>("TargetPractice_PreshotButton").gameObject, ResultsScreen("FinalResults").gameObject
		};
	}

	/// <summary>
	/// A toggle is off unless value is given, and onChange is the handler its click should reach.
	/// </summary>
	static UIToggle Toggle(string name, Transform parent, int group, System.Action onChange, bool value = false)
	{
		var tab = Add<UIToggle>(name, parent);
		tab.value = value;
		tab.group = group;
		tab.onChange = onChange;
		return tab;
	}

	/// <summary>
	/// Builds a results screen with a score label and two inactive templates: a rank row that also
	/// carries a UISprite, and a shot panel. The whole screen is returned inactive.
	/// </summary>
	static CGFinalResultsUIManager ResultsScreen(string name)
	{
		var results = Add<CGFinalResultsUIManager>(name);
		results.scoreLabel = Add<UILabel>("ScoreLabel", results.transform);
		var rank = Add<UIRankItem>("RankRow", Make("TopScores", results.transform).transform);
		rank.gameObject.AddComponent<UISprite>();
		rank.Rank = Add<UILabel>("Rank", rank.transform);
		rank.Date = Add<UILabel>("Date", rank.transform);
		rank.Score = Add<UILabel>("Score", rank.transform);
		results.RankScores_Master = Inactive(rank.gameObject).GetComponent<UIRankItem>();
		var shot = Add<UIShotItem>("ShotPanel", Make("ShotPanels", results.transform).transform);
		shot.background = Add<UISprite>("Background", shot.transform).gameObject;
		shot.shotNumber = Add<UILabel>("ShotNumber", shot.transform);
		shot.score = Add<UILabel>("Score", shot.transform);
		shot.bestShotHighlight = Inactive(Make("BestShot", shot.transform));
		shot.rightDivider = Inactive(Make("RightDivider", shot.transform));
		results.shotPanel_Master = Inactive(shot.gameObject).GetComponent<UIShotItem>();
		Inactive(results.gameObject);
		return results;
	}

	/// <summary>
	/// Returns the same object so the call can sit inside an expression.
	/// </summary>
	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Every object made this way carries exactly one component of type T when it is returned.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The loop climbs to base types because GetField with NonPublic does not return private fields
	/// declared on a base class.
	/// </summary>
	static void Wire(object target, string field, object value)
	{
		for (var type = target.GetType(); ; type = type.BaseType)
		{
			var f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
	}
}
