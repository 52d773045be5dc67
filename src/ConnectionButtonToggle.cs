/*
 * Each frame, shows the connectedState sprite tinted yellow while the license is checked and green
 * once connected, hiding it otherwise; once connected, the logged-in player's handedness is sent
 * once.
 */
using UnityEngine;

public class ConnectionButtonToggle : MonoBehaviour
{
	public GameObject connectedState;
	/// <summary>
	/// Set once handedness is sent; cleared when the state leaves both shown states, so a new
	/// connection sends it again.
	/// </summary>
	private bool _isHandSet = false;

	// Update is called once per frame
	private void Update ()
{
		if (ConnectedStatus.Instance.currentState == ConnectedStatus.BOX_CONNECTION_STATE.LICENSE_CHECKING)
		{
			if (!connectedState.activeInHierarchy)
            {
				connectedState.SetActive (true);
			}
			connectedState.GetComponent<UISprite> ().color = new Color (186f / 255f, 177f / 255f, 3f / 255f);
		}
		else if (ConnectedStatus.Instance.currentState == ConnectedStatus.BOX_CONNECTION_STATE.CONNECTED)
		{
			SetCorrectHand();
			
			if (!connectedState.activeInHierarchy)
            {
				connectedState.SetActive (true);
			}
			connectedState.GetComponent<UISprite> ().color = new Color (139f / 255f, 197f / 255f, 0f);
		}
		else
		{
		    _isHandSet = false;
			if (connectedState.activeInHierarchy)
            {
				connectedState.SetActive (false);
			}
		}
	}
	
	private void SetCorrectHand()
	{
	    // With no user logged in, _isHandSet stays false, so later connected frames retry.
	    if (!ApplicationDataManager.instance.isUserLoggedIn)
	    {
	        return;
	    }
        
		if (_isHandSet == true)
		{
		    return;
		}

	    _isHandSet = true;
        Security.SecurityWrapperService.Instance.SetHandedness(ApplicationDataManager.instance.GetPlayerHandednessIsLefty());
	}
}
