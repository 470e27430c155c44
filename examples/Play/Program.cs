using System;

// Starts the game and reads commands from standard input, one a line (see README.md).
public static class Program {

	public static int Main(string[] args) {
		Host host = new Host(args);
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null) {
			try {
				Console.Write(host.Run(line));
			} catch (ArgumentException e) {
				Console.WriteLine(e.Message);
			}
		}
		return 0;
	}
}
