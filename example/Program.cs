using System;
using System.IO;

/// <summary>
/// Plays one round: MAP [LEVELFILE], then commands from standard input, one a line; the screen is
/// printed at the start and after each command.
/// </summary>
public class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1 || (args.Length < 2 && int.Parse(args[0]) >= 0)) {
			Console.Error.WriteLine("usage: MAP [LEVELFILE] (a level file for MAP 0 and up)");
			return 2;
		}
		try {
			string[] level = args.Length > 1 ? File.ReadAllLines(args[1]) : new string[2];
			Scene scene = Scene.start(int.Parse(args[0]), level[0], level[1]);
			Console.Write(scene.screen());
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (line.Trim() == "")
					continue;
				scene.command(line);
				Console.WriteLine("> " + line.Trim());
				Console.Write(scene.screen());
			}
			return 0;
		} catch (Exception e) {
			Console.Error.WriteLine(e);
			return 1;
		}
	}
}
