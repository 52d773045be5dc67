using System.Linq;
using UnityEngine;

/// <summary>A skills assessment's targets, a line per target with its shots' yards from it.</summary>
public class SkillsAssessmentSetupView : MonoBehaviour
{
	public UILabel targetsLabel;

	public void Init(SkillsAssessmentTargetData[] targets)
	{
		targetsLabel.text = string.Join("\n", targets.Select((target, i) => string.Format("TARGET {0}: {1:F0} YDS  SHOTS: {2}",
			i + 1, target.Distance, string.Join(", ", target.Scores.Select(score => score.ToString("F1") + " YDS")))));
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}
