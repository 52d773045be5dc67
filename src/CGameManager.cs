using UnityEngine;

public class CGameManager : MonoBehaviour
{
	public enum GAME_RULES_TYPE { LongDrive, ClosestToPin, Bullseye, SkillsAssessment }

	public static CGameManager instance;

	public bool IsGameOver;

	void Awake()
	{
		instance = this;
	}
}
