// The rules play rests on: how a run ends and what the HUD and results show for each death reason
// (FirstPersonController.SetDead), ObjectMotor's end actions, and where Continue leads
// (ResultPanelController).
using UnityEngine;
using Xunit;

public class PlayRuleTests {

	/// <summary>
	/// Looked up on each read, so after a scene load it gives the new scene's player, not the
	/// destroyed one.
	/// </summary>
	static FirstPersonController Fpc {
		get { return Game.Find<FirstPersonController>("Player"); }
	}

	static HUDController Hud {
		get { return Game.Find<HUDController>("GUIContainer"); }
	}

	// Steps a frame at a time until the condition holds (at most limit frames).
	static void Until (System.Func<bool> condition, int limit) {
		// The condition is checked before each frame, so no frame runs if it already holds. The
		// final assert fails the test when the limit runs out first.
		for (int i = 0; i < limit && !condition(); i++) {
			Game.Run("frames 1");
		}
		Assert.True(condition());
	}

	// ---- death reasons ----

	[Fact]
	public void TimeRunningOutShowsTheLowTimeLabelThenEndsTheRunWithTime () {
		// steered to x -2, clear of every person, breakable, pickup and wall
		Game.Fired("Act1_1", 130);
		// 40 frames of left steer carry the craft to x -2. It then flies straight for 540 frames,
		// so the timer nears zero.
		Game.Run("hold LeftArrow", "frames 40", "release LeftArrow", "frames 540");
		Assert.Equal(-2f, Fpc.transform.position.x, 1);
		float t = Fpc.timeRemaining;
		Assert.InRange(t, 1f, 3f);
		string low = Game.Label("TimerLowText");
		// With 1 to 3 seconds left, the low-time label has one digit, a point and two decimals,
		// e.g. "2.34".
		Assert.Equal(4, low.Length);
		// Parsed with the invariant culture so the point reads as a decimal mark. The label sits
		// at most 0.011 below the timer and never above it, so the hundredths are cut off rather
		// than rounded up; e.g. 2.347 shows 2.34.
		Assert.InRange(float.Parse(low, System.Globalization.CultureInfo.InvariantCulture), t - 0.011f, t);
		Assert.False(Fpc.IsDead());

		Until(() => Fpc.IsDead(), 200);
		// One more frame lets the HUD take on the death: reason time, timer 0, low-time label
		// gone, and the camera kept in its normal mode 0.
		Game.Run("frames 1");
		Assert.Equal("time", Game.Label("DeathReasonLabel"));
		Assert.Equal("0", Game.Label("TimerText"));
		Assert.Null(GameObject.Find("TimerLowText"));
		Assert.Equal(0, Game.Find<PlayerCamera>("MainCamera").mode);
		// Running out of time fails the level and leaves Continue disabled.
		Game.Run("frames 200");
		Assert.Equal("Level failed", Game.Label("ResultTitle"));
		Assert.False(Game.Find<UIButton>("Result_Continue").isEnabled);
	}

	[Fact]
	public void StoppingAtAWallEndsTheRunOnlyAfterTheHaltDuration () {
		Game.Fired("Act1_1", 2);
		// Held left from the start, the craft ends up stopped against a wall.
		Game.Run("hold LeftArrow");
		Until(() => Fpc.rigidbody.velocity.z < 5f, 600);
		// Death comes between 50 and 70 frames after the speed drops under 5, so a brief stop
		// alone does not end the run.
		Game.Run("frames 50");
		Assert.False(Fpc.IsDead());
		Game.Run("frames 20");
		Assert.True(Fpc.IsDead());
		Assert.Equal("stopped", Game.Label("DeathReasonLabel"));
		Assert.Equal(0, Game.Find<PlayerCamera>("MainCamera").mode);
	}

	[Fact]
	public void AFlappyHaltAfterRegainingSpeedGetsOnlyTheShortAllowanceAgain () {
		Game.Fired("Leaderboard Level", 200);
		// The craft goes slow, fast, then slow, for 10 frames each. The last slow stretch lasts
		// only 25 frames before death, under the 50 a first stop at a wall survives, so regaining
		// speed does not grant the full allowance again.
		foreach (float z in new[] { 2f, 20f, 2f }) {
			Fpc.rigidbody.velocity = new Vector3(0, 0, z);
			Game.Run("frames 10");
		}
		Game.Run("frames 15");
		Assert.True(Fpc.IsDead());
		Assert.Equal("stopped", Game.Label("DeathReasonLabel"));
	}

	[Fact]
	public void TouchingTheGroundCrashesTheCraft () {
		Game.Fired("Act1_1", 200);
		Assert.False(Fpc.audio.isPlaying);
		// Height 0.14 puts the craft on the ground. One frame is enough for the crash, which also
		// starts the craft's sound.
		Fpc.transform.position = new Vector3(0, 0.14f, Fpc.transform.position.z);
		Game.Run("frames 1");
		Assert.True(Fpc.IsDead());
		Assert.True(Fpc.audio.isPlaying);
		Assert.Equal("grounded", Game.Label("DeathReasonLabel"));
		Assert.Equal(0, Game.Find<PlayerCamera>("MainCamera").mode);
	}

	[Fact]
	public void ABombKillsTheCraftWhereNoEffectCameraIs () {
		Game.Fired("Act1_1", 310);
		Object.Destroy(GameObject.Find("EffectCamera"));
		// the bomb set up again with no effect camera in the cross-level objects
		Game.Run("frames 1");
		GameObject bomb = GameObject.Find("Bomb(Clone)");
		Object.Instantiate(bomb, bomb.transform.position, bomb.transform.rotation);
		Object.Destroy(bomb);
		// These are the same steps as the breakable-and-bomb play test. The bomb still kills and
		// pops, and the reason label stays empty.
		Game.Run("frames 90", "hold LeftArrow", "frames 150");
		Assert.True(Fpc.IsDead());
		Assert.NotNull(GameObject.Find("Pop(Clone)"));
		Assert.Equal("", Game.Label("DeathReasonLabel"));
	}

	[Fact]
	public void AnInnocentEndsTheRunWithAnOrbitAndOnlyRestartLeadsOn () {
		Game.Fired("Act1_1", 2);
		// Steering right from the start leads into an innocent.
		Game.Run("hold RightArrow");
		Until(() => Fpc.IsDead(), 600);
		Game.Run("release RightArrow");
		Assert.Equal("innocent", Game.Label("DeathReasonLabel"));
		PlayerCamera cam = Game.Find<PlayerCamera>("MainCamera");
		// An innocent switches the camera to orbit mode 1 and slows time to 0.2.
		Assert.Equal(1, cam.mode);
		Assert.Equal(0.2f, Time.timeScale, 3);
		// After 60 frames the camera hangs from CamCenter. The results appear only between 60 and
		// 210 frames after the death.
		Game.Run("frames 60");
		Assert.Equal("CamCenter", cam.transform.parent.name);
		Assert.False(Hud.resultPanel.activeSelf);
		Game.Run("frames 150");
		Assert.True(Hud.resultPanel.activeSelf);
		Assert.Equal("Level failed", Game.Label("ResultTitle"));
		Assert.False(Game.Find<UIButton>("Result_Continue").isEnabled);
		// Continue is disabled, so Restart is the way on; it reloads the level at its objective
		// panel.
		Assert.Contains("scene: Act1_1", Game.Run("click Result_Restart"));
		Assert.True(Hud.objectivePanel.activeSelf);
	}

	[Fact]
	public void MaxingTheObjectivesEndsTheRunAndWaitsLongerForAGoldResult () {
		Game.Fired("Act1_1", 200);
		Objectives goals = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
		// Setting every count to its maximum ends the run within two frames, with the reason maxed
		// and the orbit camera.
		goals.commonKills = goals.commonMax;
		goals.vipKills = goals.vipMax;
		goals.breakKills = goals.breakMax;
		Game.Run("frames 2");
		Assert.True(Fpc.IsDead());
		Assert.Equal("maxed", Game.Label("DeathReasonLabel"));
		Assert.Equal(1, Game.Find<PlayerCamera>("MainCamera").mode);
		// The results wait more than 300 frames here, against under 210 frames after an innocent.
		// They then show a completed level with the gold star.
		Game.Run("frames 300");
		Assert.False(Hud.resultPanel.activeSelf);
		Game.Run("frames 100");
		Assert.True(Hud.resultPanel.activeSelf);
		Assert.Equal("Level complete", Game.Label("ResultTitle"));
		Assert.Equal(Hud.goldStar, Game.Find<UISprite>("Result_Star").color);
	}

	// ---- reset ----

	[Fact]
	public void TheTouchRestartReloadsALevelWithNoGuiContainer () {
		Game.Start("Act1_1");
		// Registering a builder for Act1_1 that hides GUIContainer, then loading it, gives a level
		// without the HUD. The touch at 100, 90 still reloads the scene.
		EngineHost.RegisterScene("Act1_1", () => {
			LevelScenes.Build("Act1_1");
			GameObject.Find("GUIContainer").SetActive(false);
		});
		Game.Run("load Act1_1");
		Assert.Contains("scene: Act1_1", Game.Run("touch 1 100 90 Began", "touch 1 100 90 Ended"));
	}

	// ---- ObjectMotor end actions ----

	// A motor from 0 to 1 limit-units, built and started in a running level as a Tripper starts
	// one; each frame moves it a thirtieth of the way.
	static Transform StartedMotor (string type, string endAction) {
		Game.Fired("Act1_1", 200);
		GameObject go = new GameObject("TestMotor");
		GameObject container = new GameObject("MovingContainer");
		container.transform.parent = go.transform;
		ObjectMotor motor = go.AddComponent<ObjectMotor>();
		motor.type = type;
		motor.endAction = endAction;
		// With startOnStart off, the motor stays idle until StartMotor, which is called one frame
		// after the motor is added.
		motor.startOnStart = false;
		motor.startPercent = 0;
		motor.lowerLimit = new Vector3(0, 0, 0);
		// The x motor runs 0 to 2 units at speed 4, the rot motor 0 to 90 degrees at 180. Either
		// way the full run takes 30 frames.
		motor.upperLimit = type == "rot" ? new Vector3(0, 90, 0) : new Vector3(2, 0, 0);
		motor.speed = type == "rot" ? 180 : 4;
		Game.Run("frames 1");
		motor.StartMotor();
		return container.transform;
	}

	// Where the motor is as a fraction of its way, and which way it faces (0 or 180).
	static float Place (Transform c, string type) {
		// Dividing by the upper limit maps both kinds to 0 at the lower limit and 1 at the upper.
		return type == "rot" ? c.localRotation.eulerAngles.y / 90f : c.localPosition.x / 2f;
	}

	static int Facing (Transform c) {
		// The yaw is rounded and wrapped into 0 to 359, so -180 reads 180 and 360 reads 0.
		return ((int)System.Math.Round(c.localRotation.eulerAngles.y) % 360 + 360) % 360;
	}

	[Theory]
	[InlineData("x", "Repeat", 0.367f, 1, 0)]
	[InlineData("x", "AboutFace", 0.633f, -1, 180)]
	[InlineData("x", "Stop", 1f, 0, 0)]
	[InlineData("rot", "Repeat", 0.367f, 1, 0)]
	public void AMotorPastItsEndRepeatsTurnsAboutOrStops (string type, string endAction, float place, int way, int facing) {
		// 40 frames overshoot the end by 11/30 of the way. Repeat wraps to 0.367; AboutFace
		// reflects to 1 - 0.367 = 0.633 and faces 180; Stop holds at 1.
		Transform c = StartedMotor(type, endAction);
		Game.Run("frames 40");
		float now = Place(c, type);
		Assert.InRange(now, place - 0.02f, place + 0.02f);
		if (type == "x") {
			Assert.Equal(facing, Facing(c));
		}
		Game.Run("frames 5");
		float later = Place(c, type);
		// The 5 later frames give the direction. Rounding to 3 decimals makes float noise on a
		// stopped motor count as 0.
		Assert.Equal(way, System.Math.Sign(System.Math.Round(later - now, 3)));
	}

	[Fact]
	public void AnAboutFaceMotorTurnsBackAtItsLowerLimit () {
		Transform c = StartedMotor("x", "AboutFace");
		// After 70 frames the motor has gone up, back down, and up again 11/30 of the way: x = 2 ×
		// 0.367 ≈ 0.73, facing 0 once more.
		Game.Run("frames 70");
		Assert.InRange(c.localPosition.x, 0.7f, 0.77f);
		Assert.Equal(0, Facing(c));
	}

	// ---- PowerController ----

	[Fact]
	public void AFlamerShownLateKeepsTheLevelsPhaseWithoutAFlicker () {
		Game.Fired("Act1_1", 200);
		// shown 1.5 s into the run of 1 s on, 1 s off: half a second off left, then a full second on
		Fpc.elapsedTime = 1.5f;
		GameObject power = (GameObject)Object.Instantiate(GameObject.Find("FlamerPower(Clone)"));
		ParticleSystem flame = power.transform.GetComponentInChildren<Flamer>().systems[0];
		// Emission is forced on first, so any frame where the copy turned it off fails, with that
		// frame's number in the message.
		flame.enableEmission = true;
		for (int f = 0; f < 80; f++) {
			Game.Run("frames 1");
			Assert.True(flame.enableEmission, "frame " + f);
		}
		// Within 20 more frames the flame goes off, so the copy does cycle.
		Game.Run("frames 20");
		Assert.False(flame.enableEmission);
	}

	// ---- where Continue leads ----

	[Fact]
	public void ContinueLoadsTheNextLevelsBriefingWhenOneIsRegistered () {
		Game.Start("Act1_1");
		// Registering the briefing scene makes it loadable. The 1100 frames after Fire carry the
		// run to its end.
		EngineHost.RegisterScene("Act1_2_briefing", MenuScenes.Briefing);
		Game.Run("frames 2", "click Fire", "frames 1100");
		Assert.Contains("scene: Act1_2_briefing", Game.Run("click Result_Continue"));
	}

	[Theory]
	[InlineData("Act3_9", "Act4_1")]
	[InlineData("Act4_8", "Credits_briefing")]
	public void ContinueAfterAnActsLastLevelLoadsTheNextActOrTheCredits (string level, string next) {
		Game.Fired(level, 2);
		// the quotas of the level or its boss met, then the level flown to its end
		Objectives goals = Game.Find<Objectives>("CrossLevelObjects");
		// Counts of 2, 1 and 2 meet the quotas of both levels in the data.
		goals.commonKills = 2;
		goals.vipKills = 1;
		goals.breakKills = 2;
		Game.Run("frames 1300");
		Assert.Equal("Level complete", Game.Label("ResultTitle"));
		Assert.Contains("scene: " + next, Game.Run("click Result_Continue"));
		// The loaded level name confirms the load, not only the output line.
		Assert.Equal(next, Application.loadedLevelName);
	}
}
