using UnityEngine;

/// <summary>
/// The launch monitor's connection state. The licence check that moves it is not in this code.
/// </summary>
public class ConnectedStatus : MonoBehaviour
{
	public enum BOX_CONNECTION_STATE { DISCONNECTED, LICENSE_CHECKING, CONNECTED }

	public static ConnectedStatus Instance { get; private set; }

	public BOX_CONNECTION_STATE currentState = BOX_CONNECTION_STATE.DISCONNECTED;

	void Awake()
	{
		Instance = this;
	}
}
