// The start: builds the scene, then reads commands from standard input, one a line, and prints
// the screen after each. It ends when the game quits or the input ends.
using System;

public static class Program {
	public static void Main() {
		Host host = new Host();
		Console.Write(host.ScreenText());
		string line;
		while(!host.Quit && (line = Console.ReadLine()) != null) {
			if(line.Trim() == string.Empty) {
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			string error = host.Do(line);
			if(error != null) {
				Console.WriteLine(error);
			}
			Console.Write(host.ScreenText());
		}
	}
}
