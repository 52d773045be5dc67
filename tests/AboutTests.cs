/*
 * xUnit tests that play text scripts against the about panel, logs window and connection icon,
 * then check the printed scene dumps and label texts. Runs that pass false to Script.Run keep the
 * scene the previous run left.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class AboutTests
{
	/// <summary>
	/// Escapes the part so it is matched literally, counting non-overlapping occurrences.
	/// </summary>
	static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void AboutPanelShowsTheDeviceAndItsRegisteredMember()
	{
		var output = Script.Run(@"set AboutPanel active true
show AboutPanel
connect ESN123 2.1.0 4711
show AboutPanel
login 7 Right
member John Smith
show AboutPanel").Replace("\r", "");

		Assert.Contains("AboutPanel\n  softwareVersion \"1.0.0\"\n  unitSerialNumber \"NOT CONNECTED\"\n  firmwareVersion \"NOT CONNECTED\"\n  registeredTo \"NOT CONNECTED\"\n  shotCounter \"NOT CONNECTED\"\nAboutPanel", output);
		// Connected but not logged in: the device fields come from connect, while registeredTo
		// asks for a log-in.
		Assert.Contains("unitSerialNumber \"ESN123\"\n  firmwareVersion \"2.1.0\"\n  registeredTo \"PLEASE LOG IN\"\n  shotCounter \"4711\"\nERROR", output);
		Assert.EndsWith("registeredTo \"John Smith\"\n  shotCounter \"4711\"\n  RegisterButton\n", output);
	}

	[Fact]
	public void AnUnsetNameInEitherPlaceAndCaseIsNotShown()
	{
		// Twelve F's in either name, in either case, count as unset: the panel keeps NOT CONNECTED
		// and shows RegisterButton.
		foreach (var names in new[] { "FFFFFFFFFFFF Smith", "John ffffffffffff" })
		{
			var output = Script.Run("set AboutPanel active true\nconnect E1 1.0 1\nlogin 7 Right\nmember " + names + "\nshow AboutPanel");
			Assert.Contains("registeredTo \"NOT CONNECTED\"", output);
			Assert.Contains("RegisterButton", output);
		}
	}

	[Fact]
	public void ADisabledPanelIsNotRefreshedAndEnablingAddsNoSecondHandler()
	{
		var output = Script.Run(@"set AboutPanel active true
set AboutPanel active false
connect ESN9 3.0 12
login 7 Right
member Ann Lee
set AboutPanel active true
member Bob Day
show AboutPanel");

		// One First name line per member shows that re-enabling did not subscribe the handler
		// twice.
		Assert.Equal(1, Count(output, "First name Ann"));
		Assert.Equal(1, Count(output, "First name Bob"));
		Assert.Contains("registeredTo \"Bob Day\"", output);
		// Connect ran while the panel was off, yet the label holds the serial: enabling refreshes
		// from the current state.
		Assert.Equal("ESN9", Host.Find("unitSerialNumber").GetComponent<UILabel>().text);
		Script.Run("set AboutPanel active false\nmember Cy Fox", false);
		Assert.Equal("Bob Day", Host.Find("registeredTo").GetComponent<UILabel>().text);
	}

	[Fact]
	public void LogsWindowOpensAndMailsTheCurrentOrTheEarlierRunsLog()
	{
		var output = Script.Run("set AboutPanel active true\nclick AboutPanel ShowLogsWindow\nshow LogsWindow\nclick AboutPanel HideLogsWindow\nshow LogsWindow");
		Assert.Contains("LogsWindow\nLogsWindow (inactive)", output.Replace("\r", ""));

		// Each test gets a fresh working folder, and the second run must find the first run's log
		// there.
		var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		var first = RunExample(folder, "set AboutPanel active true\nconnect E1 1.0 1\nlogin 7 Right\nmember Ann Lee\nclick AboutPanel SendCurrentLogs");
		var second = RunExample(folder, "click AboutPanel SendCurrentLogs\nclick AboutPanel SendPreviousLogs");

		Assert.Contains("ERROR First name Ann", Uri.UnescapeDataString(first.Split("OpenURL ")[1]));
		// The second run's current log lacks Ann; its previous log is the first run's and holds
		// her error line.
		var mails = second.Split("OpenURL ").Skip(1).Select(Uri.UnescapeDataString).ToArray();
		Assert.DoesNotContain("Ann", mails[0]);
		Assert.StartsWith("mailto:?subject=Previous log&body=", mails[1]);
		Assert.Contains("ERROR First name Ann", mails[1]);
	}

	static string RunExample(string folder, string commands)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using (var process = Process.Start(start))
		{
			// Closing stdin ends the script; reading all output before waiting keeps a full pipe
			// from blocking the child.
			process.StandardInput.Write(commands);
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void ConnectionIconColoursTheStateAndSendsHandednessOncePerConnection()
	{
		var output = Script.Run(@"login 7 Left
state LICENSE_CHECKING
frame
show ConnectionIcon
state CONNECTED
frame 3
show ConnectionIcon
state DISCONNECTED
frame
show ConnectionIcon
state CONNECTED
frame 2").Replace("\r", "");

		// License checking has its own colour; on CONNECTED the login's handedness is sent before
		// the icon turns green.
		Assert.Contains("ConnectionIcon\n  ConnectedState color=(186,177,3)\n", output);
		Assert.Contains("device handedness: Left\nConnectionIcon\n  ConnectedState color=(139,197,0)\n", output);
		Assert.Contains("ConnectionIcon\ndevice handedness: Left\n", output);
		// Two connections give two sends: the repeated frames while connected do not resend it.
		Assert.Equal(2, Count(output, "device handedness"));
	}
}
