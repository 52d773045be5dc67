using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs a target practice: holds its settings view, and the field and distance the player applied.
/// </summary>
public class TargetPracticeController : MonoBehaviour
{
	[SerializeField] TargetPracticeSettingsView _settingsView;

	public GameObject pin;
	public TargetGreenField field;
	public float distance;

	void Start()
	{
		_settingsView.Setup(this);
	}

	public void HideSettings()
	{
		_settingsView.Hide();
	}

	/// <summary>Takes the field and the distance in yards, and moves the pin that far down range.</summary>
	public void ApplySettings(TargetGreenField targetGreenField, float distanceYards)
	{
		field = targetGreenField;
		distance = distanceYards;
		pin.transform.localPosition = new Vector3(0f, 0f, distanceYards / 1.09361f);
		HideSettings();
	}

	/// <summary>The target greens of the signed-in player's latest practice.</summary>
	public List<TargetGreenPerformanceData> GetPerfomanceList()
	{
		var practices = DatabaseManager.GetHistoryActivityDataByUser(ApplicationDataManager.instance.currentPlayerProfile.customerID, DatabaseManager.QueryType.Practices);
		return practices.Length == 0
			? new List<TargetGreenPerformanceData>()
			: DatabaseManager.GetTargetGreenPerformanceForParentActivity(practices[0].MainActivityId).ToList();
	}
}
