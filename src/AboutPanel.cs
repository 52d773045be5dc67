/*
 * Shows device and account details on an about screen and offers log actions. UpdateValues fills
 * every label. It runs when the panel is enabled and again whenever the security service raises
 * its connection or MMS update event. The handlers are attached in OnEnable and detached in
 * OnDisable, so only a visible panel is refreshed. The public methods toggle a window object and
 * send current or previous logs by email.
 */
using UnityEngine;
using ScreenServices;

public class AboutPanel : MonoBehaviour 
{
	#region Exposed attributes
	
	[SerializeField] private UILabel softwareVersionLabel;
	[SerializeField] private UILabel unitSerialNumberLabel;
	[SerializeField] private UILabel firmwareVersionLabel;
	[SerializeField] private UILabel registeredToLabel;
	[SerializeField] private UILabel shotCounterLabel;
	[SerializeField] private GameObject registerDeviceButton;
	[SerializeField] private GameObject _loginWindow;
	#endregion
	
	private void OnEnable()
	{
		UpdateValues();

		// Subscribing after the first refresh means a device that connects while the panel is
		// visible triggers another refresh.
		Security.SecurityWrapperService.Instance.OnConnected += OnDeviceConnected;
		Security.SecurityWrapperService.Instance.OnMMSUpdated += UpdateValues;
	}
	
	private void OnDisable()
	{
		// These must mirror the subscriptions in OnEnable, or the service would keep holding
		// delegates to a disabled panel.
		Security.SecurityWrapperService.Instance.OnConnected -= OnDeviceConnected;
		Security.SecurityWrapperService.Instance.OnMMSUpdated -= UpdateValues;
	}
	
	private void OnDeviceConnected()
	{
		UpdateValues();
	}
	
	private void UpdateValues()
	{
		softwareVersionLabel.text = SoftwareVersion.ShortVersion;
		
		// Each device field falls back to the same text when no device is connected.
		unitSerialNumberLabel.text = Security.SecurityWrapperService.Instance.IsConnected ? Security.SecurityWrapperService.Instance.ESN : "NOT CONNECTED";
		firmwareVersionLabel.text = Security.SecurityWrapperService.Instance.IsConnected ? Security.SecurityWrapperService.Instance.FWVersion : "NOT CONNECTED";
		shotCounterLabel.text = Security.SecurityWrapperService.Instance.IsConnected ? Security.SecurityWrapperService.Instance.TotalShotsTaken.ToString() : "NOT CONNECTED";

		// This default survives in two cases: when disconnected, and when connected and logged in
		// but either name matches the literal checked below.
		string registeredToMemberID = "NOT CONNECTED";

		if(Security.SecurityWrapperService.Instance.IsConnected)
		{
			if(ApplicationDataManager.instance.isUserLoggedIn)
			{
				AppLog.Log(string.Format("First name {0}", Security.SecurityWrapperService.Instance.MMSData.MemberFirstName), true);
				AppLog.Log(string.Format("Last name {0}", Security.SecurityWrapperService.Instance.MMSData.MemberLastName), true);

				var nameBuilder = string.Format("{0}", Security.SecurityWrapperService.Instance.MMSData.MemberFirstName);
				nameBuilder += " ";
				nameBuilder += string.Format("{0}", Security.SecurityWrapperService.Instance.MMSData.MemberLastName);

				// The comparison uses the upper-cased names, so any letter case of the literal is
				// rejected. The register button is still shown for a logged-in user whether or not
				// the name was accepted.
				if (!Security.SecurityWrapperService.Instance.MMSData.MemberFirstName.ToUpper().Equals("FFFFFFFFFFFF") && !Security.SecurityWrapperService.Instance.MMSData.MemberLastName.ToUpper().Equals("FFFFFFFFFFFF")) {
					registeredToMemberID = nameBuilder;
				}
				ShowRegisterButton(true);
			}
			else
			{
				ShowRegisterButton(false);
				registeredToMemberID = "PLEASE LOG IN";
			}
		}
		else
		{
			ShowRegisterButton(false);
		}

		registeredToLabel.text = registeredToMemberID;
	}

	private void ShowRegisterButton(bool show)
	{
		NGUITools.SetActive(registerDeviceButton, show);
	}

	public void ShowLogsWindow()
	{
		_loginWindow.SetActive(true);
	}

	public void HideLogsWindow()
	{
		_loginWindow.SetActive(false);
	}

	public void SendCurrentLogs()
	{
		AppLog.SendToEmail(true);
	}

	public void SendPreviousLogs()
	{
		AppLog.SendToEmail(false);
	}
}
