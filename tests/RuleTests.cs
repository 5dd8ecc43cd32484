// The rules the menus rest on: the briefing's marks, the option sequences, the finger states,
// the level grid from a save and the music's marker, fade and stop.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests {

	static string Page (string part) {
		foreach (GameObject go in EngineHost.Objects) {
			if (go.name == "BriefingPage(Clone)" && go.activeInHierarchy) {
				return go.transform.Find(part).GetComponent<UILabel>().text;
			}
		}
		return null;
	}

	static string Face () {
		return Game.Find<UISprite>("BriefingPage(Clone)/FaceSprite").spriteName;
	}

	// Act1_1's text: # and @ give the first page's name and face, = and % change them from the
	// second on, - starts a page, plain lines continue it, > adds a blank line, / lines are notes.
	[Fact]
	public void BriefingMarksBuildThePages () {
		Game.Start("Act1_1_briefing");
		int pages = 0;
		foreach (Transform page in GameObject.Find("BriefingContainer").transform) {
			pages++;
		}
		Assert.Equal(4, pages);
		Assert.Equal("Handler", Page("Title"));
		Assert.Equal("face_handler", Face());
		Assert.Equal("Evening. Your first job starts tonight.\nThe street below is full of people.\n\nOnly the marked ones are your business.", Page("Text"));
		Game.Run("click Next");
		Assert.Equal("Pilot", Page("Title"));
		Assert.Equal("face_pilot", Face());
		Assert.Equal("I will fire you out of the barrel as soon as you say so.\nSteer with the arrows, and mind the ground.", Page("Text"));
		Game.Run("click Next");
		Assert.Equal("Handler", Page("Title"));
		Assert.Equal("Hit the marked ones, spare everyone else, and beat the clock.", Page("Text"));
		Game.Run("click Next");
		Assert.Equal("Handler", Page("Title"));
		Assert.Equal("face_handler", Face());
	}

	// { marks the page after it: Skip jumps there, and with no mark left Skip loads the level.
	[Fact]
	public void SkipGoesToTheNextMarkedPageThenToTheLevel () {
		Game.Start("Act1_1_briefing");
		Game.Run("click Next", "click Skip");
		Assert.StartsWith("Hit the marked ones", Page("Text"));
		Assert.Contains("scene: Act1_1", Game.Run("click Skip"));
	}

	// Plain lines after the last page go on with it and add no page after it.
	[Fact]
	public void TheLastPagesPlainLinesAddNoPage () {
		Game.Start("Credits_briefing");
		Game.Run("click Next", "click Next");
		Assert.Equal("Thank you for playing.\nSee you on the next job.", Page("Text"));
		Assert.Contains("scene: Credits", Game.Run("click Next"));
	}

	// ~ before the first page cues the music at once.
	[Fact]
	public void AMusicCueBeforeTheFirstPagePlaysAtStart () {
		Game.Start("Credits_briefing");
		Game.Run("frames 30");
		AudioSource music = Game.Find<AudioSource>("GlobalScripts(Clone)");
		Assert.True(music.isPlaying);
		Assert.Equal("organ2", music.clip.name);
	}

	// The menu's track runs on into a briefing (its marker does not switch tracks) until the cue
	// of a later page stops it and, after a delay, starts the cued track from silence.
	[Fact]
	public void ABriefingKeepsTheRunningTrackUntilItsCue () {
		Game.Start("MainMenu");
		AudioSource music = Game.Find<AudioSource>("GlobalScripts(Clone)");
		Game.Run("frames 450", "load Act1_1_briefing", "frames 10");
		Assert.True(music.isPlaying);
		Assert.Equal("theme", music.clip.name);
		Game.Run("click Next");
		Assert.False(music.isPlaying);
		Game.Run("frames 30");
		Assert.Equal("organ2", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.True(music.volume < 0.2f);
	}

	// Coming back to a marker after a scene without one plays the track again from silence.
	[Fact]
	public void MusicStoppedByAMarkerlessSceneRestartsWithAFreshFade () {
		Game.Start("Credits");
		AudioSource music = Game.Find<AudioSource>("GlobalScripts(Clone)");
		Game.Run("frames 490");
		Assert.Equal(1f, music.volume);
		Game.Run("load DeleteSave", "frames 5");
		Assert.False(music.isPlaying);
		Game.Run("load MainMenu");
		Assert.True(music.isPlaying);
		Assert.Equal("theme", music.clip.name);
		Assert.True(music.volume < 0.1f);
	}

	const string K = "BloodOption", S = "AudioOption", T = "ThugOption";

	// Seeded progress 10,5,3,2 in act 3; each sequence sets its own (the act 1 one is tested in MenuTests),
	// or a wrong one keeps it.
	[Theory]
	[InlineData("KSTTSSK", new[] { 10, 10, 1, 0 }, 2)]
	[InlineData("KSTTSSSK", new[] { 10, 10, 9, 1 }, 3)]
	[InlineData("KSTTSSSSK", new[] { 10, 10, 9, 8 }, 3)]
	[InlineData("KSTTKSKS", new[] { 1, 0, 0, 0 }, 0)]
	[InlineData("KSTTSTK", null, 2)]
	public void OptionSequencesSetProgressAndReloadOrDoNothing (string sequence, int[] unlocks, int zone) {
		string path = Game.SaveWith(("unlockCount0", 10), ("unlockCount1", 5), ("unlockCount2", 3),
			("unlockCount3", 2), ("currentZone", 2));
		Game.Start("MainMenu", path);
		List<string> clicks = new List<string> { "click Options" };
		foreach (char c in sequence) {
			clicks.Add("click " + (c == 'K' ? K : c == 'S' ? S : T));
		}
		string output = Game.Run(clicks.ToArray());

		int[] expected = unlocks ?? new[] { 10, 5, 3, 2 };
		for (int a = 0; a < 4; a++) {
			Assert.Equal(expected[a], PlayerPrefs.GetInt("unlockCount" + a));
		}
		Assert.Equal(zone, PlayerPrefs.GetInt("currentZone"));
		if (unlocks == null) {
			Assert.DoesNotContain("scene:", output);
			Assert.True(MenuTests.Active("OptionsContainer"));
		} else {
			Assert.Contains("scene: MainMenu", output);
			Assert.Equal(0, PlayerPrefs.GetInt("kidBlood"));
			Assert.Equal(1, PlayerPrefs.GetInt("audioEnabled"));
			Assert.Equal(0, PlayerPrefs.GetInt("thugMode"));
			Assert.Equal(1, AudioListener.volume);
		}
	}

	static AndroidTouch Touch () {
		return Game.Find<AndroidTouch>("TouchLook");
	}

	// A finger is down on its first frame, held after, up on its last, then gone.
	[Fact]
	public void AFingerGoesDownHeldUpThenGone () {
		Game.Start("Prototype");
		Game.Run("touch 3 40 50 Began");
		Assert.Equal("down", Touch().fingers[3].state);
		Assert.True(Touch().IsDown());
		Assert.Equal(3, Touch().lastFinger);
		Game.Run("frames 1");
		Assert.Equal("held", Touch().fingers[3].state);
		Assert.False(Touch().IsDown());
		Assert.True(Touch().IsHeld());
		Game.Run("touch 3 40 50 Ended");
		Assert.Equal("up", Touch().fingers[3].state);
		Assert.True(Touch().IsUp());
		Assert.False(Touch().IsHeld());
		Game.Run("frames 1");
		Assert.False(Touch().HasFinger(3));
		Assert.False(Touch().HasPress());
	}

	// A finger that moves little is a tap on its release; one that moves farther is a drag.
	[Theory]
	[InlineData(6, true)]
	[InlineData(-20, false)]
	public void ASmallMoveIsATapALongerOneADrag (int dx, bool tapped) {
		Game.Start("Prototype");
		Game.Run("touch 0 200 100 Began", "touch 0 " + (200 + dx) + " 100 Moved");
		Assert.Equal(dx > 0, Touch().GetDrag().x < 0);
		Game.Run("touch 0 " + (200 + dx) + " 100 Ended");
		Assert.Equal(tapped, Touch().IsTapped());
		Assert.Equal(200 + dx, Touch().GetTapPosition().x);
		Game.Run("frames 1");
		Assert.False(Touch().IsTapped());
	}

	// A second finger turns a touch into a pinch: spreading zooms in (negative), closing zooms out,
	// the pinch ends when a finger lifts, and the first finger's release is no tap.
	[Fact]
	public void ASecondFingerPinchesAndCancelsTheTap () {
		Game.Start("Prototype");
		Game.Run("touch 0 100 100 Began", "touch 1 200 100 Began");
		Assert.True(Touch().IsZooming());
		Game.Run("touch 0 50 100 Moved 1 250 100 Moved");
		Assert.True(Touch().GetZoom() < 0);
		Assert.Equal(0, Touch().GetDrag().x);
		Game.Run("touch 0 100 100 Moved 1 200 100 Moved");
		Assert.True(Touch().GetZoom() > 0);
		Game.Run("touch 1 200 100 Ended");
		Assert.False(Touch().IsZooming());
		Game.Run("touch 0 100 100 Ended");
		Assert.False(Touch().IsTapped());
	}

	// Each act's grid: its levels, the open ones from unlockCount, gold only for a score of 3.
	[Fact]
	public void LevelGridsTakeLocksAndGoldStarsFromTheSave () {
		string path = Game.SaveWith(("unlockCount0", 10), ("unlockCount1", 2), ("levelScore0_9", 3),
			("levelScore1_0", 2), ("levelScore1_1", 3));
		Game.Start("LevelSelect", path);
		Game.Run("click ActLabel2");
		Color gold = new Color(1, 0.8f, 0, 1), none = new Color(0.3f, 0.3f, 0.3f, 1);
		int[] counts = { 10, 10, 9, 8 };
		for (int a = 1; a <= 4; a++) {
			Assert.Equal(counts[a - 1], MenuTests.Items(a).Length);
		}
		Transform[] act1 = MenuTests.Items(1), act2 = MenuTests.Items(2), act3 = MenuTests.Items(3);
		Assert.Equal(0, act1[9].Find("Lock").GetComponent<UISprite>().alpha);
		Assert.Equal(gold, act1[9].Find("Star").GetComponent<UISprite>().color);
		Assert.Equal(none, act1[8].Find("Star").GetComponent<UISprite>().color);
		Assert.True(act2[1].GetComponent<UIButton>().enabled);
		Assert.Equal(none, act2[0].Find("Star").GetComponent<UISprite>().color);
		Assert.Equal(gold, act2[1].Find("Star").GetComponent<UISprite>().color);
		Assert.NotEqual(0, act2[2].Find("Lock").GetComponent<UISprite>().alpha);
		Assert.False(act2[2].GetComponent<UIButton>().enabled);
		Assert.NotEqual(0, act3[0].Find("Lock").GetComponent<UISprite>().alpha);
		Assert.Equal("3", act2[2].Find("Label").GetComponent<UILabel>().text);

		Assert.DoesNotContain("scene:", Game.Run("click Act2/LevelItem(Clone) 3"));
		Assert.Contains("scene: Act2_2", Game.Run("load LevelSelect", "click ActLabel2", "click Act2/LevelItem(Clone) 2"));
	}

	// Fire selects the grid's start, and the up/down arrows move between acts, each showing its grid.
	[Fact]
	public void KeysMoveBetweenActsAndShowTheirGrids () {
		Game.Start("LevelSelect");
		Game.Run("key LeftControl");
		Assert.Equal("LevelSelectTemp", UICamera.selectedObject.name);
		Game.Run("key DownArrow");
		Assert.Equal("ActLabel1", UICamera.selectedObject.name);
		Assert.True(MenuTests.Active("Acts/Act1"));
		Game.Run("key DownArrow");
		Assert.True(MenuTests.Active("Acts/Act2"));
		Assert.False(MenuTests.Active("Acts/Act1"));
		Assert.Equal("scroll_bar_fg", Game.Find<UISprite>("ActLabel2/ActLabelBG").spriteName);
		// the same on a tall screen, where the wide panel is hidden
		Game.Run("screen 600 800", "key UpArrow");
		Assert.True(MenuTests.Active("Acts/Act1"));
	}

	// With nothing selected a click takes the last hit: an act label shows its grid, an item loads.
	[Fact]
	public void WithNothingSelectedAClickTakesTheLastHit () {
		Game.Start("LevelSelect");
		LevelSelect ls = Game.Find<LevelSelect>("LevelSelect");
		UICamera.lastHit.collider = GameObject.Find("ActLabel3").GetComponent<Collider>();
		UICamera.selectedObject = null;
		ls.ActClicked();
		Assert.True(MenuTests.Active("Acts/Act3"));
		UICamera.lastHit.collider = MenuTests.Items(1)[0].GetComponent<Collider>();
		ls.LevelItemClicked();
		Assert.Contains("scene: Act1_1_briefing", Game.Run("frames 1"));
	}
}
