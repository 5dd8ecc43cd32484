// Builds the level scenes as the scene files held them: every ActZ_N (the last of each act its boss
// level, infinite) and the flappy level, the "Leaderboard Level". Only the objects the scripts look
// up, with blank placeholder art.
using UnityEngine;

public static class LevelScenes {

	// Prefabs shared by the content of the scene being built.
	static GameObject thumb, ragdoll, blood, flowers, pop, breakFx, crate, bomb, enclosure;

	public static void Build (string sceneName) {
		// the flappy level's name holds no act or level number
		bool flappy = sceneName == "Leaderboard Level";
		int act = flappy ? 1 : sceneName[3] - '0';
		int level = flappy ? 0 : int.Parse(sceneName.Substring(sceneName.IndexOf('_') + 1));
		bool boss = !flappy && level == SaveScript.levelCount[act - 1];

		Kit.Common();
		Prefabs();
		Make(boss ? "ZZPlayGlobal_exec" : "ZZPlayGlobal_theme", null, 0, 0, 0);

		if (boss) {
			Vehicle(act);
		}

		// the craft
		GameObject player = Make("Player", null, 0, 1.5f, 0);
		player.tag = "Player";
		FirstPersonController fpc = player.AddComponent<FirstPersonController>();
		fpc.maxTimeRemaining = 12;
		player.AddComponent<PlayerSpecs>();
		player.AddComponent<InputEasing>();
		player.AddComponent<Bullet>().pop = pop;
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>().size = new Vector3(1, 0.25f, 1);
		player.AddComponent<Renderer>();	// hidden when it bursts in flames
		Kit.Audio(player, "crash");

		GameObject shake = Make("ShakeContainer", null, 0, 0, 0);
		GameObject cam = Make("MainCamera", shake, 0, 3.5f, -7);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<PlayerCamera>();
		Kit.Audio(cam, "wind");
		// the button the mouse finds in front of the main camera
		GameObject slowmoTouch = Make("SlowmoTouch", cam, 0, 0, 1);
		slowmoTouch.AddComponent<SlowmoButton>();
		Box(slowmoTouch, 0.2f, 0.2f, 0.2f, 0, 0, 0, true);

		Hud(act, level, boss, flappy);

		// objectives and screen effects
		GameObject cross = Make("CrossLevelObjects", null, 0, 0, 0);
		cross.tag = "CrossLevelObjects";
		Objectives objectives = cross.AddComponent<Objectives>();
		objectives.thumbPrefab = thumb;
		objectives.isFlappy = flappy;
		// a boss sets its own quotas
		bool quotas = !flappy && !boss;
		objectives.commonQuota = quotas ? 2 : 0;
		objectives.vipQuota = quotas ? 1 : 0;
		objectives.breakQuota = quotas ? 1 : 0;
		GameObject effects = Make("EffectCamera", cross, 0, 0, 0);
		effects.AddComponent<Camera>();
		effects.AddComponent<FlamerBuildup>();
		GameObject flip = Make("FlipperScreenParticles", effects, 0, 0, 0);
		Kit.Audio(flip, "flipper");
		Make("FlipperStopParticles", flip, 0, 0, 0);
		GameObject flame = Make("FlamerScreenEffect", effects, 0, 0, 0);
		Kit.Audio(flame, "flamer");
		Make("FlamerStopParticles", flame, 0, 0, 0);
		Make("Quad", flame, 0, 0, 1).AddComponent<Renderer>();

		GameObject barrel = Make("GunBarrel", null, 0, 1.5f, -1);
		GunBarrel gun = barrel.AddComponent<GunBarrel>();
		gun.soundOrigin = Make("Sound", barrel, 0, 0, 0);
		Kit.Audio(gun.soundOrigin, "shot");
		gun.coreParticle = Make("Core", barrel, 0, 0, 0);
		gun.coreParticle.AddComponent<ParticleEmitter>();
		gun.outerParticle = Make("Outer", barrel, 0, 0, 0);
		gun.outerParticle.AddComponent<ParticleEmitter>();

		Make("AudioController", null, 0, 0, 0).AddComponent<AudioController>();
		GameObject shadow = Make("PlayerShadow", null, 0, 0, 0);
		shadow.AddComponent<PlayerShadow>();
		Make("Shadow", shadow, 0, 0.01f, 0).AddComponent<Renderer>();
		GameObject ground = Make("Ground", null, 0, 0, 0);
		ground.AddComponent<Renderer>();
		Box(ground, 40, 1, 100000, 0, -0.5f, 0, false);

		TouchHud();
		Level(act, boss);
	}

	// The level's UI: HUD, objective briefing, pause menu, results and the touch pause/reset buttons.
	static void Hud (int act, int level, bool boss, bool flappy) {
		GameObject container = Make("GUIContainer", Kit.UI, 0, 0, 0);
		container.tag = "GUIContainer";
		HUDController hud = container.AddComponent<HUDController>();
		string title = flappy ? "Flappy run" : "Act " + act + ", level " + level + (boss ? " (boss)" : "");
		hud.objectiveText = title + ": hit the marked people and breakables, spare the innocent.";
		hud.successTitle = "Level complete";
		hud.failTitle = "Level failed";
		hud.successDescription = "The quota is met.";
		hud.failDescription = "The quota is not met.";
		hud.successDescription_mobile = hud.successDescription;
		hud.failDescription_mobile = hud.failDescription;
		hud.noStar = new Color(0.3f, 0.3f, 0.3f, 1);
		hud.oldStar = new Color(0.75f, 0.75f, 0.75f, 1);
		hud.goldStar = new Color(1, 0.84f, 0, 1);
		GameObject guiCam = Make("Camera", container, 0, 0, 0);
		Camera guiCamera = guiCam.AddComponent<Camera>();
		guiCamera.orthographic = true;
		GameObject root = Make("RootPanel", guiCam, 0, 0, 0);

		GameObject hudPanel = Make("HUDPanel", root, 0, 0, 0);
		HUDPanel panel = hudPanel.AddComponent<HUDPanel>();
		GameObject tl = Make("AnchorTL", hudPanel, 0, 0, 0);
		GameObject points = Make("PointsGrid", tl, 0, 0, 0);
		points.AddComponent<PointHUD>().pointsThumb = thumb;
		points.AddComponent<UIGrid>().cellWidth = 80;
		Tagged(Kit.Label("TimerText", hudPanel, "0"), "TimerText");
		Tagged(Kit.Label("TimerTextMilli", hudPanel, "00"), "TimerTextMilli");
		Tagged(Kit.Label("TimerLowText", hudPanel, ""), "TimerLowText");
		Tagged(Kit.Label("DeathReasonLabel", hudPanel, ""), "DeathReasonLabel");
		Tagged(Kit.Label("LoadingLabel", hudPanel, "Loading..."), "LoadingLabel");
		Tagged(Kit.Label("HeightLabel", hudPanel, ""), "HeightLabel");
		Tagged(Kit.Sprite("SlowmoCooldownFill", hudPanel, "slowmo_fill"), "SlowmoCooldownFill");
		UIButton slowmo = Kit.Button("SlowmoButton", hudPanel, panel, "ButtonClicked");
		slowmo.tag = "SlowmoButton";
		slowmo.gameObject.AddComponent<HUDButton>();
		Kit.Label("FPSDisplay", hudPanel, "").gameObject.AddComponent<FPSDisplay>();

		GameObject objPanel = Make("ObjectivePanel", root, 0, 0, 0);
		ObjectivePanelController objectives = objPanel.AddComponent<ObjectivePanelController>();
		objectives.cam = guiCamera;
		objectives.hudPanel = hudPanel;
		objectives.thumbPrefab = thumb;
		objectives.list = Grid("ObjectiveGrid", objPanel);
		Tagged(Kit.Label("ObjectiveDescription", objPanel, ""), "ObjectiveDescription");
		Kit.Sprite("Objective_Star", objPanel, "star");
		Kit.Button("Fire", objPanel, objectives, "FireButtonClicked", "Fire");

		GameObject pausePanel = Make("PausePanel", root, 0, 0, 0);
		PauseMenuController pause = pausePanel.AddComponent<PauseMenuController>();
		pause.cam = guiCamera;
		pause.hudPanel = hudPanel;
		Kit.Label("PauseTitle", pausePanel, "Paused");
		UIButtonKeys resume = Kit.Button("Pause_Resume", pausePanel, pause, "PauseButtonClicked", "Resume").GetComponent<UIButtonKeys>();
		GameObject restart = Kit.Button("Pause_Restart", pausePanel, pause, "PauseButtonClicked", "Restart").gameObject;
		UIButtonKeys leave = Kit.Button("Pause_MainMenu", pausePanel, pause, "PauseButtonClicked", "Main menu").GetComponent<UIButtonKeys>();
		Kit.Chain(resume.gameObject, restart, leave.gameObject);
		Kit.StartButton("PauseMenuTemp", pausePanel, resume, leave);
		pausePanel.SetActive(false);

		GameObject resultPanel = Make("ResultPanel", root, 0, 0, 0);
		ResultPanelController results = resultPanel.AddComponent<ResultPanelController>();
		results.hudPanel = hudPanel;
		results.thumbPrefab = thumb;
		results.list = Grid("ResultGrid", resultPanel);
		GameObject center = Make("AnchorC", resultPanel, 0, 0, 0);
		Kit.Sprite("Result_Star", center, "star");
		Tagged(Kit.Label("ResultTitle", resultPanel, ""), "ResultTitle");
		Tagged(Kit.Label("ResultDescription", resultPanel, ""), "ResultDescription");
		UIButton cont = Kit.Button("Result_Continue", resultPanel, results, "ButtonClicked", "Continue");
		cont.tag = "ContinueButton";
		Kit.Chain(cont.gameObject, Kit.Button("Result_Restart", resultPanel, results, "ButtonClicked", "Restart").gameObject);
		resultPanel.SetActive(false);

		GameObject options = Make("OptionsPanel", root, 0, 0, 0);
		options.AddComponent<OptionsPanelController>();
		GameObject bl = Make("AnchorBL", options, 0, 0, 0);
		UIButton pauseButton = Kit.Button("PauseButton", bl, panel, "ButtonClicked");
		pauseButton.tag = "PauseButton";
		pauseButton.gameObject.AddComponent<UISprite>().spriteName = "pause";
		UIButton resetButton = Kit.Button("ResetButton", bl, panel, "ButtonClicked");
		resetButton.tag = "ResetButton";
		resetButton.gameObject.AddComponent<UISprite>().spriteName = "reset";
		resetButton.gameObject.AddComponent<TweenColor>().to = new Color(1, 0, 0, 1);
	}

	// The older touch HUD: layer-8 buttons under the GUI camera, its GUITexture bar, anchors and a
	// viewport camera; far from the track.
	static void TouchHud () {
		GameObject gui = Make("GUICamera", null, 0, 0, -2000);
		gui.tag = "GUICamera";
		Camera camera = gui.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1;
		gui.AddComponent<GameGuiClick>();
		// on 800x600: slowmo at (700, 90), restart at (100, 90)
		GameObject slowmo = Make("GuiSlowmo", gui, 1, -0.7f, 1);
		GameObject restart = Make("GuiRestart", gui, -1, -0.7f, 1);
		slowmo.tag = "SlowmoButton";
		restart.tag = "RestartButton";
		foreach (GameObject button in new GameObject[] { slowmo, restart }) {
			button.layer = 8;
			Box(button, 0.4f, 0.4f, 0.1f, 0, 0, 0, true);
		}

		GameObject bar = Make("HUDTextures", gui, 0, 0, 0);
		GUI_HUD_Positioner positioner = bar.AddComponent<GUI_HUD_Positioner>();
		positioner.slowmoButton = GuiTexture("SlowmoTexture", bar, 0, 0, 64, 64);
		positioner.resetButton = GuiTexture("ResetTexture", bar, 0, 0, 64, 64);
		positioner.pauseButton = GuiTexture("PauseTexture", bar, 0, 0, 64, 64);
		positioner.speedHud = GuiTexture("SpeedBar", bar, 10, 10, 64, 10);
		positioner.speedFillHud = GuiTexture("SpeedFill", bar, 10, 10, 0, 10);

		GameObject anchors = Make("GUIAnchors", gui, 0, 0, 0);
		GUIPositioner anchor = anchors.AddComponent<GUIPositioner>();
		anchor.cam = camera;
		anchor.anchorTL = Make("AnchorTL", anchors, 0, 0, 0);
		anchor.anchorTR = Make("AnchorTR", anchors, 0, 0, 0);
		anchor.anchorBL = Make("AnchorBL", anchors, 0, 0, 0);
		anchor.anchorBR = Make("AnchorBR", anchors, 0, 0, 0);
		anchor.anchorC = Make("AnchorC", anchors, 0, 0, 0);
		anchor.anchorTC = Make("AnchorTC", anchors, 0, 0, 0);

		GameObject view = Make("ViewportCamera", gui, 0, 0, 0);
		view.AddComponent<Camera>().orthographic = true;
		UIViewport viewport = view.AddComponent<UIViewport>();
		viewport.sourceCamera = camera;
		viewport.topLeft = Make("ViewTL", gui, -0.5f, 0.5f, 1).transform;
		viewport.bottomRight = Make("ViewBR", gui, 0.5f, -0.5f, 1).transform;
	}

	// The editor's level: its container of parts, the end trigger, the generators and the boss,
	// converted and enclosed as the editor did before the scene was saved.
	static void Level (int act, bool boss) {
		GameObject editor = Make("EditorScript", null, 0, 0, 0);
		editor.tag = "EditorScript";
		LevelConverter converter = editor.AddComponent<LevelConverter>();
		editor.AddComponent<LevelGen>();
		editor.AddComponent<InfiniGen>();
		GameObject lvl = Make("Level", null, 0, 0, 0);
		converter.levelContainer = lvl;
		converter.backCount = 1;
		converter.enclosurePrefab = enclosure;
		converter.infiniGen = boss;
		foreach (string part in new string[] { "Obstacles", "Powers", "Objectives", "WallStuff", "OtherVisuals", "MovingObstacles", "Enclosures" }) {
			Make(part, lvl, 0, 0, 0);
		}

		int sections;
		if (boss) {
			sections = Boss(act, editor, lvl);
		} else {
			sections = 8;
			FixedContent(lvl);
		}
		GameObject end = Make("EndTrigger", null, 0, 0, sections * 50);
		end.AddComponent<EndTrigger>();
		Box(end, 20, 20, 2, 0, 0, 0, true);
		converter.endTrigger = end;

		converter.ConvertLevel();
		converter.CreateEnclosure();
	}

	// A fixed level: along the centre line people, breakables and pickups, a tripper's moving
	// thrower; off it the innocent (right edge), walls and a bomb (left edge).
	static void FixedContent (GameObject lvl) {
		GameObject objectives = Part(lvl, "Objectives"), powers = Part(lvl, "Powers"), obstacles = Part(lvl, "Obstacles");
		Person(objectives, "common", 0, 30);
		Breakable(objectives, "breakable", 0, 55);
		Pickup<Booster>(powers, "Booster", 0, 80);
		Person(objectives, "ped", 4, 90);
		Person(objectives, "vip", 0, 105);
		Person(objectives, "common", 0, 130);
		Wall(obstacles, -4, 70);
		Pickup<Lifter>(powers, "Lifter", 0, 160);
		Breakable(objectives, "bomb", -4, 180);
		Flamer(powers, 0, 185);
		Breakable(objectives, "breakable", 4, 200);
		Pickup<Flipper>(powers, "Flipper", 0, 215);
		Wall(obstacles, -4, 240);
		Tripper(lvl, 240);
		Person(objectives, "common", 0, 300);
		Person(objectives, "vip", -4, 320);
		Breakable(objectives, "breakable", 0, 330);
		Person(objectives, "common", 4, 350);
		Visuals(lvl);
		Make("Arch", Part(lvl, "Enclosures"), 0, 0, 10).AddComponent<Renderer>();
	}

	// The fleeing vehicle of a boss level (none for Tony), built before the craft so that it sees
	// the craft's booster pulse in each fixed step before the craft clears it.
	static void Vehicle (int act) {
		if (act == 1) {
			return;
		}
		GameObject car = Car(act == 3 ? new[] { "vip", "common", "common" } : new[] { "common", "common", "vip" });
		AudioClip accel = Kit.Clip("accel"), skid = Kit.Clip("skid");
		if (act == 2) {
			Boss_FleeingCar fleeingCar = car.AddComponent<Boss_FleeingCar>();
			fleeingCar.accelClip = accel;
			fleeingCar.skidClip = skid;
		} else if (act == 3) {
			Boss_FleeingCarX fleeingCarX = car.AddComponent<Boss_FleeingCarX>();
			fleeingCarX.startDistZ = 30;
			fleeingCarX.accelClip = accel;
			fleeingCarX.skidClip = skid;
		} else {
			Tank(car);
			Boss_FleeingTank tank = car.AddComponent<Boss_FleeingTank>();
			tank.accelClip = accel;
			tank.skidClip = skid;
		}
	}

	// A boss level: the boss and one section of content per chunk, each phase starting at a
	// PhaseMarker, further chunks of a phase at ChunkMarkers.
	static int Boss (int act, GameObject editor, GameObject lvl) {
		string[][] phases;
		if (act == 1) {
			editor.AddComponent<Boss_Tony>();
			phases = new string[][] { new[] { "people" }, new[] { "people", "people" }, new[] { "break" },
				new[] { "hazard", "people" }, new[] { "break" }, new[] { "hazard" }, new[] { "people" } };
		} else if (act == 2) {
			editor.AddComponent<Boss_Tony2>();
			// no person in the chunks: the car's are the only ones this boss counts
			phases = new string[][] { new[] { "boost" }, new[] { "boost" }, new[] { "boost" }, new[] { "boost", "obstacles" } };
		} else if (act == 3) {
			editor.AddComponent<Boss_Money>();
			phases = new string[][] { new[] { "boost" }, new[] { "boost", "boost" } };
		} else {
			editor.AddComponent<Boss_Final>();
			// breakables off the centre line: this boss counts only the two a craft steers to
			phases = new string[][] { new[] { "boost" }, new[] { "sidebreak" }, new[] { "sidebreak" }, new[] { "boost" } };
		}

		GameObject markers = Make("Markers", lvl, 0, 0, 0);
		int section = 0;
		foreach (string[] phase in phases) {
			for (int i = 0; i < phase.Length; i++) {
				Make(i == 0 ? "PhaseMarker" : "ChunkMarker", markers, 0, 0, section * 50 + 1);
				Chunk(lvl, phase[i], section * 50);
				section++;
			}
		}
		Visuals(lvl);
		return section;
	}

	// One section of a boss level starting at z; each has a lifter, as the craft slowly sinks.
	static void Chunk (GameObject lvl, string kind, float z) {
		GameObject objectives = Part(lvl, "Objectives"), powers = Part(lvl, "Powers");
		if (kind == "people") {
			Person(objectives, "common", 0, z + 10);
			Person(objectives, "common", 0, z + 25);
			Person(objectives, "common", 0, z + 40);
			Pickup<Booster>(powers, "Booster", 0, z + 32);
		} else if (kind == "break" || kind == "sidebreak") {
			Pickup<Booster>(powers, "Booster", 0, z + 10);
			Breakable(objectives, "breakable", kind == "break" ? 0 : 4, z + 25);
			Pickup<Booster>(powers, "Booster", 0, z + 40);
		} else if (kind == "boost") {
			Pickup<Booster>(powers, "Booster", 0, z + 5);
			Pickup<Booster>(powers, "Booster", 0, z + 20);
			Pickup<Booster>(powers, "Booster", 0, z + 35);
		} else {
			// a hazard or, without its person, obstacles
			Wall(Part(lvl, "Obstacles"), -4, z + 20);
			Flamer(powers, 4, z + 30);
			if (kind == "hazard") {
				Person(objectives, "common", 0, z + 25);
			}
			Pickup<Booster>(powers, "Booster", 0, z + 40);
		}
		Pickup<Lifter>(powers, "Lifter", 0, z + 17);
	}

	// The fleeing vehicle: engine and extra sounds, three people in it who throw when shown.
	static GameObject Car (params string[] roles) {
		GameObject car = Make("ZZZFleeingCar", null, 0, 0, 50);
		car.AddComponent<Renderer>();
		Kit.Audio(car, "engine").loop = true;
		Kit.Audio(Make("ExtraAudio", car, 0, 0, 0), "skid");
		// one shown at a time; each throws crates behind it, clear of itself
		for (int i = 0; i < roles.Length; i++) {
			GameObject person = Person(car, roles[i], 0, 0, true);
			person.name = "PersonContainer" + i;
			Thrower(person, 0, false).throwPosition = new Vector3(0, 2, -2);
		}
		return car;
	}

	// The tank's parts: three lanes of flame traps, three columns with their flame indicator and
	// thrower, the shield on the middle one.
	static void Tank (GameObject tank) {
		GameObject traps = Make("Traps", tank, 0, 0, 0);
		for (int i = 1; i <= 3; i++) {
			GameObject trap = Make("Trap" + i, traps, (i - 2) * 3, 0, 0);
			Flame(trap, 3, 4, 2, 2);
			// behind the people, so its crates fly clear of them
			GameObject column = Make("Column" + i, tank, (i - 2) * 3, 0, -5);
			column.AddComponent<Renderer>();
			Make("FlamerContainer", column, 0, 3, 0).AddComponent<Renderer>();
			Thrower(column, 3, false).throwPosition = new Vector3(0, 2, -2);
		}
		// a solid box around the people, so the vip is out of reach until BreakShield sinks it
		// below the ground
		GameObject shield = Make("Shield", tank.transform.Find("Column2").gameObject, 0, 1.5f, 5);
		shield.AddComponent<Renderer>();
		Box(shield, 5, 4, 5, 0, 0, 0, false);
	}

	// Section-wide set dressing: a scrolling sign and a billboard beside the track.
	static void Visuals (GameObject lvl) {
		GameObject sign = Make("ScrollingSign", Part(lvl, "OtherVisuals"), 7, 3, 20);
		sign.AddComponent<Renderer>();
		sign.AddComponent<MovingTexture>();
		Make("Billboard", Part(lvl, "OtherVisuals"), -7, 3, 40).AddComponent<ObjectiveBillboard>();
		Make("SideWall", Part(lvl, "WallStuff"), 6, 1, 25).AddComponent<Renderer>();
	}

	// A tripper across the track at z starting three moving obstacles 30 ahead: a thrower moving
	// along the left edge and turning at its ends, a block sliding once across, a turning bar.
	static void Tripper (GameObject lvl, float z) {
		GameObject moving = Part(lvl, "MovingObstacles");
		GameObject thrower = Motor(moving, "ThrowerMotor", "x", "AboutFace", -4.5f, -2, z + 30);
		Thrower(thrower.transform.Find("MovingContainer").gameObject, 0, true);
		GameObject slider = Motor(moving, "SliderMotor", "x", "Stop", 2, 4.5f, z + 35);
		GameObject spinner = Motor(moving, "SpinnerMotor", "rot", "Repeat", 0, 90, z + 40);
		GameObject trip = Make("Tripper", moving, 0, 0, z);
		trip.AddComponent<Tripper>().targets = new GameObject[] { thrower, slider, spinner };
		Make("Targets", trip, 0, 0, 0);
		Box(trip, 10, 10, 1, 0, 2, 0, true);
	}

	static GameObject Motor (GameObject parent, string name, string type, string endAction, float low, float high, float z) {
		GameObject go = Make(name, parent, 0, 0, z);
		ObjectMotor motor = go.AddComponent<ObjectMotor>();
		motor.type = type;
		motor.endAction = endAction;
		motor.startOnStart = false;
		motor.startPercent = 0;
		motor.speed = type == "rot" ? 90 : 4;
		motor.lowerLimit = type == "rot" ? new Vector3(0, low, 0) : new Vector3(low, 0, 0);
		motor.upperLimit = type == "rot" ? new Vector3(0, high, 0) : new Vector3(high, 0, 0);
		Make("MovingContainer", go, 0, 0, 0).AddComponent<Renderer>();
		return go;
	}

	// An ObjectThrower on go throwing crates (and bombs); a throwing figure's animation under a
	// MovingContainer (a person's own model serves in a car).
	static ObjectThrower Thrower (GameObject go, int throwLimit, bool bombs) {
		ObjectThrower thrower = go.AddComponent<ObjectThrower>();
		thrower.objects = bombs ? new GameObject[] { crate, bomb } : new GameObject[] { crate };
		if (throwLimit > 0) {
			thrower.throwLimit = throwLimit;
		}
		if (go.name == "MovingContainer") {
			GameObject model = Make("Person", Make("Person", go, 0, 0, 0), 0, 0, 0);
			model.AddComponent<Animation>();
			model.AddComponent<Renderer>();
		}
		return thrower;
	}

	// A person: Person on the container, the body (rigidbody, colliders, model with its skeleton,
	// crown and ped marks) below it.
	static GameObject Person (GameObject parent, string role, float x, float z, bool inCar = false) {
		GameObject go = Make("PersonContainer", parent, x, 0, z);
		go.tag = "PersonContainer";
		Person person = go.AddComponent<Person>();
		person.role = role;
		person.ragdollPrefab = ragdoll;
		person.bloodPrefab = blood;
		person.flowerPrefab = flowers;
		GameObject body = Make(inCar ? "PersonInCar" : "Person", go, 0, 0, 0);
		body.AddComponent<Rigidbody>().useGravity = false;
		GameObject stomach = Make("Stomach", Make("Colliders", body, 0, 0, 0), 0, 1.5f, 0);
		// people in a car are hit from any lane near the car
		Box(stomach, inCar ? 3 : 1, 2, inCar ? 2 : 1, 0, 0, 0, false);
		GameObject model = Make("Person", body, 0, 0, 0);
		model.AddComponent<Animation>();
		Skeleton(model);
		Make("Crown", body, 0, 2.6f, 0).SetActive(false);
		Make("PedLogo", body, 0, 2.6f, 0).SetActive(false);
		return go;
	}

	// Armature/Control/Stomach and the Cube mesh of a person model or its ragdoll.
	static GameObject Skeleton (GameObject model) {
		GameObject stomach = Make("Stomach", Make("Control", Make("Armature", model, 0, 0, 0), 0, 0, 0), 0, 1.5f, 0);
		Make("Cube", model, 0, 1, 0).AddComponent<Renderer>();
		return stomach;
	}

	// An Objective (breakable or bomb) with its breaking trigger piece.
	static void Breakable (GameObject parent, string type, float x, float z) {
		GameObject go = Make(type == "bomb" ? "Bomb" : "Barrel", parent, x, 0, z);
		go.AddComponent<Objective>().type = type;
		Piece(go);
	}

	static void Piece (GameObject go) {
		GameObject piece = Make("Piece", go, 0, 0, 0);
		piece.AddComponent<Renderer>();
		piece.AddComponent<DestructibleObject>().particlePrefab = breakFx;
		Box(piece, 1.5f, 3, 1.5f, 0, 1.5f, 0, true);
	}

	static void Pickup<T> (GameObject parent, string name, float x, float z) where T : MonoBehaviour {
		GameObject go = Make(name, parent, x, 0, z);
		Kit.Audio(go, name.ToLower());
		T pickup = go.AddComponent<T>();
		if (pickup is Lifter) {
			// strong enough to lift the craft over its hover height
			((Lifter)(object)pickup).liftAccel = 12;
		}
		go.AddComponent<Renderer>();
		Box(go, 2, 4, 1, 0, 2, 0, true);
	}

	// A flame trap switched on and off by its PowerController.
	static void Flamer (GameObject parent, float x, float z) {
		GameObject power = Make("FlamerPower", parent, x, 0, z);
		PowerController controller = power.AddComponent<PowerController>();
		controller.onTime = 1;
		controller.offTime = 1;
		Flame(Make("Flamer", power, 0, 0, 0), 2, 4, 1, 2);
	}

	static void Flame (GameObject go, float w, float h, float d, float cy) {
		Kit.Audio(go, "flame");
		Flamer flamer = go.AddComponent<Flamer>();
		GameObject particles = Make("Particles", go, 0, 0, 0);
		flamer.systems = new ParticleSystem[] { particles.AddComponent<ParticleSystem>() };
		Box(go, w, h, d, 0, cy, 0, true);
	}

	static void Wall (GameObject parent, float x, float z) {
		GameObject go = Make("Wall", parent, x, 0, z);
		go.tag = "Obstacle";
		AudioSource hum = Kit.Audio(go, "hum");
		hum.loop = true;
		hum.playOnAwake = true;
		go.AddComponent<Renderer>();
		Box(go, 2, 4, 1, 0, 2, 0, false);
	}

	// The prefabs the content instantiates.
	static void Prefabs () {
		thumb = Make("Thumb", null, 0, 0, 0);
		Kit.Sprite("Sprite", thumb, "skull_logo");
		Kit.Label("Count", thumb, "0");
		Kit.Label("MaxCount", thumb, "");
		Kit.Prefab(thumb);

		ragdoll = Make("Person_Ragdoll", null, 0, 0, 0);
		Kit.Audio(ragdoll, "splat");	// before the script, whose RequireComponent would add an empty one
		ragdoll.AddComponent<RagdollScript>();
		Skeleton(ragdoll).AddComponent<Rigidbody>();
		Kit.Prefab(ragdoll);

		blood = Effect("Blood", "blood");
		flowers = Effect("Flowers", "flowers");
		pop = Effect("Pop", "pop");
		breakFx = Effect("BreakParticles", "break");

		// a thrown crate only flies past (solid, it would carry the craft along with its fall)
		crate = Make("Crate", null, 0, 0, 0);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<BoxCollider>().isTrigger = true;
		crate.AddComponent<Renderer>();
		Kit.Prefab(crate);
		bomb = Make("ThrownBomb", null, 0, 0, 0);
		bomb.AddComponent<Renderer>();
		bomb.AddComponent<DestructibleObject>().particlePrefab = breakFx;
		Box(bomb, 1, 3, 1, 0, 1.5f, 0, true);
		Kit.Prefab(bomb);

		enclosure = Make("Enclosure", null, 0, 0, 0);
		Make("WallL", enclosure, -6, 2, 0).AddComponent<Renderer>();
		Make("WallR", enclosure, 6, 2, 0).AddComponent<Renderer>();
		Kit.Prefab(enclosure);
	}

	static GameObject Effect (string name, string sound) {
		GameObject go = Make(name, null, 0, 0, 0);
		go.AddComponent<ParticleSystem>();
		Kit.Audio(go, sound);
		return Kit.Prefab(go);
	}

	static GameObject GuiTexture (string name, GameObject parent, float x, float y, float w, float h) {
		GameObject go = Make(name, parent, 0, 0, 0);
		go.AddComponent<GUITexture>().pixelInset = new Rect(x, y, w, h);
		return go;
	}

	static GameObject Grid (string name, GameObject parent) {
		GameObject go = Make(name, parent, 0, 0, 0);
		go.AddComponent<UIGrid>().cellWidth = 80;
		return go;
	}

	static void Tagged (Component c, string tag) {
		c.gameObject.tag = tag;
	}

	static GameObject Part (GameObject lvl, string name) {
		return lvl.transform.Find(name).gameObject;
	}

	static GameObject Make (string name, GameObject parent, float x, float y, float z) {
		return Kit.Make(name, parent, new Vector3(x, y, z));
	}

	static void Box (GameObject go, float w, float h, float d, float cx, float cy, float cz, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, d);
		box.center = new Vector3(cx, cy, cz);
		box.isTrigger = trigger;
	}
}
