/*
 * Runs a target-practice golf mode where each shot is scored by how far it comes to rest from the
 * pin, measured across the ground, against three concentric rings sized from the chosen
 * difficulty. SetUp places the pin, scales the ring mesh and fixes the ring radii in yards.
 * PrepTee fills the preshot and mini scoreboard UI and restarts the preshot timer. TakeShot waits
 * for the shot while driving the preshot camera cut, and WatchShot scores the shot once, lights
 * the matching ring and holds until the watch timer ends. SetNextShot archives the ball and resets
 * the simulation, and two flags, isTargetRingsGlowing and lateShotCutComplete, keep scoring and
 * the mid-flight camera cut to once per shot.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTypeTarget : IGameTypeInterface
{
    /// <summary>
    /// Each ring radius is the difficulty radius times its scalar; on MEDIUM (15 yd) the bullseye
    /// is 15 × 0.337524 ≈ 5.06 yd, ring 1 ≈ 10.03 yd and ring 2 exactly 15 yd.
    /// </summary>
    const float bullseyeRadiusScalar = 0.337524f; // 25-yd circle
    const float ring01_RadiusScalar = 0.668431f; // 50-yd circle
    const float ring02_RadiusScalar = 1f; // 75-yd circle

    // Points
    const int pointsBullseye = 100;
    const int pointsRing1 = 50;
    const int pointsRing2 = 25;

    /// <summary>
    /// Ring radii in yards, set in SetUp and compared against the ball's distance in WatchShot, so
    /// SetUp must run before any shot is scored.
    /// </summary>
    float bullseyeRadiusYards;
    float ring01_RadiusYards;
    float ring02_RadiusYards;

    public enum TARGET_DIFFICULTY { EASY, MEDIUM, HARD };
    // For testing, adjust the UI_Options selections ("DIFFICULTY")
    private float radiusEasy = 30f; // yards
    private float radiusMedium = 15f; // yards
    private float radiusHard = 7.5f; // yards
    /// <summary>
    /// Seconds the preshot timer runs after PrepTee before TakeShot forces the preshot camera cut.
    /// </summary>
    private float preShotTimeSeconds = 5f;

    Material ringsNoGlow;
    Material ringsBullseyeGlow;
    Material ringsRing1Glow;
    Material ringsRing2Glow;
    enum TARGET_RINGS {BULLSEYE, RING1, RING2, OB_NOGLOW};
    GameObject targetRings;
    /// <summary>
    /// Set once a shot has been scored in WatchShot, even when it missed every ring;
    /// ResetTargetRings clears it so the next shot can be scored.
    /// </summary>
    bool isTargetRingsGlowing = false;

    CKitchenTimer ktPreShotTimer;
    TargetPracticePreShotInerrupt preShotInterrupt;
    /// <summary>
    /// Makes the mid-flight camera choice in WatchShot happen once per shot; cleared in
    /// SetNextShot.
    /// </summary>
    bool lateShotCutComplete = false;

	public GameTypeTarget(float watchBallTimeSeconds, float postShotTimeSeconds, float winnerScreenTimeSeconds)
	{
        //Should all be true for this game type...
        PinManager pinManager = pin.GetComponent<PinManager>();
        if (pinManager != null)
        {
            pinManager.theGreen.SetActive(false);
            pinManager.yardMarkers.SetActive(false);
            pinManager.pinAndFlag.SetActive(true);
            pinManager.targetRings.SetActive(true);
            pinManager.SetToggleToPin();
        }

        ringsNoGlow = Resources.Load("Targets/TargetEmpty", typeof(Material)) as Material;
        ringsBullseyeGlow = Resources.Load("Targets/TargetBullseye", typeof(Material)) as Material;
        ringsRing1Glow = Resources.Load("Targets/TargetRing01", typeof(Material)) as Material;
        ringsRing2Glow = Resources.Load("Targets/TargetRing02", typeof(Material)) as Material;
        targetRings = pin.GetComponent<PinManager>().targetRings;

        // The preshot button is found by its tracked name and hidden; SetUp and PrepTee only reset
        // its interrupt flag.
        preShotInterrupt = CManagerTrackedGameObjects.instance.FindGameObject("TargetPractice_PreshotButton").GetComponent<TargetPracticePreShotInerrupt>();
        preShotInterrupt.gameObject.SetActive(false); //Default state for normal games...

        ktWatchBall.OverideTimerToWaitValue(watchBallTimeSeconds, true);
        ktWatchWinnerScreen.OverideTimerToWaitValue(winnerScreenTimeSeconds, true);
        ktPreShotTimer = new CKitchenTimer(preShotTimeSeconds);

        golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES);
	}

	public override bool SetUp(int playersPlaying)
	{
		base.SetUp(playersPlaying);
		
		//Get the value from the difficulty selected and store as Yards, 1:1 ratio;
		totalRoundsToPlay =  (uint)UI_OptionsManager.instance.NumberOfTurns;
        float difficultyRadius = ReturnDifficultyRadius(UI_OptionsManager.instance.DifficultyTarget);
		//The distance to the pin from where we tee off. use the selected value here...
		float distanceToPin = UI_OptionsManager.instance.YardsToPin;
		MovePinToDistance(distanceToPin);
		
		scoreCard.SetUp(totalRoundsToPlay,players, CGameScoreCard.POINTS_TYPE.POINTS);

        leaderboardUIManager.SetupUILeaderboard((uint)playersPlaying, true, totalRoundsToPlay, scoreCard);

		// 0.9144 converts yards to metres, so the mesh scale is the outer ring diameter in metres;
		// MEDIUM gives 15 × 2 × 0.9144 = 27.432 on every axis.
		float ringDiameter = difficultyRadius * 2 * 0.9144f;
		
		targetRings.transform.localScale = new Vector3(ringDiameter, ringDiameter, ringDiameter);
        // Starts with no ring lit and the scoring flag cleared.
        ResetTargetRings();

        bullseyeRadiusYards = difficultyRadius * bullseyeRadiusScalar;
        ring01_RadiusYards = difficultyRadius * ring01_RadiusScalar;
        ring02_RadiusYards = difficultyRadius * ring02_RadiusScalar; // redundant, but leaving for legibility

		//Update all of the UI text the game will need, leave the template json files alone...
		uiPillPanel.SetUp(CGameManager.GAME_RULES_TYPE.Bullseye);

        preShotInterrupt.ResetUserInterrupted();

        TracerManager.instance.SetIncludeBallsOnTeeOrFlight(true);

        uiDialsHUD.SetActive(false);

		return true;
	}

	public override bool PrepTee()
	{
		base.PrepTee();

        TracerManager.instance.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.NONE);

        // The preshot panel is filled only if it is not already showing, using the current
        // player's per-round scores; playerTurn is 1-based, hence the -1.
        if (!UI_PreShot.instance.isActive)
        {
            UI_PreShot.instance.SetActive(true);
            IList<int> roundsList = scoreCard.GetTrackSheetScores(players[((int)playerTurn) - 1].playerName);
            UI_PreShot.instance.SetScoresForRoundsAndTurns(players[((int)playerTurn) - 1].playerName, roundsList, (int)totalRoundsToPlay, CGameScoreCard.POINTS_TYPE.POINTS, currentRound);
        }

        if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
		{
			int leaderboardRows = players.Count;
			
			// Multi-player lists at most three players by winning rank; a highest score of
			// Int32.MinValue or Int32.MaxValue is shown as a dash.
			if (players.Count > 3)
			{
				leaderboardRows = 3;
			}
			
			for( int x = 0; x < leaderboardRows; x ++ )
			{
				string playerName = scoreCard.GetPlayerNameByWinningRank( (uint)(x + 1) );
				int currentPlayerScore = CGameScoreCard.instance.GetHighestScoreByPlayer( playerName );
				string strCurPlayerScore = currentPlayerScore + " PTS";
				
				if( currentPlayerScore == Int32.MinValue || currentPlayerScore == Int32.MaxValue )
				{
					strCurPlayerScore = "-";
				}
				
				uiMiniScoreBoard.UpdateDataRow(x, 1, playerName);
				uiMiniScoreBoard.UpdateDataRow(x, 2, strCurPlayerScore);
			}
		}
		else
		{
			// Single player fills three rows from the stored leaderboard; a place whose date reads
			// InvalidEntry is left blank.
			for( int x = 0; x < 3; x ++ )
			{
				string date = scoreCard.GetDateAtLeaderboardPlace((uint)(x+1));
				
				if( date == "InvalidEntry" )
				{
					uiMiniScoreBoard.UpdateDataRow(x, 1, string.Empty);
					uiMiniScoreBoard.UpdateDataRow(x, 2, string.Empty);
				}
				else
				{				
					uiMiniScoreBoard.UpdateDataRow(x, 1, date);
					uiMiniScoreBoard.UpdateDataRow(x, 2, scoreCard.GetPlayerScoreAtLeaderboardPlace((uint)(x+1)) + " PTS");
				}
			}
		}
		
		//Update the UI to prepare a tee shot.
        DoPillPreShot(true);

        golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);

        // Restarts the preshot countdown and clears any earlier button press so TakeShot's camera
        // cut waits again.
        ktPreShotTimer.Reset();
        preShotInterrupt.ResetUserInterrupted();

        uiDialsHUD.SetActive(false);
        uiClubSelect.SetActive(true);
        
		return true;
	}
	
	public override bool TakeShot()
	{
		// When the base class reports the shot has been taken, the scoreboards and club UI are
		// hidden and one tracer is shown.
		if (base.TakeShot()) 
		{
			leaderboardUIManager.DisplayScreen(false);
			uiMiniScoreBoard.Display(false);
			uiPillPanel.Display(false);
			
            uiDialsHUD.SetActive(false);
            uiClubSelect.SetActive(false);
			TracerManager.instance.ChangeTracerDisplay(TracerManager.TRACER_AMOUNT.ONE);
			return true;
		}

        // Until then each call advances the preshot timer; once it has run out or the user pressed
        // the button, the preshot camera is interrupted and the static user view restored, again
        // on every later call until the shot is taken.
        ktPreShotTimer.UpdateDeltaTime();
        if (ktPreShotTimer.isDone || preShotInterrupt.userInterrupted)
        {
            preShotInterrupt.InterruptPreShotCamera();
            golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
        }

		return false;
	}

	public override bool WatchShot()
	{
        // Distance uses only x and z, so ball height is ignored; 1.09361 converts metres to yards.
        Vector2 pinVector = new Vector2(pin.transform.position.x, pin.transform.position.z) - new Vector2(currentBall.transform.position.x, currentBall.transform.position.z);
        float shotDistance = pinVector.magnitude * 1.09361f;

        if (CSimulationManager.instance.isSimulationComplete)
		{
            // Scoring runs on the first call after the simulation completes.
            if (!isTargetRingsGlowing) // Just look at the ball at resting position. We're doing the first/one-time-only setup
            {
                DoPillPostShot(true);
                uiDialsHUD.SetActive(true);
                isTargetRingsGlowing = true;

                PanelFade.instance.FadeIn();

                int shotScore = 0;
                // Comparisons are strict, so a ball exactly on a ring edge takes the outer score.
                // On MEDIUM a ball 8 yd out is under 15 and 10.03 but not 5.06, so it scores 50
                // and lights ring 1; beyond 15 yd it scores 0 and no ring glows.
                if (shotDistance < ring02_RadiusYards)     // 75-yard ring
                {
                    if (shotDistance < ring01_RadiusYards) // 50-yard ring
                    {
                        if (shotDistance < bullseyeRadiusYards) // 25-yard ring
                        {
                            shotScore = pointsBullseye;
                            TargetRingGlow(TARGET_RINGS.BULLSEYE);
                        }
                        else
                        {
                            shotScore = pointsRing1;
                            TargetRingGlow(TARGET_RINGS.RING1);
                        }
                    }
                    else
                    {
                        shotScore = pointsRing2;
                        TargetRingGlow(TARGET_RINGS.RING2);
                    }
                }
                else
                {
                    TargetRingGlow(TARGET_RINGS.OB_NOGLOW);
                }
                lastShotScore = shotScore;

                // Track sheet indices are zero-based, hence the -1 on round and turn. The
                // leaderboard index counts shots so far: with 3 players, round 2, player 1 it is 3
                // × 1 + 1 = 4.
                scoreCard.AddTrackSheetScore(currentRound - 1, playerTurn - 1, shotScore);
                leaderboardUIManager.PopulateLeaderboard(((uint)players.Count * (currentRound - 1)) + playerTurn, scoreCard, true);

                UpdateChallengeScore(shotScore, false, "p");
            }

            // The watch timer runs only after the simulation completes; when it ends the rings are
            // reset, which also re-arms scoring, and true lets the caller advance.
            ktWatchBall.UpdateDeltaTime();
            if (ktWatchBall.isDone)
            {
                ResetTargetRings();
                ktWatchBall.Reset();
                return true;
            }
        }

        // Once per shot, when the trajectory reports mid-flight at 0.6, the camera zooms if the
        // predicted resting point lies inside the outer ring and otherwise keeps the plain
        // 45-degree view. This check uses full 3D distance, unlike the horizontal scoring
        // distance.
        if (currentBall.GetTrajectory().IsMidFlight(0.6f) && !lateShotCutComplete)
        {
            lateShotCutComplete = true;
            if ((currentBall.GetTrajectory().GetRestingPosition() - pin.transform.position).magnitude * 1.09361f < ring02_RadiusYards)
            {
                golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES_ZOOM);
                golfCameraManager.LookAtTarget(true);
            } else
            {
                golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES);
                golfCameraManager.LookAtTarget(true);
            }
        }

		return false;
	}

	public override bool PostShot()
	{
		return base.PostShot();
	}

	public override bool SetNextShot()
	{
        // An existing ball is kept as a previous ball and may get a best-shot marker; only when
        // there is none is a new one created.
        if (currentBall != null)
        {
            AddCurrentBallToPrevBalls();
            ShowBallMarker();
        }
        else
        {
            CreateNewBall();
        }
        

		golfCameraManager.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES);
		
		//Reset the Simulation here...
		CSimulationManager.instance.ResetScene();
        // Clearing this re-arms the mid-flight camera cut for the next shot.
        lateShotCutComplete = false;
		
		return true;
	}

    protected override void ShowBallMarker()
    {
        // Only multi-player games mark balls. bestShotsScore maps a player number to {score,
        // ball}; a new shot replaces the entry and moves the marker only when its score is
        // strictly higher, so a tie keeps the earlier ball marked.
        if (gamePlayersType == GAME_TYPE.MULTI_PLAYER)
        {
            int playerNum = (int)prevPlayerTurn;
            if (bestShotsScore.ContainsKey(playerNum))
            {
                if (lastShotScore > (float)bestShotsScore[playerNum][0])
                {
                    CBall prevBall = (CBall)bestShotsScore[playerNum][1];
                    prevBall.HideMarker();
                    bestShotsScore[playerNum] = new object[] { lastShotScore, currentBall };

                    currentBall.SetupMarker(playerNum);
                    currentBall.ShowMarker();
                }
            }
            else // 1st time shot data has been put in dictionary for this particular player number
            {
                bestShotsScore[playerNum] = new object[] { lastShotScore, currentBall };

                currentBall.SetupMarker(playerNum);
                currentBall.ShowMarker();
            }
        }
    }

    /// <summary>
    /// Lights one ring by swapping the whole mesh material; OB_NOGLOW restores the unlit material.
    /// </summary>
    void TargetRingGlow(TARGET_RINGS whichRing)
    {
        switch(whichRing)
        {
            case TARGET_RINGS.OB_NOGLOW:    targetRings.GetComponent<MeshRenderer>().material = ringsNoGlow; break;
            case TARGET_RINGS.BULLSEYE:     targetRings.GetComponent<MeshRenderer>().material = ringsBullseyeGlow; break;
            case TARGET_RINGS.RING1:        targetRings.GetComponent<MeshRenderer>().material = ringsRing1Glow; break;
            case TARGET_RINGS.RING2:        targetRings.GetComponent<MeshRenderer>().material = ringsRing2Glow; break;
        }
    }

    void ResetTargetRings()
    {
        TargetRingGlow(TARGET_RINGS.OB_NOGLOW);
        isTargetRingsGlowing = false;
    }

    /// <summary>
    /// Any value outside the three cases yields 0, which makes every ring radius and the mesh scale
    /// zero, so every shot scores 0.
    /// </summary>
    float ReturnDifficultyRadius(TARGET_DIFFICULTY difficulty)
	{
		float radius = 0;
        switch (difficulty)
        {
            case TARGET_DIFFICULTY.EASY: radius = radiusEasy; break;
            case TARGET_DIFFICULTY.MEDIUM: radius = radiusMedium; break;
            case TARGET_DIFFICULTY.HARD: radius = radiusHard; break;
        }
        return radius;
	}
}
