using UnityEngine;

public class PlayerProfile
{
	public int customerID;
	public string handedness;
}

/// <summary>
/// Holds the signed-in player. Signing in is the sign-in service's work, which sets the profile and
/// the flag.
/// </summary>
public class ApplicationDataManager : MonoBehaviour
{
	public static ApplicationDataManager instance;

	public bool isUserLoggedIn;
	public PlayerProfile currentPlayerProfile;

	void Awake()
	{
		instance = this;
	}

	public bool GetPlayerHandednessIsLefty()
	{
		return currentPlayerProfile.handedness == "Left";
	}
}
