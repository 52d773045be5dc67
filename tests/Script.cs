using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Script
{
	/// <summary>Builds the example's scene, plays the commands and returns what they printed.</summary>
	public static string Run(string commands, bool newScene = true)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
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
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
