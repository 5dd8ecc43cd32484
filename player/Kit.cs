// The player's scene-building helpers: the objects every scene has (Common) and small makers
// for objects, labels, sprites, buttons and prefabs, used by the menu and level builders.
using UnityEngine;

public static class Kit {

	// The UI root of the scene being built (set by Common); UI objects go under it.
	public static GameObject UI;

	// An empty object named name under parent (the scene root when parent is null), at the
	// parent's origin (parenting keeps the world place, so the local one is set after).
	public static GameObject Make (string name, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(0, 0, 0);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = new Vector3(1, 1, 1);
		}
		return go;
	}

	// An object named name under parent at a local position.
	public static GameObject Make (string name, GameObject parent, Vector3 localPosition) {
		GameObject go = Make(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	// A text widget.
	public static UILabel Label (string name, GameObject parent, string text) {
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// An image widget (blank placeholder art named spriteName).
	public static UISprite Sprite (string name, GameObject parent, string spriteName) {
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A button as a scene file wires one: collider, key links, a label when text is given, and a
	// UIButton whose click calls functionName on target's object.
	public static UIButton Button (string name, GameObject parent, MonoBehaviour target, string functionName, string text = null) {
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		if (text != null) {
			go.AddComponent<UILabel>().text = text;
		}
		go.AddComponent<UIButtonKeys>();
		UIButton button = go.AddComponent<UIButton>();
		button.target = target;
		button.functionName = functionName;
		return button;
	}

	// A button that shows, hides, selects or loads on click (the scene's own switch, see Switch).
	public static Switch SwitchButton (string name, GameObject parent, string text) {
		GameObject go = Button(name, parent, null, "Clicked", text).gameObject;
		Switch sw = go.AddComponent<Switch>();
		go.GetComponent<UIButton>().target = sw;
		return sw;
	}

	// A button with no handler where key navigation starts: Down, Right and a click go to first,
	// Up and Left to last.
	public static void StartButton (string name, GameObject parent, UIButtonKeys first, UIButtonKeys last) {
		UIButtonKeys keys = Button(name, parent, null, null).GetComponent<UIButtonKeys>();
		keys.selectOnDown = keys.selectOnRight = keys.selectOnClick = first;
		keys.selectOnUp = keys.selectOnLeft = last;
	}

	// Links buttons top to bottom for the arrow keys (up/down, and left/right too), wrapping.
	public static void Chain (params GameObject[] items) {
		for (int i = 0; i < items.Length; i++) {
			UIButtonKeys keys = items[i].GetComponent<UIButtonKeys>();
			UIButtonKeys next = items[(i + 1) % items.Length].GetComponent<UIButtonKeys>();
			UIButtonKeys prev = items[(i + items.Length - 1) % items.Length].GetComponent<UIButtonKeys>();
			keys.selectOnDown = next;
			keys.selectOnRight = next;
			keys.selectOnUp = prev;
			keys.selectOnLeft = prev;
		}
	}

	// An audio source with a blank placeholder clip.
	public static AudioSource Audio (GameObject go, string clip) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(clip);
		return source;
	}

	// A blank placeholder clip.
	public static AudioClip Clip (string name) {
		return new AudioClip(name);
	}

	// Marks a built object as a prefab (kept out of the scene until instantiated).
	public static GameObject Prefab (GameObject root) {
		return EngineHost.Prefab(root);
	}

	// The objects every scene has: the global scripts' initializer, the UI root with its camera,
	// the click blocker and the keyboard hint panel. Call first in every builder.
	public static void Common () {
		// GlobalScripts prefab: the save, touch, input probe, music and controller scripts.
		GameObject globals = Make("GlobalScripts");
		globals.tag = "GlobalScripts";
		globals.AddComponent<GlobalScript>();
		globals.AddComponent<AndroidTouch>();
		InputProbe probe = globals.AddComponent<InputProbe>();
		probe.left = KeyCode.LeftArrow;
		probe.right = KeyCode.RightArrow;
		probe.select = KeyCode.Space;
		probe.back = KeyCode.Backspace;
		probe.pause = KeyCode.Escape;
		probe.reset = KeyCode.Backspace;
		AudioSource music = globals.AddComponent<AudioSource>();
		music.volume = 1;
		music.loop = true;
		CrossLevelAudio cla = globals.AddComponent<CrossLevelAudio>();
		cla.theme = Clip("theme");
		cla.organ2 = Clip("organ2");
		cla.exec = Clip("exec");
		globals.AddComponent<ControllerToNGUI>();
		Prefab(globals);

		Make("GlobalInitializer").AddComponent<GlobalInitializer>().globalScripts = globals;

		// UI root, its camera (the UICamera drives key navigation), click blocker, hint panel.
		UI = Make("UI Root", null, new Vector3(0, 0, -1000));	// clear of the world's colliders
		UI.AddComponent<UIRoot>();
		UI.AddComponent<UIRootAdjustment>();
		GameObject cam = Make("Camera", UI);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1;
		cam.AddComponent<UICamera>();
		GameObject blocker = Make("ClickBlocker", UI);
		blocker.AddComponent<BoxCollider>().size = new Vector3(10000, 10000, 1);
		GameObject hints = Make("InputHints", UI);
		hints.tag = "InputPanel";
		Label("HintText", hints, "Arrows move, Space selects, Backspace goes back");
	}
}

// Stands for the scene file's button wiring that no script holds (the UI library's activate and
// load-level button actions): hides, shows, selects (by name, the active one) and loads a scene.
public class Switch : MonoBehaviour {

	public GameObject[] hide = new GameObject[0];
	public GameObject[] show = new GameObject[0];
	public string select;
	public string load;

	public void Clicked () {
		foreach (GameObject go in hide) {
			go.SetActive(false);
		}
		foreach (GameObject go in show) {
			go.SetActive(true);
		}
		if (!string.IsNullOrEmpty(select)) {
			UICamera.selectedObject = GameObject.Find(select);
		}
		if (!string.IsNullOrEmpty(load)) {
			Application.LoadLevel(load);
		}
	}
}
