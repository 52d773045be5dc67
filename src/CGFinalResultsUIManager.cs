/*
 * Builds and fills the end-of-game results screen. It has a header naming the score unit, a row of
 * per-shot panels and a fixed list of ranked top scores. SetUp must run before the Update methods,
 * because it clones the panels and rows they index into. Shot panels are created only when none
 * exist, and rank rows only once per component. The plain Update methods highlight an entry only
 * after the game manager reports game over, while the History versions highlight it
 * unconditionally. Hide destroys the shot panels so the next SetUp can rebuild them for a
 * different round count.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGFinalResultsUIManager : MonoBehaviour {

	public const int topScoreEntries = 8;//How many top entries will show in results screen

	public UIRankItem RankScores_Master;//Prefab from which will take coreScreen for top 8
	private List<UIRankItem> topScores;//8 containers for the score cells
	public UILabel scoreLabel;//togle text displays for points,pin distance or distance

	//shot panels
	public UIShotItem shotPanel_Master;//Prefab that will hold score for a given shot
	private List<UIShotItem> shotPanels;

	private enum SHOT_PANELS
	{
		THREE = 3,
		SIX = 6
	};

	/// <summary>
	/// Defaults to three. The enum's numeric value is the panel count used for both layout and
	/// index bounds.
	/// </summary>
	private SHOT_PANELS shotPanelsToDisplay = SHOT_PANELS.THREE;

	public int shotsToDisplay
	{
		get { return (int)shotPanelsToDisplay; }
	}

	private const string sPinDistance = "PIN DISTANCE";
	private const string sDistance = "DISTANCE";
	private const string sPoints = "POINTS";

	private const string shotLabel = "SHOT ";

	public void SetUp(int rounds, CGameScoreCard.POINTS_TYPE pointsType)
	{
		switch (pointsType)
		{
			case CGameScoreCard.POINTS_TYPE.INCHES:
				scoreLabel.text = sPinDistance;
				break;
			case CGameScoreCard.POINTS_TYPE.POINTS:
				scoreLabel.text = sPoints;
				break;
			case CGameScoreCard.POINTS_TYPE.YARDS:
				scoreLabel.text = sDistance;
				break;
		}

		if (shotPanels == null)
		{
			shotPanels = new List<UIShotItem>();
			float localOffsetX = 0;
			// The master panel's background sprite width is the horizontal step between
			// neighbouring panels.
			int score_width = shotPanel_Master.gameObject.GetComponent<UIShotItem>().background.GetComponent<UISprite>().width;

			if (rounds == 3)
			{
				shotPanelsToDisplay = SHOT_PANELS.THREE;
				// Integer division gives 3/2 = 1. With width 100 the offset is -100, so the panels
				// sit at -100, 0 and 100, centred on the parent.
				localOffsetX = -1f*score_width* ((int)shotPanelsToDisplay / 2);

				SpawnShotPanels(localOffsetX);
			}
			else if (rounds == 6)
			{
				shotPanelsToDisplay = SHOT_PANELS.SIX;
				// With width 100 the offset is -(100*3 - 50) = -250, so the six panels sit at
				// -250, -150, -50, 50, 150 and 250. The half-width term centres an even count.
				localOffsetX = -1f*(score_width*((int)shotPanelsToDisplay/2) - score_width/2);

				SpawnShotPanels(localOffsetX);
			}
			else
			{
				// Any other round count logs an error and spawns no panels, leaving the list
				// empty.
				Debug.LogError("SP_ShotPanels, value entered not valid");
			}
		}

		if(topScores == null)
		{
			topScores = new List<UIRankItem>();
			//Start 8 top scores entries
			for(int i = 0; i < topScoreEntries; i++)
			{
				GameObject newRankScore = GameObject.Instantiate(RankScores_Master.gameObject);
				newRankScore.transform.parent = RankScores_Master.transform.parent;
				// Rows stack downward by the master sprite's height. For example, a height of 40
				// places them at 0, -40, and so on down to -280.
				newRankScore.transform.localPosition = new Vector3(0f, i * RankScores_Master.gameObject.GetComponent<UISprite>().height * -1f, 0f);
				newRankScore.transform.localScale = Vector3.one;
				newRankScore.SetActive(true);
				
				UIRankItem newRankItem = newRankScore.GetComponent<UIRankItem>();
				
				// Rank numbers 1 to 8 are written only here. Later updates change just the date
				// and score.
				newRankItem.Rank.text = (i + 1) + string.Empty;
				newRankItem.Date.text = string.Empty;
				newRankItem.Score.text = string.Empty;//We clean it starting
				
				topScores.Add(newRankItem);
			}
		}
	}

	private void SpawnShotPanels(float localOffsetX)
	{
		for (int i = 0; i < (int)shotPanelsToDisplay; i++)
		{
			GameObject newShot = GameObject.Instantiate(shotPanel_Master.gameObject);
			newShot.SetActive(true);
			UIShotItem newShotPanel = newShot.GetComponent<UIShotItem>();
			newShotPanel.gameObject.transform.parent = shotPanel_Master.transform.parent;
			newShotPanel.gameObject.transform.localPosition = Vector3.zero;
			newShotPanel.gameObject.transform.localScale = Vector3.one;

			int score_width = shotPanel_Master.gameObject.GetComponent<UIShotItem>().background.GetComponent<UISprite>().width;
			// Panel i is placed at offset + width*i, keeping the master's vertical position.
			newShotPanel.gameObject.transform.localPosition = new Vector3(localOffsetX + score_width * (i), shotPanel_Master.transform.localPosition.y, 0);

			newShotPanel.shotNumber.text = shotLabel + (i+1);

			shotPanels.Add(newShotPanel);

			if(i == (int)shotPanelsToDisplay - 1)
			{
				//Enable finish divider (right) on the last panel
				newShotPanel.EnableRightDivider();
			}
			
		}
	}
	
	public void UpdateRow(int whichRow, string date, string score, bool isNewBestScore = false)
	{
		// Out-of-range rows are ignored without any message.
		if(whichRow < 0 || whichRow >= topScores.Count)
		{
			return;
		}
		
		topScores[whichRow].Date.text = date;
		topScores[whichRow].Score.text = score;
		
		//Highlight latest score if game just  ended
		if(isNewBestScore && CGameManager.instance.IsGameOver)
		{
			topScores[whichRow].SetNewBestEntry();
		}	
	}

	public void UpdateHistoryRow(int whichRow, string date, string score, bool isNewBestScore = false)
	{
		if (whichRow < 0 || whichRow >= topScores.Count)
		{
			return;
		}

		topScores[whichRow].Date.text = date;
		topScores[whichRow].Score.text = score;
		if (isNewBestScore)
		{
			topScores[whichRow].SetNewBestEntry();
		}
	}

	public void UpdateShot(int whichShot, string score, bool isBestShot = false)
	{	
		if(whichShot < 0 || whichShot >= (int)shotPanelsToDisplay)
		{
			return;
		}

		// Out-of-range shots are also dropped by the guard above, which checks against the
		// configured panel count.
		shotPanels[whichShot].score.text = score;
		
		//Mark the best shot larger
		if(isBestShot && CGameManager.instance.IsGameOver)
		{
			shotPanels[whichShot].MarkBestShot();
		}

		// The last panel already enabled its divider when it was spawned, so this repeats that
		// step after each score update.
		if(whichShot == (int)shotPanelsToDisplay - 1)
		{
			//Enable finish divider (right) on the last panel
			shotPanels[whichShot].EnableRightDivider();
		}
	}

	public void UpdateHistoryShot(int whichShot, string score, bool isBestShot = false)
	{
		if (whichShot < 0 || whichShot >= (int)shotPanelsToDisplay)
		{
			return;
		}

		shotPanels[whichShot].score.text = score;

		//Mark the best shot larger
		if (isBestShot)
		{
			shotPanels[whichShot].MarkBestShot();
		}

		if (whichShot == (int)shotPanelsToDisplay - 1)
		{
			//Enable finish divider (right) on the last panel
			shotPanels[whichShot].EnableRightDivider();
		}
	}

	/// <summary>
	/// Clears text and best-shot highlights but keeps every object. Unlike Hide, it leaves the
	/// panels in place for reuse.
	/// </summary>
	public void CleanShotPanels()
	{
		if(topScores != null)
		{
			foreach(UIRankItem rankItem in topScores)
			{
				rankItem.Date.text = string.Empty;
				rankItem.Score.text = string.Empty;
			}
		}

		if(shotPanels != null)
		{
			foreach(UIShotItem shotPanel in shotPanels)
			{
				shotPanel.score.text = string.Empty;
				shotPanel.bestShotHighlight.SetActive(false);
			}
		}
	}
	
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);

		if(shotPanels == null)
		{
			return;
		}

		foreach(UIShotItem shotItem in shotPanels)
		{
			// The clones are destroyed here, not just hidden.
			Destroy(shotItem.gameObject);
		}
		
		shotPanels.Clear();
		// Setting the list to null is what makes SetUp's null check spawn a fresh set next time.
		shotPanels = null;
	}

}
