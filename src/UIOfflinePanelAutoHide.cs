/*
 * Panels register or unregister themselves; each frame destroyed panels are pruned, and the
 * offline panel is switched only when the hide decision flips.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Hides the offline panel while any of the trigger panels is active.</summary>
public class UIOfflinePanelAutoHide : MonoBehaviour
{
	public static UIOfflinePanelAutoHide Instance { get; private set; }

	public GameObject offlinePanel;

	private readonly List<GameObject> _triggerPanels = new List<GameObject>();
	/// <summary>
	/// Starts false, so the offline panel's own state is left alone until some trigger panel first
	/// becomes active.
	/// </summary>
	private bool _isHidden;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		// Destroyed panels compare equal to null, so they drop out here.
		_triggerPanels.RemoveAll(panel => panel == null);
		var hide = _triggerPanels.Exists(panel => panel.activeInHierarchy);
		if (hide != _isHidden)
		{
			_isHidden = hide;
			offlinePanel.SetActive(!hide);
		}
	}

	public void AddAutoHideTriggerPanel(GameObject panel)
	{
		// Registering the same panel twice keeps one entry.
		if (!_triggerPanels.Contains(panel))
		{
			_triggerPanels.Add(panel);
		}
	}

	public void RemoveAutoHideTriggerPanel(GameObject panel)
	{
		_triggerPanels.Remove(panel);
	}
}
