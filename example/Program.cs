// The host's part: builds the scene the engine would load, then reads commands from standard input.
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Host.Run(System.Console.In);
	}
}
