// Short tests of play in a fixed level, each through the level
// scene the player builds and the keys, clicks and frames a user gives.
using UnityEngine;
using Xunit;

public class PlayTests {

	/// <summary>
	/// Looked up on each read, so a restart's new player is found.
	/// </summary>
	static FirstPersonController Fpc {
		get { return Game.Find<FirstPersonController>("Player"); }
	}

	static Objectives Goals {
		get { return GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>(); }
	}

	static HUDController Hud {
		get { return Game.Find<HUDController>("GUIContainer"); }
	}

	static bool Playing (string name) {
		// Reads the AudioSource on the named object.
		return GameObject.Find(name).audio.isPlaying;
	}

	[Fact]
	public void ObjectivePanelListsTheQuotasAndReturnStartsTheSlowedShot () {
		Game.Start("Act1_1");
		// Two frames let the objective panel fill before the screen dump is read.
		Game.Run("frames 2");
		string screen = Game.Screen();
		Assert.Contains("ObjectiveDescription: Act 1, level 1: hit the marked people", screen);
		// The line ending is matched with \r stripped, so the count is exactly 2 and not the start
		// of a longer number.
		Assert.Contains("ObjectiveGrid/Thumb(Clone)/Count: 2\n", screen.Replace("\r", ""));
		Assert.Contains("ObjectiveGrid/Thumb(Clone)/MaxCount: max 4", screen);
		Assert.Contains("ObjectiveGrid/Thumb(Clone)/MaxCount: max 3", screen);
		// Before the start, the level is paused at time scale 0, with the HUD hidden and no star
		// earned.
		Assert.Equal(Hud.noStar, Game.Find<UISprite>("Objective_Star").color);
		Assert.False(Hud.hudPanel.activeSelf);
		Assert.True(Fpc.IsPaused());
		Assert.Equal(0f, Time.timeScale);

		// Return closes the objective panel, plays the gun barrel sound and starts the level at
		// time scale 0.1.
		Game.Run("key Return");
		Assert.True(Hud.hudPanel.activeSelf);
		Assert.False(Hud.objectivePanel.activeSelf);
		Assert.True(Playing("GunBarrel/Sound"));
		Assert.False(Fpc.IsPaused());
		Assert.Equal(0.1f, Time.timeScale, 3);

		// Within 200 frames time is back to 1 and the craft is 10 to 40 units in.
		Game.Run("frames 200");
		Assert.Equal(1f, Time.timeScale, 3);
		Assert.InRange(Fpc.transform.position.z, 10f, 40f);
	}

	[Fact]
	public void CraftFliesForwardHoversAndSteersToTheLaneEdge () {
		Game.Fired("Act1_1", 200);
		// The craft flies at 20 along z, hovers between 0.5 and 1.7 and starts centred.
		Vector3 v = Fpc.rigidbody.velocity;
		Assert.Equal(20f, v.z, 1);
		Assert.InRange(Fpc.transform.position.y, 0.5f, 1.7f);
		Assert.Equal(0f, Fpc.transform.position.x, 3);

		// Holding right gives a sideways speed of 5. 60 frames later the craft holds at x 4.5, the
		// lane edge, though the key is still down.
		Game.Run("hold RightArrow", "frames 20");
		Assert.Equal(5f, Fpc.rigidbody.velocity.x, 2);
		Game.Run("frames 60");
		Assert.Equal(4.5f, Fpc.transform.position.x, 3);
		// Steering back left for 30 frames brings the craft inside the lane again, with no death.
		Game.Run("release RightArrow", "hold LeftArrow", "frames 30");
		Assert.InRange(Fpc.transform.position.x, 1f, 4f);
		Assert.False(Fpc.IsDead());
	}

	[Fact]
	public void SectionsAheadAppearAndThoseBehindGo () {
		Game.Start("Act1_1");
		// The section and enclosure arrays are read before firing, so the same objects are checked
		// after the craft has moved.
		LevelConverter converter = Game.Find<LevelConverter>("EditorScript");
		GameObject[] sects = converter.sects;
		GameObject[] enclosures = converter.enclosures;
		Game.Run("frames 2");
		// At the start, sections up to index 3 are on and those further ahead are off.
		Assert.True(sects[3].activeSelf);
		Assert.False(sects[4].activeSelf);
		Assert.False(sects[5].activeSelf);
		Assert.False(enclosures[5].activeSelf);

		Game.Run("click Fire", "frames 495");
		// 140 to 166 units in, sections 4 and 5 have appeared while 6 waits. Section 0 is
		// destroyed, and Unity's == counts a destroyed object as null, which a plain reference
		// check like Assert.Null does not.
		Assert.InRange(Fpc.transform.position.z, 140f, 166f);
		Assert.True(sects[4].activeSelf);
		Assert.True(sects[5].activeSelf);
		Assert.False(sects[6].activeSelf);
		Assert.True(sects[0] == null);
		Assert.True(sects[1] != null);
		Assert.True(enclosures[5].activeSelf);
	}

	[Fact]
	public void HittingPeopleScoresWithTimeAndAPedEndsTheRun () {
		Game.Fired("Act1_1", 240);
		// One common person has been hit, for one point and a splat on the ragdoll.
		Assert.Equal(1, Goals.commonKills);
		Assert.Equal(1, Fpc.points);
		Assert.Contains("Person_Ragdoll(Clone)(splat,", Game.Screen());
		// without the bonus the time left and the time flown add up to the 12 s given
		Assert.True(Fpc.timeRemaining + Fpc.elapsedTime > 12.5f);

		Game.Run("hold RightArrow", "frames 220");
		// Steering right into a pedestrian ends the run as innocent, and that hit does not add a
		// common kill.
		Assert.True(Fpc.IsDead());
		Assert.Equal("innocent", Game.Label("DeathReasonLabel"));
		Assert.Equal(1, Goals.commonKills);
	}

	[Fact]
	public void ABreakableScoresAndABombBurnsTheCraft () {
		Game.Fired("Act1_1", 310);
		// The breakable counts once and leaves its particles.
		Assert.Equal(1, Goals.breakKills);
		Assert.NotNull(GameObject.Find("BreakParticles(Clone)"));
		Assert.False(Fpc.IsDead());

		// The bomb then kills: the craft's renderer goes off, the flamer screen effect shows and
		// the reason label stays empty.
		Game.Run("frames 90", "hold LeftArrow", "frames 150");
		Assert.True(Fpc.IsDead());
		Assert.Equal(1, Goals.breakKills);
		Assert.NotNull(GameObject.Find("Pop(Clone)"));
		Assert.False(Fpc.renderer.enabled);
		Assert.True(GameObject.Find("FlamerScreenEffect").activeSelf);
		Assert.Equal("", Game.Label("DeathReasonLabel"));
	}

	[Fact]
	public void BoosterLifterFlamerAndFlipperActOnTheCraft () {
		Game.Fired("Act1_1", 350);
		// The booster lifts forward speed from 20 to over 35 within 60 frames.
		Assert.Equal(20f, Fpc.rigidbody.velocity.z, 1);
		Game.Run("frames 60");
		Assert.True(Fpc.rigidbody.velocity.z > 35f);

		Game.Run("frames 80");
		// The lifter raises the craft more than 0.2 over 50 frames.
		float y = Fpc.transform.position.y;
		Game.Run("frames 50");
		Assert.True(Fpc.transform.position.y > y + 0.2f);

		Assert.NotNull(GameObject.Find("FlamerScreenEffect"));
		Assert.True(Playing("FlamerScreenEffect"));

		Game.Run("frames 45");
		Assert.NotNull(GameObject.Find("FlipperScreenParticles"));
		float x = Fpc.transform.position.x;
		// With the flipper on, holding right moves the craft left by over 0.5.
		Game.Run("hold RightArrow", "frames 20");
		Assert.True(Fpc.transform.position.x < x - 0.5f);
		// 200 frames later, both screen effects are gone.
		Game.Run("release RightArrow", "frames 200");
		Assert.Null(GameObject.Find("FlipperScreenParticles"));
		Assert.Null(GameObject.Find("FlamerScreenEffect"));
	}

	[Fact]
	public void TheTripperStartsTheMotorsAndTheThrower () {
		Game.Fired("Act1_1", 2);
		EngineHost.Seed(3);
		Game.Run("frames 600");
		Transform thrower = GameObject.Find("ThrowerMotor(Clone)/MovingContainer").transform;
		Transform slider = GameObject.Find("SliderMotor(Clone)/MovingContainer").transform;
		Transform spinner = GameObject.Find("SpinnerMotor(Clone)/MovingContainer").transform;
		// Before the tripper acts, the thrower and slider sit at their start places.
		Assert.Equal(-4.5f, thrower.localPosition.x, 3);
		Assert.Equal(2f, slider.localPosition.x, 3);

		// 60 frames later all three motors have moved, and either a crate or the bomb objective is
		// present.
		Game.Run("frames 60");
		Assert.True(thrower.localPosition.x > -4.5f);
		Assert.True(slider.localPosition.x > 2f);
		Assert.True(spinner.localRotation.eulerAngles.y > 1f);
		Assert.True(GameObject.Find("Crate(Clone)") != null || GameObject.Find("BombObjective") != null);

		Game.Run("frames 60");
		// Another 60 frames bring the slider to its far end, 4.5.
		Assert.Equal(4.5f, slider.localPosition.x, 3);
	}

	[Fact]
	public void SelectSlowsTimeOnAFullChargeThenItDrainsAndRefills () {
		Game.Fired("Act1_1", 650);
		// A charge of 4 is the full gauge.
		Assert.Equal(4f, Fpc.GetSlowmoCharge(), 3);
		// Space starts slow motion: the time scale and the obstacle's sound pitch both drop to
		// 0.2.
		Game.Run("key Space");
		Assert.True(Fpc.IsSlowmo());
		Assert.Equal(0.2f, Time.timeScale, 3);
		Assert.Equal(0.2f, GameObject.FindGameObjectWithTag("Obstacle").audio.pitch, 3);

		Game.Run("frames 120");
		// 120 frames drain 2 of the 4, so the charge would run out after 240 frames. By 320, slow
		// motion has ended, time is back to 1 and a little charge has refilled.
		Assert.Equal(2f, Fpc.GetSlowmoCharge(), 1);
		Game.Run("frames 200");
		Assert.False(Fpc.IsSlowmo());
		Assert.Equal(1f, Time.timeScale, 3);
		Assert.InRange(Fpc.GetSlowmoCharge(), 0.01f, 1f);
	}

	[Fact]
	public void HudShowsTheTimerInHundredthsTheKillsAndTheGauge () {
		Game.Fired("Act1_1", 250);
		float t = Fpc.timeRemaining;
		// The timer splits into whole seconds and truncated hundredths with two digits. For
		// example, 7.386 shows 7 and 38, and 7.05 shows 7 and 05.
		Assert.Equal(((int)t).ToString(), Game.Label("TimerText"));
		Assert.Equal(((int)((t - (int)t) * 100)).ToString("00"), Game.Label("TimerTextMilli"));
		System.Collections.Generic.List<string> counts = new System.Collections.Generic.List<string>();
		// The points grid has one count per thumb, in order: one kill in the first and none in the
		// others.
		foreach (Transform thumb in GameObject.Find("PointsGrid").transform) {
			counts.Add(thumb.Find("Count").GetComponent<UILabel>().text);
		}
		Assert.Equal(new[] { "1", "0", "0" }, counts);
		float fill = Game.Find<UISprite>("SlowmoCooldownFill").fillAmount;
		// The fill is 1 - charge / 4, so a charge of 1 fills 0.75. The checked range means the
		// charge is between 0.04 and 2.
		Assert.Equal(1f - Fpc.GetSlowmoCharge() / 4f, fill, 3);
		Assert.InRange(fill, 0.5f, 0.99f);
		// The low-time label stays hidden while plenty of time is left.
		Assert.Null(GameObject.Find("TimerLowText"));
	}

	[Fact]
	public void PauseFreezesPlayAndItsMenuResumesRestartsOrLeaves () {
		Game.Fired("Act1_1", 200);
		Assert.True(Playing("Wall(Clone)"));
		// Escape pauses: the pause panel comes up, the HUD goes, the time scale drops to 0 and the
		// wall's sound stops.
		Game.Run("key Escape");
		Assert.True(Hud.pausePanel.activeSelf);
		Assert.False(Hud.hudPanel.activeSelf);
		Assert.True(Fpc.IsPaused());
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Playing("Wall(Clone)"));
		float z = Fpc.transform.position.z;
		// At time scale 0, 60 frames leave the position exactly as it was.
		Game.Run("frames 60");
		Assert.Equal(z, Fpc.transform.position.z);

		// a fire button selects where key navigation starts; the first arrow leads to Resume
		Game.Run("key LeftControl", "key DownArrow");
		Assert.Equal("Pause_Resume", UICamera.selectedObject.name);
		// Resume, after two frames, brings back the HUD, time, sound and movement.
		Game.Run("key Space", "frames 2");
		Assert.False(Hud.pausePanel.activeSelf);
		Assert.True(Hud.hudPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Playing("Wall(Clone)"));
		Assert.True(Fpc.transform.position.z > z);

		Game.Run("key Escape");
		// Restart reloads the level at its objective panel, with the craft back at z 0.
		Assert.Contains("scene: Act1_1", Game.Run("click Pause_Restart"));
		Assert.True(Hud.objectivePanel.activeSelf);
		Assert.Equal(0f, Fpc.transform.position.z, 3);
		// The level has to be fired and paused again before the main menu button is reached.
		Game.Run("click Fire", "frames 5", "key Escape");
		Assert.Contains("scene: MainMenu", Game.Run("click Pause_MainMenu"));
	}

	[Fact]
	public void TheEndTriggerShowsTheResultsAndContinueLoadsTheNextLevel () {
		Game.Fired("Act1_1", 900);
		// The end trigger counts as a death with the reason end. The camera stops following and
		// stays in mode 0.
		Assert.True(Fpc.IsDead());
		Assert.Equal("end", Game.Label("DeathReasonLabel"));
		PlayerCamera cam = Game.Find<PlayerCamera>("MainCamera");
		Assert.False(cam.isFollowing);
		Assert.Equal(0, cam.mode);
		// the finished run's timer stops, so it can't run out into a second ending
		float t = Fpc.timeRemaining;
		Game.Run("frames 200");
		Assert.Equal(t, Fpc.timeRemaining);
		// Once the results show, they report a completed level, the met quota, the grid entry 3/2
		// and no star, and Continue leads to Act1_2.
		Assert.True(Hud.resultPanel.activeSelf);
		Assert.False(Hud.hudPanel.activeSelf);
		Assert.Equal("Level complete", Game.Label("ResultTitle"));
		Assert.Equal("The quota is met.", Game.Label("ResultDescription"));
		Assert.Contains("ResultGrid/Thumb(Clone)/Count: 3/2", Game.Screen());
		Assert.Equal(Hud.noStar, Game.Find<UISprite>("Result_Star").color);
		Assert.True(Game.Find<UIButton>("Result_Continue").isEnabled);
		Assert.Contains("scene: Act1_2", Game.Run("click Result_Continue"));
	}
}
