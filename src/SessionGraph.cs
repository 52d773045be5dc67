/*
 * Writes a session's shots one per line into its labels, slides the child panel in, and deletes
 * the open session through HistoryPanel before sliding every panel out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The table of an opened session's shots, on the child HistoryToggleObject that slides in.
/// </summary>
public class SessionGraph : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel shotsLabel;

	public void OpenTable(ref List<TFlightData> shots, bool isPractice, string title)
	{
		titleLabel.text = title;
		// Numbered from 1 with values to one decimal, e.g. "1. <club> 120.5 MPH 18.2 DEG CARRY
		// ...".
		shotsLabel.text = string.Join("\n", shots.Select((shot, i) => string.Format("{0}. {1} {2:F1} MPH {3:F1} DEG CARRY {4:F1} TOTAL {5:F1} OFFLINE {6:F1}",
			i + 1, shot.Club, shot.BallSpeed, shot.LaunchAngle, shot.Carry, shot.Total, shot.Offline)));
	}

	public void OpenTable()
	{
		// AddMissingComponent reuses the SlideInAndOut from earlier opens; a missing child makes
		// FindChild return null and this line throw.
		MenuManager.SlideIn(NGUITools.AddMissingComponent<SlideInAndOut>(transform.FindChild("HistoryToggleObject").gameObject));
	}

	public void DeleteClicked()
	{
		HistoryPanel.Instance().DeleteSession();
		MenuManager.SlideOutAll();
	}
}
