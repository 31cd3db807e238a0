// The example: runs the game in the console, as the Unity player would, with a player's input read from standard input.
using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads one command per line from standard input, splits off the command word, and hands the
/// arguments to a Player. Player's settings are kept in a file in the user's home folder. The loop
/// ends on "quit" or at the end of input. A missing or unparsable argument prints a message instead
/// of ending the program.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".manor-playerprefs.json");
		var player = new Player(prefs);
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
		{
			// Splitting into at most two parts keeps the rest of the line whole, so "click
			// StraightTile(Clone)/Room Slot 2" passes a name that contains spaces.
			string[] w = line.Trim().Split(' ', 2);
			string[] n = w.Length > 1 ? w[1].Split(' ') : new string[0];
			// Numbers are parsed with the invariant culture, so "0.5" works in any locale; a
			// missing index throws IndexOutOfRangeException, which is caught below.
			Func<int, float> f = i => float.Parse(n[i], CultureInfo.InvariantCulture);
			try
			{
				switch (w[0])
				{
				case "click":
					if (!player.Click(w[1])) Console.WriteLine("no active object " + w[1]);
					break;
				case "tap":
					float x;
					// Exactly two words, the first numeric, are taken as screen coordinates;
					// anything else, such as "tap Room Slot 2", is taken as an object name.
					if (n.Length == 2 && float.TryParse(n[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) player.Tap(x, f(1));
					else if (!player.TapOn(w[1])) Console.WriteLine("no active object " + w[1]);
					break;
				case "drag": player.Drag(f(0), f(1), f(2), f(3)); break;
				case "pinch": player.Pinch(f(0), f(1), f(2), f(3)); break;
				case "wait": player.Wait(f(0)); break;
				case "screen": Console.Write(player.Screen()); break;
				case "quit": player.Close(); break;
				case "": break;
				default: Console.WriteLine("commands: click NAME, tap X Y, drag X1 Y1 X2 Y2, pinch X Y FROM TO, wait SECONDS, screen, quit"); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("missing or bad argument in: " + line);
			}
		}
		// Also closes the player when input ends without "quit".
		player.Close();
	}
}
