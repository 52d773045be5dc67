using UnityEngine;

public class NumericDisplays : MonoBehaviour
{
	public static NumericDisplays instance;

	public UILabel offlineLabel;

	void Awake()
	{
		instance = this;
	}

	/// <summary>"OFFLINE" while the launch monitor is not connected, cleared when it is.</summary>
	public void SetOfflineLabel()
	{
		offlineLabel.text = Security.SecurityWrapperService.Instance.IsConnected ? string.Empty : "OFFLINE";
	}
}
