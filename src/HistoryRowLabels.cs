/*
 * Callers fill the labels through SetLabels and set the public fields; each click handler then
 * forwards ActivityId, dateTime or HistoryActivityData to HistoryManager, so those fields must be
 * assigned before the row can be clicked, or a null HistoryManager throws.
 */
using System;
using UnityEngine;

/// <summary>
/// One row of the history table. Its buttons call the click handlers below, which hand the row's
/// session to the history panel.
/// </summary>
public class HistoryRowLabels : MonoBehaviour
{
	/// <summary>
	/// Mid grey that marks an icon as disabled; enabled icons are drawn white.
	/// </summary>
	private static readonly Color DisabledColor = new Color(0.5f, 0.5f, 0.5f);

	public UILabel dateLabel;
	public UILabel durationLabel;
	public UILabel clubsLabel;
	public UILabel shotsLabel;
	public GameObject greenIcon;
	public UISprite challengeIcon;
	public UISprite skillsAssessmentIcon;

	public HistoryActivityData HistoryActivityData;
	public DateTime dateTime;
	public int ActivityId;
	public HistoryPanel HistoryManager;

	private bool _isChallengeDisabled;

	public void SetLabels(string date, string duration, string clubs, string shots)
	{
		dateLabel.text = date;
		durationLabel.text = duration;
		clubsLabel.text = clubs;
		shotsLabel.text = shots;
	}

	public void SetPGAvailable(bool isAvailable)
	{
		greenIcon.SetActive(isAvailable);
	}

	public void SetChallengeIcon(CGameManager.GAME_RULES_TYPE challengeType, bool isDisabled)
	{
		// This flag, not the grey colour, is what makes OnChallengeClicked ignore clicks.
		_isChallengeDisabled = isDisabled;
		// Nothing in this class hides these icons again, so they stay shown once set.
		challengeIcon.gameObject.SetActive(true);
		challengeIcon.color = isDisabled ? DisabledColor : Color.white;
	}

	public void SetSkillsAssessmentIcon(bool isDisabled)
	{
		skillsAssessmentIcon.gameObject.SetActive(true);
		skillsAssessmentIcon.color = isDisabled ? DisabledColor : Color.white;
	}

	public void OnRowClicked()
	{
		// Passes the text currently shown in the date label alongside the raw dateTime.
		HistoryManager.OpenSessionHistory(ActivityId, dateTime, dateLabel.text, HistoryActivityData);
	}

	public void OnGreenPerformanceClicked()
	{
		HistoryManager.ShowPGPerformance(ActivityId, dateTime);
	}

	public void OnChallengeClicked()
	{
		if (!_isChallengeDisabled)
		{
			// HistoryActivityData must be set here, since its ActivityType goes with the id.
			HistoryManager.ShowChallengeLeaderboard(ActivityId, HistoryActivityData.ActivityType);
		}
	}

	public void OnSkillsAssessmentClicked()
	{
		HistoryManager.ShowSkillsAssessmentPerformance(ActivityId, dateTime);
	}
}
