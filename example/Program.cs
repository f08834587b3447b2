using System;

/// <summary>
/// Reads commands from standard input, one a line, and prints what the screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Game game = new Game();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = game.Do(line);
			if (output == null)
			{
				break;
			}
			if (output.Length > 0)
			{
				Console.WriteLine(output);
			}
		}
	}
}
