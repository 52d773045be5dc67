using UnityEngine;

public class CGameScoreCard : MonoBehaviour
{
	public enum POINTS_TYPE { YARDS, INCHES, POINTS }
}
