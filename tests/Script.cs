/*
 * Shared test plumbing: fresh history databases and a runner that captures the console output of
 * scripted commands.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Console output, the database path and other static state are global, so tests run one at a time.
/// </summary>
static class Script
{
	/// <summary>A new history database holding history.sql.</summary>
	public static void NewHistory()
	{
		DatabaseManager.DatabasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
		DatabaseManager.QueryExistsSubActivity(0);
		using (var connection = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + DatabaseManager.DatabasePath))
		using (var command = connection.CreateCommand())
		{
			connection.Open();
			command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "history.sql"));
			command.ExecuteNonQuery();
		}
	}

	/// <summary>Builds the example's scene, plays the commands and returns what they printed.</summary>
	public static string Run(string commands, bool newScene = true)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		// Invariant culture fixes number formats and keeps / as the date separator in MM/dd/yyyy.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		try
		{
			if (newScene)
			{
				Scene.Build();
			}
			Host.Run(new StringReader(commands));
		}
		finally
		{
			// Restored even when a command throws.
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
