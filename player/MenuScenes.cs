// Builders of the scenes that are not levels, with the objects, names, tags and wiring their
// scripts look up. Art is blank placeholders.
using UnityEngine;

/// <summary>
/// Every builder starts with Kit.Common(), then makes its objects under the names and tags that the
/// scene's scripts search for, so renaming or retagging anything here has to match those scripts.
/// </summary>
public static class MenuScenes {

	// The music marker CrossLevelAudio looks for: ZZPlayGlobal_ plus theme, organ2 or exec.
	static void Music (string track) {
		Kit.Make("ZZPlayGlobal_" + track);
	}

	/// <summary>
	/// The options and controls containers are built once, before the two menu panels, because each
	/// panel's Options and Controls switches hold references to these same two objects, and both
	/// panels show and hide them.
	/// </summary>
	public static void MainMenu () {
		Kit.Common();
		Music("theme");
		GameObject root = Kit.Make("MainMenuRoot", Kit.UI);
		root.AddComponent<MainMenuOrientation>();
		root.AddComponent<NarrowScreenScaler>();
		// One MenuClick serves both panels; Credits, Leaderboard and Quit on either panel call its
		// MenuClicked.
		MenuClick menu = root.AddComponent<MenuClick>();

		// Options: three toggles and the defaults, each a label the click reads by name.
		GameObject options = Kit.Make("OptionsContainer", Kit.UI);
		OptionsContainer oc = options.AddComponent<OptionsContainer>();
		Kit.Label("OptionsTitle", options, "Options");
		Kit.Label("BloodText", options, "Kid blood");
		// Button takes the name, the parent, the script that handles the click, the handler's name
		// and the label text. The starting texts Off, On and Off match the first-start save in
		// SaveScript.SaveInitialState, which has blood off, audio on and thug off.
		GameObject blood = Kit.Button("BloodOption", options, oc, "OptionClicked", "Off").gameObject;
		Kit.Label("AudioText", options, "Audio");
		GameObject audio = Kit.Button("AudioOption", options, oc, "OptionClicked", "On").gameObject;
		Kit.Label("ThugText", options, "Thug mode");
		GameObject thug = Kit.Button("ThugOption", options, oc, "OptionClicked", "Off").gameObject;
		GameObject defaults = Kit.Button("DefaultOption", options, oc, "OptionClicked", "Defaults").gameObject;
		Switch optionsBack = Kit.SwitchButton("OptionsBack", options, "Back");
		optionsBack.gameObject.tag = "BackButton";
		optionsBack.hide = new GameObject[] { options };
		// "Options" is the name given to the Options switch on both panels below, so Back selects
		// the button that opened this screen.
		optionsBack.select = "Options";
		// The chain order is blood, audio, thug, defaults and Back, the same order the objects
		// appear on screen.
		Kit.Chain(blood, audio, thug, defaults, optionsBack.gameObject);

		// Controls: the two layouts, touch help, and the key labels the click rebinds.
		GameObject controls = Kit.Make("ControlsContainer", Kit.UI);
		ControlsContainer cc = controls.AddComponent<ControlsContainer>();
		controls.AddComponent<ControlsOrientation>();
		Kit.Label("Controls_Portrait", controls, "Controls");
		Kit.Label("Controls_Landscape", controls, "Controls (landscape)");
		Kit.Label("Controls_Touch", controls, "Touch: tap to fire, hold a screen half to steer");
		GameObject keyboard = Kit.Make("Controls_Keyboard", controls);
		// keys and names are parallel arrays, so the same index must pair a button name with its
		// caption, such as FireKey with Fire.
		string[] keys = { "FireKey", "ResetKey", "PauseKey", "LeftKey", "RightKey" };
		string[] names = { "Fire", "Reset", "Pause", "Left", "Right" };
		// Two slots beyond the key buttons hold Reset controls and Back. With 5 keys the array has
		// 7 entries: indexes 0 to 4 are the keys, 5 is reset and 6 is Back.
		GameObject[] links = new GameObject[keys.Length + 2];
		for (int i = 0; i < keys.Length; i++) {
			Kit.Label(names[i] + "Text", keyboard, names[i]);
			// The first button made here is named FireKey, which is what the panels' Controls
			// switch selects on opening.
			links[i] = Kit.Button(keys[i], keyboard, cc, "ConfigClicked", "<SPACE to set>").gameObject;
		}
		links[keys.Length] = Kit.Button("ResetControls", keyboard, cc, "ConfigClicked", "Reset controls").gameObject;
		Switch controlsBack = Kit.SwitchButton("ControlsBack", controls, "Back");
		controlsBack.gameObject.tag = "BackButton";
		controlsBack.hide = new GameObject[] { controls };
		controlsBack.select = "Controls";
		links[keys.Length + 1] = controlsBack.gameObject;
		Kit.Chain(links);

		// The menu, once for each screen shape; MainMenuTemp is where key navigation starts.
		foreach (string panelName in new string[] { "MainMenuPanel", "MainMenuPanel_L" }) {
			GameObject panel = Kit.Make(panelName, root);
			Kit.Label("Title", panel, panelName == "MainMenuPanel" ? "MAIN MENU" : "MAIN MENU (wide)");
			Switch play = Kit.SwitchButton("Play", panel, "Play");
			play.load = "LevelSelect";
			Switch opt = Kit.SwitchButton("Options", panel, "Options");
			opt.show = new GameObject[] { options };
			// This selects by name the first button in the options chain, the same way ctl.select
			// picks FireKey.
			opt.select = "BloodOption";
			Switch ctl = Kit.SwitchButton("Controls", panel, "Controls");
			ctl.show = new GameObject[] { controls };
			ctl.select = "FireKey";
			GameObject credits = Kit.Button("Credits", panel, menu, "MenuClicked", "Credits").gameObject;
			GameObject board = Kit.Button("Leaderboard", panel, menu, "MenuClicked", "Leaderboard").gameObject;
			GameObject quit = Kit.Button("Quit", panel, menu, "MenuClicked", "Quit").gameObject;
			Kit.Chain(play.gameObject, opt.gameObject, ctl.gameObject, credits, board, quit);
			// Each panel gets its own MainMenuTemp, given the first (Play) and last (Quit) keys of
			// that panel's chain.
			Kit.StartButton("MainMenuTemp", panel, play.GetComponent<UIButtonKeys>(), quit.GetComponent<UIButtonKeys>());
		}
	}

	public static void LevelSelect () {
		Kit.Common();
		Music("theme");
		GameObject orient = Kit.Make("LevelSelectOrientation", Kit.UI);
		orient.AddComponent<LevelSelectOrientation>();
		Kit.Label("Title", Kit.Make("LevelSelectPanel", Kit.UI), "SELECT A LEVEL");
		GameObject wide = Kit.Make("LevelSelectPanel_Landscape", Kit.UI);
		Kit.Label("Title", wide, "SELECT A LEVEL (wide)");

		// One level button: LevelItem fills it; Lock, Label and Star are read by LevelSelect.
		GameObject item = Kit.Make("LevelItem");
		item.tag = "LevelListItem";
		item.AddComponent<BoxCollider>();
		LevelItem li = item.AddComponent<LevelItem>();
		item.AddComponent<UIButtonKeys>();
		UIButton ib = item.AddComponent<UIButton>();
		// UIButton calls the handler through reflection with GetType().GetMethod(functionName), so
		// LevelItemClicked must be a public method of LevelItem that takes no arguments.
		ib.target = li;
		ib.functionName = "LevelItemClicked";
		Kit.Sprite("Lock", item, "lock");
		Kit.Label("Label", item, "0");
		Kit.Sprite("Star", item, "star");
		Kit.Prefab(item);

		LevelSelect ls = Kit.Make("LevelSelect", Kit.UI).AddComponent<LevelSelect>();
		ls.listItem = item;
		ls.noStar = new Color(0.3f, 0.3f, 0.3f, 1);
		ls.goldStar = new Color(1, 0.8f, 0, 1);

		// Act labels (key links up and down between them) and one grid per act.
		GameObject acts = Kit.Make("Acts", Kit.UI);
		// For each act this makes a label button and a grid tagged LevelList, named Act1 to Act4,
		// and the grids are spaced 100 units per cell.
		GameObject[] labels = new GameObject[4];
		for (int a = 1; a <= 4; a++) {
			labels[a - 1] = Kit.Button("ActLabel" + a, acts, ls, "ActClicked", "Act " + a).gameObject;
			Kit.Sprite("ActLabelBG", labels[a - 1], "scroll_bar_bg");
			GameObject grid = Kit.Make("Act" + a, acts);
			grid.tag = "LevelList";
			grid.AddComponent<UIGrid>().cellWidth = 100;
		}
		// The links wrap around. For a = 0, up goes to labels[(0+3)%4] = labels[3], which is Act
		// 4. For a = 3, down goes to labels[(3+1)%4] = labels[0], which is Act 1.
		for (int a = 0; a < 4; a++) {
			labels[a].GetComponent<UIButtonKeys>().selectOnDown = labels[(a + 1) % 4].GetComponent<UIButtonKeys>();
			labels[a].GetComponent<UIButtonKeys>().selectOnUp = labels[(a + 3) % 4].GetComponent<UIButtonKeys>();
		}
		// Key navigation starts on the Act 1 label, and no last button is given.
		Kit.StartButton("LevelSelectTemp", Kit.UI, labels[0].GetComponent<UIButtonKeys>(), null);
		Switch back = Kit.SwitchButton("Back", Kit.UI, "Back");
		back.gameObject.tag = "BackButton";
		back.load = "MainMenu";
	}

	// Act1_1_briefing and Credits_briefing: pages come from Resources/Story/<scene>.txt.
	public static void Briefing () {
		Kit.Common();
		Music("organ2");
		GameObject page = Kit.Make("BriefingPage");
		BriefingPage bp = page.AddComponent<BriefingPage>();
		Kit.Label("Title", page, "");
		Kit.Sprite("FaceSprite", page, "");
		Kit.Label("Text", page, "");
		Kit.Button("Next", page, bp, "NextClicked", "Next").gameObject.tag = "ContinueButton";
		Kit.Button("Skip", page, bp, "SkipClicked", "Skip").gameObject.tag = "BackButton";
		Kit.Prefab(page);

		GameObject container = Kit.Make("BriefingContainer", Kit.UI);
		Briefing b = container.AddComponent<Briefing>();
		// Briefing gets its own object as container and the page prefab it will make pages from.
		b.container = container;
		b.pagePrefab = page;
		container.AddComponent<BriefingOrientation>();
	}

	public static void Credits () {
		Kit.Common();
		Music("exec");
		GameObject root = Kit.Make("Credits", Kit.UI);
		// Here MenuClick is on the Credits root, and its one button, tagged BackButton, sends
		// MenuClicked.
		MenuClick menu = root.AddComponent<MenuClick>();
		Kit.Label("Title", root, "CREDITS");
		Kit.Label("Text", root, "Made by the team. Thanks for playing.");
		Kit.Button("MainMenu_Credits", root, menu, "MenuClicked", "Main menu").gameObject.tag = "BackButton";
	}

	public static void DeleteSave () {
		Kit.Common();
		// The erasing is left to DeleteSaveScript. This builder only adds the message and a Back
		// switch that loads MainMenu.
		Kit.Make("DeleteSave").AddComponent<DeleteSaveScript>();
		Kit.Label("Text", Kit.UI, "The save is erased.");
		Switch back = Kit.SwitchButton("Back", Kit.UI, "Main menu");
		back.gameObject.tag = "BackButton";
		back.load = "MainMenu";
	}

	// The prototype track: a craft on TouchController, recycling sections and a touch camera.
	public static void Prototype () {
		Kit.Common();
		// The four pickup prefabs are blank objects that differ only by name.
		GameObject person = Kit.Prefab(Kit.Make("Person"));
		GameObject booster = Kit.Prefab(Kit.Make("Booster"));
		GameObject lifter = Kit.Prefab(Kit.Make("Lifter"));
		GameObject obstacle = Kit.Prefab(Kit.Make("Obstacle"));
		GameObject people = Kit.Make("People");
		for (int i = 0; i < 3; i++) {
			// The three people are placed at x = i*3-3 and z = 300+i*200, which gives (-3,0,300),
			// (0,0,500) and (3,0,700).
			Kit.Make("Person", people, new Vector3(i * 3 - 3, 0, 300 + i * 200));
		}
		Kit.Prefab(people);

		// Two identical section prefabs, each one's Section naming the other as the next.
		Section a = SectionPrefab(person, booster, lifter, obstacle, people);
		Section b = SectionPrefab(person, booster, lifter, obstacle, people);
		// The two prefabs point at each other, so the chain of sections alternates a, b, a, b
		// without end.
		a.sectionPrefab = b.gameObject;
		b.sectionPrefab = a.gameObject;

		GameObject craft = Kit.Make("Player", null, new Vector3(0, 1.8f, 0));
		craft.tag = "Player";
		craft.AddComponent<Rigidbody>().mass = 1;
		craft.AddComponent<BoxCollider>();
		Kit.Audio(craft, "crash");
		TouchController tc = craft.AddComponent<TouchController>();
		// The craft starts with section a, so the first section to follow is a.
		tc.sectionPrefab = a.gameObject;
		tc.peoplePrefab = people;

		GameObject speed = Kit.Make("SpeedText");
		// SpeedText carries the RestartText tag. Scripts find these two GUIText objects by tag,
		// not by name.
		speed.tag = "RestartText";
		speed.AddComponent<GUIText>();
		GameObject points = Kit.Make("PointsText");
		points.tag = "PointsText";
		points.AddComponent<GUIText>();

		GameObject look = Kit.Make("TouchLook");
		look.AddComponent<AndroidTouch>();
		look.AddComponent<AndroidLook>();
		// The camera sits at the container's origin, so the view starts at (0,10,-10).
		GameObject container = Kit.Make("CameraContainer", null, new Vector3(0, 10, -10));
		GameObject cam = Kit.Make("Main Camera", container);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	// A 1000-long track section: anchors LevelSection fills, and at its end the SectionEnd trigger.
	// The trigger is a tall gate, so the craft passes it even when it has sunk or fallen.
	static Section SectionPrefab (GameObject person, GameObject booster, GameObject lifter, GameObject obstacle, GameObject people) {
		// Anchors lie along z from 150 to 850 in the 1000-long section. The two person anchors
		// also carry the PersonAnchor tag.
		GameObject go = Kit.Make("Section");
		Section section = go.AddComponent<Section>();
		section.peoplePrefab = people;
		LevelSection ls = go.AddComponent<LevelSection>();
		ls.person = person;
		ls.booster = booster;
		ls.lifter = lifter;
		ls.obstacle = obstacle;
		Kit.Make("PersonAnchor", go, new Vector3(-2, 0, 150)).tag = "PersonAnchor";
		Kit.Make("PersonAnchor", go, new Vector3(2, 0, 650)).tag = "PersonAnchor";
		Kit.Make("BoosterAnchor", go, new Vector3(0, 0.5f, 250));
		Kit.Make("LifterAnchor", go, new Vector3(0, 0, 450));
		Kit.Make("ObstacleAnchor", go, new Vector3(3, 0, 850));
		GameObject end = Kit.Make("SectionEnd", go, new Vector3(0, -1000, 1000));
		BoxCollider box = end.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The box is centred at y -1000 with height 2100, so it spans y -2050 to 50. It also spans
		// x -20 to 20 and z 995 to 1005.
		box.size = new Vector3(40, 2100, 10);
		end.AddComponent<SectionEnd>();
		Kit.Prefab(go);
		// The Section is returned rather than the object, so the caller can set sectionPrefab on
		// it directly.
		return section;
	}
}
