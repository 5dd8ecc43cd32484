// Registers every scene in build order (MainMenu is scene 0), each built in code on load.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Act levels are registered in order after the fixed scenes. With levelCount {10,10,9,8} that
	/// is 37 scenes, Act1_1 to Act4_8, followed by Leaderboard Level.
	/// </summary>
	public static void RegisterAll () {
		EngineHost.RegisterScene("MainMenu", MenuScenes.MainMenu);
		EngineHost.RegisterScene("LevelSelect", MenuScenes.LevelSelect);
		EngineHost.RegisterScene("Credits", MenuScenes.Credits);
		EngineHost.RegisterScene("Credits_briefing", MenuScenes.Briefing);
		EngineHost.RegisterScene("DeleteSave", MenuScenes.DeleteSave);
		EngineHost.RegisterScene("Prototype", MenuScenes.Prototype);
		EngineHost.RegisterScene("Act1_1_briefing", MenuScenes.Briefing);
		for (int z = 1; z <= 4; z++) {
			for (int n = 1; n <= SaveScript.levelCount[z - 1]; n++) {
				Level("Act" + z + "_" + n);
			}
		}
		Level("Leaderboard Level");
	}

	static void Level (string name) {
		// Each call has its own name parameter, so each lambda builds its own level.
		EngineHost.RegisterScene(name, () => LevelScenes.Build(name));
	}
}
