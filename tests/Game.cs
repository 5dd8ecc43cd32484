// Starts the game as the player program does, from a clean save, and runs typed commands.
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {

	// A fresh world with its own save file, the scenes registered, and scene loaded.
	public static void Start (string scene, string prefs = null) {
		// fingers the player keeps down between commands are lifted, so none leak from a failed test
		((IDictionary)typeof(Commands).GetField("fingers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		EngineHost.Reset();
		UICamera.ResetState();
		EngineHost.PrefsPath = prefs ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Scenes.RegisterAll();
		EngineHost.Start(scene);
		EngineHost.Step();
	}

	// Runs the commands, one a line, and returns what they printed.
	public static string Run (params string[] commands) {
		StringWriter output = new StringWriter();
		foreach (string line in commands) {
			Commands.Run(line, output);
		}
		return output.ToString();
	}

	// What the screen shows now (show's output).
	public static string Screen () {
		return Run("show");
	}

	public static T Find<T> (string name) where T : Component {
		GameObject go = GameObject.Find(name);
		return go != null ? go.GetComponent<T>() : null;
	}

	// A save written by a first start, then the given keys changed; returns its file.
	public static string SaveWith (params (string key, int value)[] keys) {
		Start("Credits");
		foreach ((string key, int value) in keys) {
			PlayerPrefs.SetInt(key, value);
		}
		PlayerPrefs.Save();
		return EngineHost.PrefsPath;
	}

	public static string Label (string name) {
		return Find<UILabel>(name).text;
	}

	// The level started by its Fire button, then frames more.
	public static void Fired (string level, int frames) {
		Start(level);
		Run("frames 2", "click Fire", "frames " + frames);
	}
}
