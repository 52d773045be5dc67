/*
 * Publishes itself as Instance in Awake so other code can open its exit popup.
 */
using UnityEngine;

public class SkillsAssessmentController : MonoBehaviour
{
	public static SkillsAssessmentController Instance { get; private set; }

	public GameObject exitPopup;

	void Awake()
	{
		Instance = this;
	}

	public void ShowExitPopup()
	{
		exitPopup.SetActive(true);
	}
}
