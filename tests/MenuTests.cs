// Short tests of the menus, save, briefing, music, touch and the prototype track,
// each through the scenes the player builds and the input a user gives.
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {

	// The level buttons of an act's grid, in order (the grid may be hidden).
	public static Transform[] Items (int act) {
		System.Collections.Generic.List<Transform> items = new System.Collections.Generic.List<Transform>();
		// "Act" + act names the grid, so act 1 reads Acts/Act1. A foreach over a Transform walks
		// its direct children in sibling order, so index 0 is the act's first level.
		// GameObject.Find sees only active objects, so Acts itself must be active, while
		// Transform.Find also reaches a hidden grid.
		foreach (Transform t in GameObject.Find("Acts").transform.Find("Act" + act)) {
			items.Add(t);
		}
		return items.ToArray();
	}

	public static bool Active (string name) {
		// GameObject.Find returns only active objects, so a hidden object gives null and false.
		// activeInHierarchy also turns false when a parent is hidden.
		GameObject go = GameObject.Find(name);
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void FirstStartWritesTheSaveAndALaterStartLoadsIt () {
		// A fresh random name in the temp folder means no save file exists at this path yet, so
		// the first Start has nothing to load.
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Game.Start("MainMenu", path);
		// The first start writes the defaults: the save flag, one unlocked level in the first act,
		// and audio on.
		Assert.Equal(1, PlayerPrefs.GetInt("hasSave"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount0"));
		Assert.Equal(1, PlayerPrefs.GetInt("audioEnabled"));
		Game.Run("click Options", "click BloodOption");

		// Clearing the static before the second start means the true read below can come only from
		// the save that the blood click wrote.
		SaveScript.kidBlood = false;
		Game.Start("MainMenu", path);
		Assert.True(SaveScript.kidBlood);
		Assert.Equal(1, SaveScript.unlockCount[0]);
		Game.Run("click Options");
		Assert.Equal("On", Game.Label("BloodOption"));
	}

	[Fact]
	public void DeleteSaveSceneErasesTheSave () {
		Game.Start("MainMenu");
		Game.Run("click Options", "click BloodOption");
		Assert.Equal(1, PlayerPrefs.GetInt("kidBlood"));
		// Blood was turned on just before, so the flag reads 1 beforehand and 0 after the scene
		// loads; the scene erases a value that really was saved.
		Assert.Contains("scene: DeleteSave", Game.Run("load DeleteSave"));
		Assert.Equal(0, PlayerPrefs.GetInt("hasSave"));
		Assert.Equal(0, PlayerPrefs.GetInt("kidBlood"));
	}

	[Fact]
	public void MainMenuButtonsLoadScenesOrQuitAndTheSavedMuteApplies () {
		// The save has audio off, so a volume of 0 right after Start shows the saved mute is
		// applied at start, before any click.
		string path = Game.SaveWith(("audioEnabled", 0));
		Game.Start("MainMenu", path);
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("scene: Credits", Game.Run("click Credits"));
		Assert.Contains("scene: MainMenu", Game.Run("click MainMenu_Credits"));
		Assert.Contains("scene: LevelSelect", Game.Run("click Play"));
		// Each button leaves the menu, so the menu is loaded again before the next click.
		Game.Run("load MainMenu");
		Assert.Contains("scene: Leaderboard Level", Game.Run("click Leaderboard"));
		Game.Run("load MainMenu");
		// Quit shows up twice: in the run's output and in the host's flag.
		Assert.Contains("quit", Game.Run("click Quit"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ScreenShapeSwapsPanelsAndScalesTheUI () {
		Game.Start("MainMenu");
		// 1024 by 768 is wider than tall, so the landscape panel and controls show. This 4:3 shape
		// also scales the menu root to 0.8, while the 16:9 shape at the end keeps it at 1.
		Game.Run("screen 1024 768", "click Controls", "frames 10");
		Assert.True(Active("MainMenuPanel_L"));
		Assert.False(Active("MainMenuPanel"));
		Assert.True(Active("Controls_Landscape"));
		Assert.Equal(720, Game.Find<UIRoot>("UI Root").manualHeight);
		Assert.Equal(0.8f, GameObject.Find("MainMenuRoot").transform.localScale.x, 3);

		// Taller than wide, so the portrait panel and controls return and the reference height
		// goes from 720 to 960.
		Game.Run("screen 600 800", "frames 10");
		Assert.True(Active("MainMenuPanel"));
		Assert.False(Active("MainMenuPanel_L"));
		Assert.True(Active("Controls_Portrait"));
		Assert.False(Active("Controls_Landscape"));
		Assert.Equal(960, Game.Find<UIRoot>("UI Root").manualHeight);

		Game.Run("screen 1600 900", "frames 10");
		Assert.True(Active("MainMenuPanel_L"));
		Assert.Equal(1f, GameObject.Find("MainMenuRoot").transform.localScale.x, 3);
	}

	[Fact]
	public void OptionsToggleShowAndSaveAndDefaultsRestore () {
		Game.Start("MainMenu");
		// From the defaults (blood off, audio on, thug mode off), one click on each option flips
		// it. So every label, the listener volume and the saved int show the opposite value.
		Game.Run("click Options", "click BloodOption", "click AudioOption", "click ThugOption");
		Assert.Equal("On", Game.Label("BloodOption"));
		Assert.Equal("Off", Game.Label("AudioOption"));
		Assert.Equal("On", Game.Label("ThugOption"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("kidBlood"));
		Assert.Equal(0, PlayerPrefs.GetInt("audioEnabled"));
		Assert.Equal(1, PlayerPrefs.GetInt("thugMode"));

		// Default restores all three at once, checked on the labels, the live volume and the save.
		Game.Run("click DefaultOption");
		Assert.Equal("Off", Game.Label("BloodOption"));
		Assert.Equal("On", Game.Label("AudioOption"));
		Assert.Equal("Off", Game.Label("ThugOption"));
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("kidBlood"));
		Assert.Equal(1, PlayerPrefs.GetInt("audioEnabled"));
		Assert.Equal(0, PlayerPrefs.GetInt("thugMode"));
	}

	[Fact]
	public void AToggleSequenceUnlocksAndReloadsTheMenu () {
		Game.Start("MainMenu");
		// Blood, audio, thug, then the same three in reverse is a sequence that unlocks. The first
		// act's count becomes 10, the second act gets one level, and the menu reloads with the
		// options closed. Blood was clicked twice, so it is back to 0.
		string output = Game.Run("click Options", "click BloodOption", "click AudioOption", "click ThugOption",
			"click ThugOption", "click AudioOption", "click BloodOption");
		Assert.Contains("scene: MainMenu", output);
		Assert.Equal(10, PlayerPrefs.GetInt("unlockCount0"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount1"));
		Assert.Equal(0, PlayerPrefs.GetInt("kidBlood"));
		Assert.False(Active("OptionsContainer"));
	}

	[Fact]
	public void ABoundKeyIsSavedAndWorksInALevel () {
		Game.Start("MainMenu");
		// Clicking the key button waits for the next key. The label then shows the key's name, and
		// the save holds its KeyCode as an int.
		Game.Run("click Controls", "click PauseKey", "key Q");
		Assert.Equal("Q", Game.Label("PauseKey"));
		Assert.Equal((int)KeyCode.Q, PlayerPrefs.GetInt("pause"));

		// The bound Q, not a default key, opens the pause panel inside a level, so the saved
		// binding is read outside the menu too.
		Game.Run("load Act1_1", "key Space", "frames 30", "key Q");
		Assert.True(Active("PausePanel"));
		Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>().IsPaused());
	}

	[Fact]
	public void LevelSelectShowsTheSaveAndLoadsAnUnlockedLevel () {
		// Two levels are unlocked in act 1, and its first level has a score of 3.
		string path = Game.SaveWith(("unlockCount0", 2), ("levelScore0_0", 3));
		Game.Start("LevelSelect", path);
		Game.Run("click ActLabel1");
		Transform[] items = Items(1);
		Assert.Equal(10, items.Length);
		// With an unlock count of 2, items 0 and 1 are open (lock alpha 0) and item 2 still shows
		// its lock. The scored first level's star takes the colour (1, 0.8, 0).
		Assert.Equal(0, items[1].Find("Lock").GetComponent<UISprite>().alpha);
		Assert.NotEqual(0, items[2].Find("Lock").GetComponent<UISprite>().alpha);
		Assert.Equal(new Color(1, 0.8f, 0, 1), items[0].Find("Star").GetComponent<UISprite>().color);

		// Choosing a tab shows only that act's grid and gives its label the foreground sprite.
		Game.Run("click ActLabel2");
		Assert.True(Active("Acts/Act2"));
		Assert.False(Active("Acts/Act1"));
		Assert.Equal("scroll_bar_fg", Game.Find<UISprite>("ActLabel2/ActLabelBG").spriteName);
		// After the act 1 tab, two right arrows land on the second item, and Space then loads
		// Act1_2 straight away. A click on the first item (the first LevelItem(Clone) that Find
		// returns) goes to its briefing instead.
		Game.Run("click ActLabel1", "key RightArrow", "key RightArrow");
		Assert.Same(items[1].gameObject, UICamera.selectedObject);
		Assert.Contains("scene: Act1_2", Game.Run("key Space"));
		Game.Run("load LevelSelect", "click ActLabel1");
		Assert.Contains("scene: Act1_1_briefing", Game.Run("click Act1/LevelItem(Clone)"));
	}

	[Fact]
	public void KeysDriveTheMenusAndTouchSwitchesTheDevice () {
		Game.Start("MainMenu");
		// LeftControl picks where key navigation starts, and the first arrow lands on Play.
		Game.Run("key LeftControl", "key DownArrow");
		Assert.Equal("Play", UICamera.selectedObject.name);
		Assert.Contains("scene: LevelSelect", Game.Run("key Space"));
		// Backspace leads back from the level select to the menu.
		Assert.Contains("scene: MainMenu", Game.Run("key Backspace"));

		// A tap switches the probe's device to touch and hides the click blocker and input hints.
		// The next key switches it back to keyboard.
		Game.Run("touch 0 100 100 Began", "touch 0 100 100 Ended");
		Assert.Equal("touch", Game.Find<InputProbe>("GlobalScripts(Clone)").device);
		Assert.False(Active("ClickBlocker"));
		Assert.False(Active("InputHints"));
		Game.Run("key DownArrow");
		Assert.Equal("keyboard", Game.Find<InputProbe>("GlobalScripts(Clone)").device);
		Assert.True(Active("ClickBlocker"));

		// In a briefing Space turns the page, so the second page's title shows.
		Game.Run("load Act1_1_briefing", "key Space");
		Assert.Equal("Pilot", Game.Label("BriefingPage(Clone)/Title"));
	}

	[Fact]
	public void BriefingPagesThenTheLevel () {
		Game.Start("Act1_1_briefing");
		Assert.Equal("Handler", Game.Label("BriefingPage(Clone)/Title"));
		Assert.StartsWith("Evening.", Game.Label("BriefingPage(Clone)/Text"));
		// Next plus 30 frames reaches the second page, and the screen dump lists its organ2 sound.
		Game.Run("click Next", "frames 30");
		Assert.Equal("Pilot", Game.Label("BriefingPage(Clone)/Title"));
		Assert.Contains("(organ2,", Game.Screen());
		// The briefing has four pages: two more Next clicks reach the last one, and a fourth Next
		// loads the level.
		Game.Run("click Next", "click Next");
		Assert.Equal("Good luck.", Game.Label("BriefingPage(Clone)/Text"));
		Assert.Contains("scene: Act1_1", Game.Run("click Next"));
	}

	[Fact]
	public void TheMarkerPicksTheTrackWhichFadesInAndStopsWithoutOne () {
		Game.Start("MainMenu");
		// The music source sits on the cross-scene scripts object. It starts near silent and
		// rises: between 0.2 and 0.8 at 200 frames, and full at 500.
		AudioSource music = Game.Find<AudioSource>("GlobalScripts(Clone)");
		Assert.True(music.isPlaying);
		Assert.Equal("theme", music.clip.name);
		Assert.True(music.volume < 0.1f);
		Game.Run("frames 200");
		Assert.InRange(music.volume, 0.2f, 0.8f);
		Game.Run("frames 300");
		Assert.Equal(1f, music.volume);

		// the same track plays on; a new one fades in
		Game.Run("load LevelSelect");
		Assert.Equal(1f, music.volume);
		Game.Run("load Credits");
		Assert.True(music.isPlaying);
		Assert.Equal("exec", music.clip.name);
		float start = music.volume;
		Game.Run("frames 30");
		// start must be at least 0.01 below the volume 30 frames later, so the new clip started
		// low and is fading in.
		Assert.InRange(start, 0f, music.volume - 0.01f);
		// With DeleteSave loaded, no music plays at all.
		Game.Run("load DeleteSave");
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void TouchDragPansAndPinchZoomsTheCamera () {
		Game.Start("Prototype");
		Transform camera = GameObject.Find("CameraContainer").transform;
		Vector3 start = camera.position;
		// A one-finger drag of 30 pixels to the right moves the camera more than 0.5 along
		// negative x and leaves its height alone.
		Game.Run("touch 0 100 100 Began", "touch 0 130 100 Moved");
		Assert.True(camera.position.x < start.x - 0.5f);
		Assert.Equal(start.y, camera.position.y, 3);

		Vector3 panned = camera.position;
		// The second finger goes down at 200. The fingers then move from 100 apart to 200 apart
		// (50 and 250), a spread that lowers the camera by more than 0.3 with x unchanged.
		Game.Run("touch 1 200 100 Began", "touch 0 50 100 Moved 1 250 100 Moved");
		Assert.True(camera.position.y < panned.y - 0.3f);
		Assert.Equal(panned.x, camera.position.x, 3);
		// Both touches end so no finger is left down.
		Game.Run("touch 0 50 100 Ended 1 250 100 Ended");
	}

	[Fact]
	public void PrototypeTrackFliesRecyclesDiesAndRestarts () {
		Game.Start("Prototype");
		// After 60 frames the HUD texts are set, the craft has moved forward, and the first
		// section has a person and a booster at its anchors.
		Game.Run("frames 60");
		Assert.StartsWith("Speed: ", Game.Find<GUIText>("SpeedText").text);
		Assert.Equal("0", Game.Find<GUIText>("PointsText").text);
		Transform craft = GameObject.Find("Player").transform;
		Assert.True(craft.position.z > 0);
		Assert.NotNull(GameObject.Find("Section(Clone)/PersonAnchor/Person(Clone)"));
		Assert.NotNull(GameObject.Find("Section(Clone)/BoosterAnchor/Booster(Clone)"));

		// Steps 30 frames at a time until the craft passes z 1100, capped at 100 steps so a
		// stalled craft cannot loop forever. If the cap is hit, the asserts below fail.
		for (int i = 0; i < 100 && craft.position.z < 1100; i++) {
			Game.Run("frames 30");
		}
		// By then the run has ended, and exactly two sections remain, at z 1000 and 2000.
		Assert.Equal("Press SPACE to restart.", Game.Find<GUIText>("SpeedText").text);
		float[] sections = System.Array.ConvertAll(GameObject.FindObjectsOfType<Section>(), s => s.transform.position.z);
		System.Array.Sort(sections);
		Assert.Equal(new float[] { 1000, 2000 }, sections);

		// Space reloads the scene, and the new craft starts back near the origin.
		Assert.Contains("scene: Prototype", Game.Run("key Space"));
		Assert.True(GameObject.Find("Player").transform.position.z < 100);
	}
}
