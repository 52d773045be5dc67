/*
 * Tests the target greens settings view: saved field and distance prefs load on Show, toggles and
 * the slider edit them, Apply saves and passes them on, and the performance tab and offline panel
 * react. PlayerPrefs is cleared before each test since its dictionary is static.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	public SettingsTests()
	{
		PlayerPrefs.values.Clear();
	}

	static string Show(string commands)
	{
		return Script.Run(commands).Replace("\r", "");
	}

	[Fact]
	public void ShowBringsBackTheSavedFieldAndDistanceOrTheDefaults()
	{
		var output = Show("click SettingsView Show\nshow Settings");
		// Defaults are Easy1 and slider 0.5; yards run 10 + 290 × value, so 0.5 gives 155.
		Assert.Contains("  EasyToggle on\n  MediumToggle\n  HardToggle\n  EasyFields\n    Easy1 on\n    Easy2\n    Easy3\n  DistanceSlider value=0.5\n  DistanceLabel \"155\"\n", output);

		output = Show("pref TargetGreensSelectedFieldSettings Med2\npref TargetGreensLastUsedDistanceSettings 242\nclick SettingsView Show\nshow SettingsView");
		// 242 yards maps back to slider 0.8 and selects Medium with Med2.
		Assert.Contains("  Settings\n    EasyToggle\n    MediumToggle on\n    HardToggle\n    MediumFields\n      Med1\n      Med2 on\n      Med3\n    DistanceSlider value=0.8\n    DistanceLabel \"242\"\n", output);
		Assert.Contains("  SettingsTab on\n", output);

		// A saved field name that matches no field throws.
		Assert.Contains("exception: Target Greens, field loaded incorrectly from PlayerPrefs", Show("pref TargetGreensSelectedFieldSettings Med9\nclick SettingsView Show"));
	}

	[Fact]
	public void TogglesPickTheFieldAndTheSliderMapsAndClampsYards()
	{
		var output = Show(@"click SettingsView Show
set HardToggle value true
set Hard3 value true
set DistanceSlider value 0
click MinusButton OnClick
show DistanceLabel
set DistanceSlider value 1
click PlusButton OnClick
show DistanceLabel
click MinusButton OnClick
show DistanceLabel
show Settings");

		// Minus at 10 and Plus at 300 are clamped; Minus from 300 gives 299.
		Assert.Contains("DistanceLabel \"10\"\nDistanceLabel \"300\"\nDistanceLabel \"299\"\n", output);
		Assert.Contains("  HardToggle on\n  HardFields\n    Hard1\n    Hard2\n    Hard3 on\n  DistanceSlider", output);
	}

	[Fact]
	public void ApplySavesAndHandsTheFieldToTheControllerAndCloseSavesNothing()
	{
		var output = Show(@"click SettingsView Show
set MediumToggle value true
set Med1 value true
set DistanceSlider value 0.25
click ApplyButton OnClick
prefs
show TargetPractice
show SettingsView
click SettingsView Show
set EasyToggle value true
set Easy3 value true
click CloseButton OnClick
click SettingsView Show
show Settings");

		// Slider 0.25 is 82.5 yards, and the pin moves to 82.5 × 0.9144 = 75.438 along z.
		Assert.Contains("TargetGreensFieldComplexitySettings = Medium\nTargetGreensLastUsedDistanceSettings = 82.5\nTargetGreensSelectedFieldSettings = Med1\nTargetPractice\n  TargetPin at (0, 0, 75.438)\nSettingsView (inactive)\n", output);
		Assert.Equal(TargetGreenField.Med1, Host.Find("TargetPractice").GetComponent<TargetPracticeController>().field);
		Assert.Contains("  MediumToggle on\n  HardToggle\n  MediumFields\n    Med1 on\n", output);
		// Close left Easy3 unsaved: reopening shows Med1, with 82.5 labelled 82.
		Assert.Contains("DistanceLabel \"82\"", output);
	}

	[Fact]
	public void PerformanceTabShowsTheLatestPracticeOnlyWhenSignedIn()
	{
		Script.NewHistory();
		var output = Show("click SettingsView Show\nset PerformanceTab value true\nshow SettingsView\nlogin 8 Right\nset SettingsTab value true\nset PerformanceTab value true\nshow SettingsView");

		Assert.Contains("SettingsView\n  Settings\n", output);
		Assert.Contains("  Performance\n    PracticeName \"PRACTICE: " + System.DateTime.Now.ToString("dddd, MMM dd") + "\"\n    PerformanceScroll\n      PerformanceGrid\n        PerformanceRow \"Hard3  220 YDS  1 OF 1\"\n", output);
		// Signed out, the tab stays on Settings; signed in, it shows the latest practice and hides
		// Settings.
		Assert.DoesNotContain("  Settings\n", output.Split("SettingsView\n")[2]);
	}

	[Fact]
	public void OfflinePanelHidesWhileTheSettingsAreOpen()
	{
		var output = Show("click SettingsView Show\nframe\nshow OfflinePanel\nclick CloseButton OnClick\nframe\nshow OfflinePanel");

		// The offline panel hides while the settings are open and returns a frame after Close.
		Assert.Equal("OfflinePanel (inactive)\nOfflinePanel\n", output);
	}
}
