// Short tests of the level system, the bosses and the presentation (and the HUD's
// buttons), each through the level scenes the player builds and typed input.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests {

	// Every live object (active or not) whose name is name.
	static List<GameObject> All (string name) {
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject go in EngineHost.Objects) {
			if (go.name == name) {
				list.Add(go);
			}
		}
		return list;
	}

	static GameObject One (string name) {
		List<GameObject> list = All(name);
		Assert.Single(list);
		return list[0];
	}

	static List<Transform> Children (Transform t) {
		List<Transform> list = new List<Transform>();
		foreach (Transform child in t) {
			list.Add(child);
		}
		return list;
	}

	static Transform Player () {
		return GameObject.FindGameObjectWithTag("Player").transform;
	}

	static Objectives Goals () {
		return Game.Find<Objectives>("CrossLevelObjects");
	}

	static string Title () {
		return Game.Find<UILabel>("ResultTitle").text;
	}

	[Fact]
	public void InfiniteLevelPlacesChunksAheadAndDestroysThemBehind () {
		Game.Start("Act1_10");
		EngineHost.Seed(1);
		// before the start only the first keepCount copies are laid at 0, 50, 100, 150
		List<float> start = new List<float>();
		foreach (GameObject go in EngineHost.Objects) {
			if (go.name.StartsWith("LevelSection") && go.name.EndsWith("(Clone)") && go.activeSelf) {
				start.Add(go.transform.position.z);
			}
		}
		start.Sort();
		Assert.Equal(new List<float> { 0, 50, 100, 150 }, start);

		Game.Run("key Space", "frames 900");
		float z = Player().position.z;
		Assert.True(z > 400, "flew " + z);
		List<float> copies = new List<float>();
		foreach (GameObject go in EngineHost.Objects) {
			if (go.name.StartsWith("LevelSection") && go.name.EndsWith("(Clone)") && go.activeSelf) {
				copies.Add(go.transform.position.z);
			}
		}
		// one just placed four sections ahead, none left more than two sections behind
		Assert.Contains(copies, c => c >= z + 100);
		Assert.DoesNotContain(copies, c => c < z - 150);
		Assert.InRange(copies.Count, 4, 7);
		// the converted originals stay hidden templates
		foreach (Transform section in One("ConvertedContainer").transform) {
			Assert.False(section.gameObject.activeSelf);
		}
	}

	[Fact]
	public void EditorActionsRestoreConvertAndEncloseTheLevel () {
		Game.Start("Act1_1");
		GameObject level = One("Level");
		Assert.False(level.activeSelf);

		Game.Run("unconvert");
		Assert.True(level.activeSelf);
		Assert.Empty(All("ConvertedContainer"));
		Assert.True(One("EndTrigger").activeSelf);

		Game.Run("convert");
		Assert.False(level.activeSelf);
		Transform converted = One("ConvertedContainer").transform;
		Assert.Equal(11, Children(converted).Count);
		Assert.True(converted.Find("LevelSection3").gameObject.activeSelf);
		Assert.False(converted.Find("LevelSection4").gameObject.activeSelf);
		// the first common person (z 30) lands in section 0, the last (z 350) in section 7
		Assert.NotNull(converted.Find("LevelSection0/PersonContainer(Clone)"));
		Assert.NotNull(converted.Find("LevelSection7/PersonContainer(Clone)"));

		Game.Run("enclose");
		Transform enclosures = One("EnclosureContainer").transform;
		Assert.Equal(11, Children(enclosures).Count);
		Assert.Equal(75f, enclosures.Find("Enclosure1").position.z);
		Assert.True(enclosures.Find("Enclosure3").gameObject.activeSelf);
		Assert.False(enclosures.Find("Enclosure4").gameObject.activeSelf);

		// the script fails on a level already converted; the player logs it and reads on
		Assert.Contains("scene: Act1_1", Game.Run("convert", "show"));
	}

	[Fact]
	public void MeetingTheQuotasSavesTheScoreAndUnlocksTheNextLevel () {
		Game.Start("Act1_1");
		Assert.Equal(0, PlayerPrefs.GetInt("levelScore0_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount0"));
		Game.Run("key Space", "frames 600");
		Assert.True(Goals().met);
		Assert.Equal(2, PlayerPrefs.GetInt("levelScore0_0"));
		Assert.Equal(2, PlayerPrefs.GetInt("unlockCount0"));
		Assert.Equal(2, SaveScript.unlockCount[0]);
	}

	[Fact]
	public void ResetKeyReloadsTheLevel () {
		Game.Start("Act1_1");
		Game.Run("key Space", "frames 300");
		Assert.True(Player().position.z > 30);
		string output = Game.Run("key Backspace");
		Assert.Contains("scene: Act1_1", output);
		Assert.True(Player().position.z < 1, "back at the start: " + Player().position.z);
		Assert.Equal(0, Goals().commonKills);
		Assert.True(Game.Find<FirstPersonController>("Player").IsPaused());
	}

	[Fact]
	public void TonyFinishesMaxedAfterThreeBreaks () {
		Game.Start("Act1_10");
		EngineHost.Seed(3);
		Game.Run("key Space", "frames 2400");
		Objectives goals = Goals();
		Assert.Equal(3, goals.breakKills);
		Assert.True(goals.bossMaxed);
		Assert.False(goals.bossMet);
		Assert.Equal("Level complete", Title());
		Assert.Equal(3, PlayerPrefs.GetInt("levelScore0_9"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockCount1"));
	}

	[Fact]
	public void FleeingCarShowsEachPersonInTurnUntilTheVip () {
		Game.Start("Act2_10");
		EngineHost.Seed(5);
		Transform car = One("ZZZFleeingCar").transform;
		Assert.False(car.Find("PersonContainer0").gameObject.activeSelf);
		Game.Run("key Space", "frames 240");
		Assert.True(car.Find("PersonContainer0").gameObject.activeSelf);
		Assert.False(car.Find("PersonContainer1").gameObject.activeSelf);
		Assert.True(car.Find("PersonContainer0").GetComponent<ObjectThrower>().isEnabled);
		Game.Run("frames 1100");
		Objectives goals = Goals();
		Assert.Equal(2, goals.commonKills);
		Assert.Equal(1, goals.vipKills);
		// the car's people are the only ones, as the boss counts exactly two common kills
		foreach (GameObject person in GameObject.FindGameObjectsWithTag("PersonContainer")) {
			Assert.Same(car, person.transform.parent);
		}
		Assert.True(goals.bossMaxed);
		Assert.Equal("Level complete", Title());
		Assert.Equal(3, PlayerPrefs.GetInt("levelScore1_9"));
	}

	[Fact]
	public void MoneyCarFallsToOneVipKillOrGetsAway () {
		Game.Start("Act3_9");
		EngineHost.Seed(7);
		Game.Run("key Space", "frames 1100");
		Assert.Equal(1, Goals().vipKills);
		Assert.True(Goals().bossMaxed);
		Assert.Equal("Level complete", Title());

		Game.Start("Act3_9");
		EngineHost.Seed(7);
		Game.Run("key Space", "hold LeftArrow", "frames 1100");
		Assert.Equal(0, Goals().vipKills);
		// the reason shows on the HUD until the results replace it
		Assert.Equal("got away", One("DeathReasonLabel").GetComponent<UILabel>().text);
		Assert.Equal("Level failed", Title());
		Assert.Equal(0, PlayerPrefs.GetInt("levelScore2_8"));
	}

	[Fact]
	public void TankRaisesTwoTrapLanesThenLosesItsShield () {
		Game.Start("Act4_8");
		EngineHost.Seed(9);
		Transform tank = One("ZZZFleeingCar").transform;
		// steered to the breakables, which stand off the centre line
		Game.Run("key Space", "hold RightArrow");
		// wait for the first pick: two lanes marked, one left open
		int open = -1, lit = 0;
		for (int f = 0; f < 600 && lit == 0; f++) {
			Game.Run("frames 1");
			for (int i = 0; i < 3; i++) {
				if (tank.Find("Column" + (i + 1) + "/FlamerContainer").gameObject.activeSelf) {
					lit++;
				} else {
					open = i;
				}
			}
		}
		Assert.Equal(2, lit);
		// then the marked lanes' traps rise, the open one stays down
		Transform[] traps = { tank.Find("Traps/Trap1"), tank.Find("Traps/Trap2"), tank.Find("Traps/Trap3") };
		for (int f = 0; f < 120 && traps[(open + 1) % 3].localPosition.y <= -3.49f; f++) {
			Game.Run("frames 1");
		}
		for (int i = 0; i < 3; i++) {
			Assert.True(i == open ? traps[i].localPosition.y < -3.49f : traps[i].localPosition.y > -3.49f, "trap " + i + " open " + open);
		}

		// the first break starts the throwers; back on the centre line the shield guards the vip
		BreakThenFlyStraight(1);
		Assert.True(tank.Find("Column1").GetComponent<ObjectThrower>().isEnabled);
		Assert.Equal(0, Goals().vipKills);

		// the second lowers it; flown straight no third breakable is taken
		Game.Run("hold RightArrow");
		BreakThenFlyStraight(2);
		Assert.Null(tank.Find("Column2/Shield"));
		Assert.Equal(2, Goals().breakKills);
		Assert.Equal(1, Goals().vipKills);
		Assert.Equal("Level complete", Title());
	}

	[Fact]
	public void ANewTrapPickWaitsUntilTheRaisedTrapsAreDown () {
		Game.Start("Act4_8");
		EngineHost.Seed(9);
		Transform tank = One("ZZZFleeingCar").transform;
		Game.Run("key Space");
		// through several picks, the trap of each unmarked lane stays down
		for (int f = 0; f < 600; f++) {
			Game.Run("frames 1");
			for (int i = 1; i <= 3; i++) {
				bool marked = tank.Find("Column" + i + "/FlamerContainer").gameObject.activeSelf;
				Assert.True(marked || tank.Find("Traps/Trap" + i).localPosition.y < -3f, "trap " + i + " frame " + f);
			}
		}
	}

	// Holds right until that many breaks, then steers back to the centre line and flies on.
	static void BreakThenFlyStraight (int breaks) {
		for (int f = 0; f < 900 && Goals().breakKills < breaks; f++) {
			Game.Run("frames 1");
		}
		Game.Run("release RightArrow", "hold LeftArrow", "frames 54", "release LeftArrow", "frames 700");
	}

	[Fact]
	public void ObstacleSoundFollowsSpeedAndPausesWithFocus () {
		Game.Start("Act1_1");
		Game.Run("key Space", "frames 200");
		AudioSource hum = null;
		foreach (GameObject wall in All("Wall(Clone)")) {
			if (wall.activeInHierarchy) {
				hum = wall.GetComponent<AudioSource>();
			}
		}
		Assert.True(hum.isPlaying);
		float speed = Player().GetComponent<Rigidbody>().velocity.z;
		Assert.Equal(speed / 40f, hum.volume, 3);
		Assert.InRange(hum.volume, 0.1f, 1f);

		Game.Run("focus off");
		Assert.False(hum.isPlaying);
		Game.Run("focus on");
		Assert.True(hum.isPlaying);
	}

	[Fact]
	public void CameraShadowBillboardAnchorsAndViewportFollowTheirTargets () {
		Game.Start("Act1_1");
		// the scrolling sign moves its texture, as inspect shows
		string sign = Game.Run("key Space", "frames 30", "inspect ScrollingSign");
		Assert.Contains("_MainTex=(0, -", sign);
		Assert.NotEqual(sign, Game.Run("frames 1", "inspect ScrollingSign"));
		Game.Run("frames 369");
		Vector3 p = Player().position;
		Assert.True(p.z > 50);
		Vector3 cam = One("MainCamera").transform.position;
		Assert.Equal(p.z - 7, cam.z, 3);
		Assert.Equal(p.y + 2, cam.y, 3);
		Vector3 shadow = One("PlayerShadow").transform.position;
		Assert.Equal(new Vector3(p.x, 0, p.z).ToString(), shadow.ToString());

		// the billboard turned once toward (0, 0, 3)
		Transform board = Game.Find<Transform>("Billboard(Clone)");
		Vector3 toward = (new Vector3(0, 0, 3) - board.position).normalized;
		Assert.True(Vector3.Dot(board.forward, toward) > 0.999f);

		// the shadow's fading colour, as inspect shows
		Assert.Contains("color=" + Game.Find<Renderer>("Shadow").material.color, Game.Run("inspect Shadow"));

		// the viewport camera covers the box between its corners (ortho size 1 on 800x600)
		Camera view = Game.Find<Camera>("ViewportCamera");
		Assert.Equal(0.3125f, view.rect.x, 3);
		Assert.Equal(0.25f, view.rect.y, 3);
		Assert.Equal(0.5f, view.orthographicSize, 3);

		// the speed bar fills in proportion to forward speed (its 64 wide inset at full speed 40), no further
		float speed = Player().GetComponent<Rigidbody>().velocity.z;
		Assert.Equal(64 * Mathf.Clamp(speed / 40, 0f, 1f), Game.Find<GUITexture>("SpeedFill").pixelInset.width, 2);

		float gui = One("GUICamera").transform.position.x;
		Assert.Equal(4f / 3, One("AnchorTR").transform.position.x - gui, 3);
		Game.Run("screen 1200 600");
		Assert.Equal(2f, One("AnchorTR").transform.position.x - gui, 3);
	}

	[Fact]
	public void HudButtonsTapSlowmoAndRestartAndTheMouseFindsTheSlowmoButton () {
		Game.Start("Act1_1");
		Game.Run("key Space", "frames 700");
		FirstPersonController fpc = Game.Find<FirstPersonController>("Player");
		Assert.False(fpc.IsSlowmo());
		Game.Run("touch 0 700 90 Began", "touch 0 700 90 Ended");
		Assert.True(fpc.IsSlowmo());
		Assert.True(Time.timeScale < 0.5f);

		List<string> log = new List<string>();
		Action<string> listen = line => log.Add(line);
		EngineHost.Log += listen;
		try {
			Game.Run("mouse 400 300");
		} finally {
			EngineHost.Log -= listen;
		}
		Assert.Contains("mouse is down", log);

		Assert.Contains("scene: Act1_1", Game.Run("touch 1 100 90 Began", "touch 1 100 90 Ended"));
		Assert.True(Player().position.z < 1);
	}
}
