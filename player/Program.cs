// The player: starts MainMenu and runs one typed command a line from standard input until the
// input ends or the game quits.
using System;
using System.IO;
using UnityEngine;

public static class Program {

	public static void Main (string[] args) {
		EngineHost.PrefsPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "game.prefs");
		Scenes.RegisterAll();
		EngineHost.Start("MainMenu");
		// The scene's first frame, so the first command sees it as it starts.
		EngineHost.Step();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
			Commands.Run(line, Console.Out);
		}
	}
}
