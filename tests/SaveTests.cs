// The save's rules: a first start against a load, and the alternate keys kept and cleared.
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests {

	// A save file holding only the given keys, written before any start.
	static string SaveFile (params (string key, int value)[] keys) {
		EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		foreach ((string key, int value) in keys) {
			PlayerPrefs.SetInt(key, value);
		}
		PlayerPrefs.Save();
		return EngineHost.PrefsPath;
	}

	[Theory]
	[InlineData(1, 5, true, 1)]		// a save: loaded as it is
	[InlineData(0, 1, false, 0)]	// no hasSave: the first start's state replaces what is there
	public void StartLoadsASaveOrWritesTheInitialOne (int hasSave, int unlocked, bool blood, int currentZone) {
		string path = SaveFile(("hasSave", hasSave), ("unlockCount0", 5), ("unlockCount1", 3), ("currentZone", 1),
			("kidBlood", 1), ("audioEnabled", 1), ("levelScore0_2", 3));
		SaveScript.unlockCount[0] = 7;
		Game.Start("MainMenu", path);
		Assert.Equal(unlocked, SaveScript.unlockCount[0]);
		Assert.Equal(unlocked, PlayerPrefs.GetInt("unlockCount0"));
		Assert.Equal(hasSave * 3, SaveScript.unlockCount[1]);
		Assert.Equal(hasSave * 3, SaveScript.levelScore[0, 2]);
		Assert.Equal(currentZone, SaveScript.currentZone);
		Assert.Equal(blood, SaveScript.kidBlood);
		Assert.True(SaveScript.audioEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("hasSave"));
		Game.Run("click Options");
		Assert.Equal(blood ? "On" : "Off", Game.Label("BloodOption"));
	}

	[Fact]
	public void BoundKeysComeBackOnTheControlsScreenAfterARestart () {
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Game.Start("MainMenu", path);
		Game.Run("click Controls", "click LeftKey", "key A", "click RightKey", "key D");
		Assert.Equal((int)KeyCode.A, PlayerPrefs.GetInt("left"));
		Assert.Equal((int)KeyCode.D, PlayerPrefs.GetInt("right"));

		Game.Start("MainMenu", path);
		Game.Run("click Controls", "frames 1");
		Assert.Equal("A", Game.Label("LeftKey"));
		Assert.Equal("D", Game.Label("RightKey"));
		Assert.Equal("<SPACE to set>", Game.Label("FireKey"));
		Assert.Equal(KeyCode.A, Game.Find<InputProbe>("GlobalScripts(Clone)").left_alt);
	}

	[Fact]
	public void ResetControlsClearsTheBoundKeysAndTheirSave () {
		Game.Start("MainMenu");
		Game.Run("click Controls", "click FireKey", "key F", "click ResetKey", "key R");
		Game.Run("click ResetControls");
		Assert.Equal("<SPACE to set>", Game.Label("FireKey"));
		Assert.Equal("<SPACE to set>", Game.Label("ResetKey"));
		Assert.Equal(0, PlayerPrefs.GetInt("select"));
		Assert.Equal(0, PlayerPrefs.GetInt("reset"));
		Assert.Equal((KeyCode)0, Game.Find<InputProbe>("GlobalScripts(Clone)").select_alt);
	}

	// A key label chosen by the keys (the selection, not the last click) waits for the next key.
	[Fact]
	public void AKeyLabelChosenByKeysBindsTheNextKey () {
		Game.Start("MainMenu");
		Game.Run("click Controls", "key DownArrow", "key Space");
		Assert.Equal("...press anything...", Game.Label("ResetKey"));
		Assert.Equal("<SPACE to set>", Game.Label("FireKey"));
		Game.Run("key G");
		Assert.Equal("G", Game.Label("ResetKey"));
		Assert.Equal((int)KeyCode.G, PlayerPrefs.GetInt("reset"));
	}
}
