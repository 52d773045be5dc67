/*
 * Settings panel for target practice that restores the last chosen field and distance from
 * PlayerPrefs when shown, lets toggle callbacks update the chosen complexity and field, and maps a
 * 0..1 slider onto a distance range. Apply writes distance, complexity and field back to
 * PlayerPrefs and hands field and distance to the controller. Setup must run before Apply,
 * CloseClicked or PerformanceClicked, because it stores the controller and builds the performance
 * view those calls use. The performance tab only replaces the settings tab for a logged-in user.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

public class TargetPracticeSettingsView : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs keys: Apply writes all three, Show reads DistanceKey and SelectedFieldKey, and
	/// LoadLastUsedFieldsType reads FieldComplexityKey.
	/// </summary>
	private const string DistanceKey = "TargetGreensLastUsedDistanceSettings";
	private const string FieldComplexityKey = "TargetGreensFieldComplexitySettings";
	private const string SelectedFieldKey = "TargetGreensSelectedFieldSettings";

	private TargetPracticeController _targetPracticeController;
	private TargetGreenField _targetGreenField;
	private FieldComplexity _fieldComplexity;
	private TargetPracticePerformanceView _performanceView;

	// toggles
	[SerializeField] UIToggle _settingsToggle;
	[SerializeField] UIToggle _performanceToggle;
	[SerializeField] UIToggle _easyTargetSizeToggle;
	[SerializeField] UIToggle _mediumTargetSizeToggle;
	[SerializeField] UIToggle _hardTargetSizeToggle;
	[SerializeField] UIToggle _easy1Toggle;
	[SerializeField] UIToggle _easy2Toggle;
	[SerializeField] UIToggle _easy3Toggle;
	[SerializeField] UIToggle _med1Toggle;
	[SerializeField] UIToggle _med2Toggle;
	[SerializeField] UIToggle _med3Toggle;
	[SerializeField] UIToggle _hard1Toggle;
	[SerializeField] UIToggle _hard2Toggle;
	[SerializeField] UIToggle _hard3Toggle;

	[SerializeField] GameObject _settingsGameObject;
	[SerializeField] GameObject _performanceGameObject;
	[SerializeField] GameObject EasyModeFieldSelector;
	[SerializeField] GameObject MediumModeFieldSelector;
	[SerializeField] GameObject HardModeFieldSelector;

	// Public slider revealed so that it can be managed by dynamically-
	// instanced toggles.
	public UISlider distanceSlider;
	public UILabel distanceSliderLabel;
	// For now, hardcode maximum and minimum distances.
	public Vector2 minMaxDistance = new Vector2(10, 300);

	[SerializeField] UIGrid _performanceItemsRootGrid;
	[SerializeField] UIScrollView _performanceScrollView;
	[SerializeField] UILabel _performancePracticeNameLabel;
	
	/// <summary>
	/// Builds the performance view from the serialized grid, scroll view and label;
	/// PerformanceClicked depends on it.
	/// </summary>
	public void Setup(TargetPracticeController targetPracticeController)
	{
		_targetPracticeController = targetPracticeController;

		_performanceView = new TargetPracticePerformanceView(_performanceItemsRootGrid, _performanceScrollView, _performancePracticeNameLabel);
	}

	void Awake()
	{
		// Registers this panel with the auto-hide singleton; OnDestroy removes the same
		// gameObject, so the two calls stay paired.
		UIOfflinePanelAutoHide.Instance.AddAutoHideTriggerPanel(gameObject);
	}

	void OnDestroy()
	{
		UIOfflinePanelAutoHide.Instance.RemoveAutoHideTriggerPanel(gameObject);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// Order matters: the panel is activated first, then the field and complexity toggles are
		// restored, the settings tab is forced on, and finally the saved distance (155 if absent)
		// is clamped and set on the slider.
		LoadLastUsedField();
		_settingsToggle.value = true;
		SettingsClicked();
		setSliderPositionToDistance(PlayerPrefs.GetFloat(DistanceKey, 155));
	}

	private void LoadLastUsedField()
	{
		_targetGreenField = TargetGreenField.Easy1;

		try
		{
			// A missing key falls back to "Easy1". A stored string that is not an enum name throws
			// ArgumentException; the catch shows the easy selector and rethrows, so Show stops
			// before setting the tab and slider.
			_targetGreenField = (TargetGreenField)Enum.Parse(typeof(TargetGreenField), PlayerPrefs.GetString(SelectedFieldKey, "Easy1"));
		}
		catch (ArgumentException) {
			OnEasyFieldsClicked();
			throw new Exception("Target Greens, field loaded incorrectly from PlayerPrefs");
		} 
		
		// All nine field toggles are cleared so that only the restored one ends up on.
		_easy1Toggle.value = false;
		_easy2Toggle.value = false;
		_easy3Toggle.value = false;
		_med1Toggle.value = false;
		_med2Toggle.value = false;
		_med3Toggle.value = false;
		_hard1Toggle.value = false;
		_hard2Toggle.value = false;
		_hard3Toggle.value = false;
		
		switch (_targetGreenField)
		{
			case TargetGreenField.Easy1:
			    // Each case sets the complexity toggle before calling its handler and sets the
			    // field toggle before its click method, because those handlers act only when their
			    // toggle is already on.
			    ChangeTooglesState(easy: true, med: false, hard: false);
				OnEasyFieldsClicked();
				_easy1Toggle.value = true;
				Easy1Clicked();
				break;
			case TargetGreenField.Easy2:
			    ChangeTooglesState(easy: true, med: false, hard: false);
				OnEasyFieldsClicked();
				_easy2Toggle.value = true;
				Easy2Clicked();
				break;
			case TargetGreenField.Easy3:
			    ChangeTooglesState(easy: true, med: false, hard: false);
				OnEasyFieldsClicked();
				_easy3Toggle.value = true;
				Easy3Clicked();
				break;
			case TargetGreenField.Med1:
			    ChangeTooglesState(easy: false, med: true, hard: false);
				OnMediumFieldsClicked();
				_med1Toggle.value = true;
				// Field handlers are numbered 1 to 9 across levels, so Med1 is handled by
				// Medium4Clicked, Med2 by Medium5Clicked, and so on.
				Medium4Clicked();
				break;
			case TargetGreenField.Med2:
			    ChangeTooglesState(easy: false, med: true, hard: false);
				OnMediumFieldsClicked();
				_med2Toggle.value = true;
				Medium5Clicked();
				break;
			case TargetGreenField.Med3:
			    ChangeTooglesState(easy: false, med: true, hard: false);
				OnMediumFieldsClicked();
				_med3Toggle.value = true;
				Medium6Clicked();
				break;
			case TargetGreenField.Hard1:
			    ChangeTooglesState(easy: false, med: false, hard: true);
				OnHardFieldsClicked();
				_hard1Toggle.value = true;
				Hard7Clicked();
				break;
			case TargetGreenField.Hard2:
			    ChangeTooglesState(easy: false, med: false, hard: true);
				OnHardFieldsClicked();
				_hard2Toggle.value = true;
				Hard8Clicked();
				break;
			case TargetGreenField.Hard3:
			    ChangeTooglesState(easy: false, med: false, hard: true);
				OnHardFieldsClicked();
				_hard3Toggle.value = true;
				Hard9Clicked();
				break;
		}
	}

	private void LoadLastUsedFieldsType()
	{
		var fieldsType = FieldComplexity.Easy;
		try
		{
			fieldsType = (FieldComplexity)Enum.Parse(typeof(FieldComplexity), PlayerPrefs.GetString(FieldComplexityKey, "Easy"));
		}
		catch (ArgumentException) {
			OnEasyFieldsClicked();
			throw new Exception("Target Greens, complexity loaded incorrectly from PlayerPrefs");
		}

		switch (fieldsType)
		{
			case FieldComplexity.Easy:
			    ChangeTooglesState(easy: true, med: false, hard: false);
				OnEasyFieldsClicked();
				break;
			case FieldComplexity.Medium:
			    ChangeTooglesState(easy: false, med: true, hard: false);
				OnMediumFieldsClicked();
				break;
			case FieldComplexity.Hard:
			    ChangeTooglesState(easy: false, med: false, hard: true);
				OnHardFieldsClicked();
				break;
		}
	}

	/// <summary>
	/// Sets the three complexity toggles directly without running their click handlers.
	/// </summary>
	private void ChangeTooglesState(bool easy, bool med, bool hard)
	{
	    _easyTargetSizeToggle.value = easy;
	    _mediumTargetSizeToggle.value = med;
	    _hardTargetSizeToggle.value = hard;
	}

    public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// When called while its toggle is off, this does nothing, so only the toggle turning on
	/// changes the complexity and shows its selector.
	/// </summary>
	public void OnEasyFieldsClicked()
	{
		if (_easyTargetSizeToggle.value)
		{
			_fieldComplexity = FieldComplexity.Easy;
			ChangeFieldSelectorVisibility(easy: true, medium: false, hard: false);
		}
	}

	public void OnMediumFieldsClicked()
	{
	    if (_mediumTargetSizeToggle.value)
	    {
	        _fieldComplexity = FieldComplexity.Medium;
	        ChangeFieldSelectorVisibility(easy: false, medium: true, hard: false);
	    }
	}

	public void OnHardFieldsClicked()
	{
	    if (_hardTargetSizeToggle.value)
	    {
	        _fieldComplexity = FieldComplexity.Hard;
	        ChangeFieldSelectorVisibility(easy: false, medium: false, hard: true);
	    }
	}

	/// <summary>
	/// Distance is read from the slider position, so it is already clamped to minMaxDistance; the
	/// saved complexity is whatever the last active complexity handler set.
	/// </summary>
	public void Apply()
	{
		PlayerPrefs.SetFloat(DistanceKey, distanceFromSliderPosition);
		PlayerPrefs.SetString(FieldComplexityKey, _fieldComplexity.ToString());
		PlayerPrefs.SetString(SelectedFieldKey, _targetGreenField.ToString());
		_targetPracticeController.ApplySettings(_targetGreenField, distanceFromSliderPosition);
	}

	public void CloseClicked()
	{
		_targetPracticeController.HideSettings();
	}

	public void SettingsClicked()
	{
	    if (_settingsToggle.value)
	    {
	        SetSettingsActive(true);
	    }
	}

	/// <summary>
	/// Without a logged-in user it returns early, and the settings and performance objects keep
	/// their current state.
	/// </summary>
	public void PerformanceClicked()
	{
		if (_performanceToggle.value)
		{
			if (!ApplicationDataManager.instance.isUserLoggedIn)
			{
				return;
			}

			UpdatePerformance();
			SetSettingsActive(false);
		}
	}

	/// <summary>
	/// Shows exactly one of the settings and performance objects.
	/// </summary>
	private void SetSettingsActive(bool status)
	{
		_settingsGameObject.SetActive(status);
		_performanceGameObject.SetActive(!status);
	}

	private void ChangeFieldSelectorVisibility(bool easy, bool medium, bool hard)
	{
		EasyModeFieldSelector.SetActive(easy);
		MediumModeFieldSelector.SetActive(medium);
		HardModeFieldSelector.SetActive(hard);
	}

	#region Field Selection
	/// <summary>
	/// Each field handler sets the field only while its own toggle is on, so a toggle turning off
	/// leaves the previous field in place.
	/// </summary>
	public void Easy1Clicked()
	{
	    if (_easy1Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Easy1;
	    }
	}

	public void Easy2Clicked()
	{
	    if (_easy2Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Easy2;
	    }
	}

	public void Easy3Clicked()
	{
	    if (_easy3Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Easy3;
	    }
	}

	public void Medium4Clicked()
	{
	    if (_med1Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Med1;
	    }
	}

	public void Medium5Clicked()
	{
	    if (_med2Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Med2;
	    }
	}

	public void Medium6Clicked()
	{
	    if (_med3Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Med3;
	    }
	}

	public void Hard7Clicked()
	{
	    if (_hard1Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Hard1;
	    }
	}

	public void Hard8Clicked()
	{
	    if (_hard2Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Hard2;
	    }
	}

	public void Hard9Clicked()
	{
	    if (_hard3Toggle.value)
	    {
	        _targetGreenField = TargetGreenField.Hard3;
	    }
	}
	#endregion

	#region Slider
	public void UpdateSlider()
	{
		// Both references are checked because the slider and label are public fields that may be
		// unassigned.
		if(distanceSliderLabel != null && distanceSlider != null)
		{
            // Shows the distance as a whole number; for example, a slider value of 0.3 gives 10 +
            // 290 × 0.3 = 97.
            distanceSliderLabel.text = Mathf.RoundToInt(distanceFromSliderPosition).ToString();
		}
	}

	public void IncrementSlider()
	{
		// Steps by one distance unit; setSliderPositionToDistance clamps, so incrementing at 300
		// stays at 300.
		setSliderPositionToDistance(distanceFromSliderPosition + 1.0f);
	}

	public void DecrementSlider()
	{
		setSliderPositionToDistance(distanceFromSliderPosition - 1.0f);
	}

	float distanceFromSliderPosition
	{
		get
		{
			// Linear map from slider value to distance: 0 gives 10, 1 gives 300.
			return (minMaxDistance.y - minMaxDistance.x) * distanceSlider.value + minMaxDistance.x;
		}
	}

	/// <summary>
	/// Inverse of distanceFromSliderPosition after clamping into the range; for example, 155
	/// becomes (155 − 10) / 290 = 0.5, and 400 is clamped to 300 and becomes 1.
	/// </summary>
	void setSliderPositionToDistance(float distance)
	{
		if(distance < minMaxDistance.x)
		{
			distance = minMaxDistance.x;
		}

		if(distance > minMaxDistance.y)
		{
			distance = minMaxDistance.y;
		}
		
		distanceSlider.value = (distance - minMaxDistance.x) / (minMaxDistance.y - minMaxDistance.x);
	}
	#endregion

	#region PerformanceData
	private void UpdatePerformance()
	{
		List<TargetGreenPerformanceData> perfomanceList = _targetPracticeController.GetPerfomanceList();
		// The header uses today's local date formatted with en-US culture, as the weekday name,
		// the abbreviated month and a two-digit day, so it does not vary with the device locale.
		_performanceView.UpdatePerformance(perfomanceList, string.Format("PRACTICE: {0}", DateTime.Now.ToString("dddd, MMM dd", CultureInfo.CreateSpecificCulture("en-US"))));
	}
	#endregion
}
