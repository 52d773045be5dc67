using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The program's log: the current run's log file in persistentDataPath, and the log of the run
/// before, kept as the previous log.
/// </summary>
public static class AppLog
{
	private static readonly string CurrentLogPath = Path.Combine(Application.persistentDataPath, "log.txt");
	private static readonly string PreviousLogPath = Path.Combine(Application.persistentDataPath, "log_previous.txt");

	static AppLog()
	{
		if (File.Exists(CurrentLogPath))
		{
			File.Copy(CurrentLogPath, PreviousLogPath, true);
			File.Delete(CurrentLogPath);
		}
	}

	public static void Log(string message, bool isError = false)
	{
		File.AppendAllText(CurrentLogPath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, isError ? "ERROR " : string.Empty, message, Environment.NewLine));
		if (isError)
		{
			Debug.LogError(message);
		}
		else
		{
			Debug.Log(message);
		}
	}

	/// <summary>Opens a mail with the current log, or the previous one, as its body.</summary>
	public static void SendToEmail(bool current)
	{
		var path = current ? CurrentLogPath : PreviousLogPath;
		var body = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		Application.OpenURL(string.Format("mailto:?subject={0}&body={1}", Uri.EscapeDataString(current ? "Current log" : "Previous log"), Uri.EscapeDataString(body)));
	}
}
