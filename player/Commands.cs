// The player's typed commands, one a line. Input commands step frames so their effect is seen:
// key and mouse two (press, release); hold, release, click, touch, screen, focus and load one;
// frames N. show, inspect, prefs and the editor actions (convert, unconvert, enclose) step none.
// When a command's frames load a scene, one more frame runs (the new scene's first, so its
// scripts have started) and the scene's name is printed; a quit is printed too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Commands {

	// Fingers still down after their frame (held as Stationary until an Ended or Canceled).
	static Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();

	public static void Run (string line, TextWriter output) {
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) {
			return;
		}
		GameObject ui = Kit.UI;	// every builder makes a new one, so a change means a load
		try {
			if (!Do(a, output)) {
				output.WriteLine("unknown command: " + line.Trim());
				return;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			output.WriteLine("bad arguments: " + line.Trim());
			return;
		}
		if (!ReferenceEquals(Kit.UI, ui)) {
			EngineHost.Step();
			output.WriteLine("scene: " + Application.loadedLevelName);
		}
		if (EngineHost.QuitRequested) {
			output.WriteLine("quit");
		}
	}

	static bool Do (string[] a, TextWriter output) {
		string command = a[0].ToLowerInvariant();
		switch (command) {
		case "load":
			string scene = string.Join(" ", a, 1, a.Length - 1);	// "Leaderboard Level"
			if (!Application.CanStreamedLevelBeLoaded(scene)) {
				output.WriteLine("no scene " + scene);
				return true;
			}
			Application.LoadLevel(scene);
			EngineHost.Step();
			return true;
		case "frames":
			EngineHost.Frames(int.Parse(a[1]));
			return true;
		case "screen":
			EngineHost.SetScreen(int.Parse(a[1]), int.Parse(a[2]));
			EngineHost.Step();
			return true;
		case "focus":
			EngineHost.SetFocus(a[1].ToLowerInvariant() == "on");
			EngineHost.Step();
			return true;
		case "key":
			EngineHost.SetKey(Key(a[1]), true);
			EngineHost.Step();
			EngineHost.SetKey(Key(a[1]), false);
			EngineHost.Step();
			return true;
		case "hold":
			EngineHost.SetKey(Key(a[1]), true);
			EngineHost.Step();
			return true;
		case "release":
			EngineHost.SetKey(Key(a[1]), false);
			EngineHost.Step();
			return true;
		case "click":
			GameObject go = Find(Name(a), true, Nth(a));
			if (go == null) {
				output.WriteLine("no active object " + Name(a));
				return true;
			}
			UICamera.Click(go);
			EngineHost.Step();
			return true;
		case "mouse":
			Mouse(new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0));
			return true;
		case "touch":
			Touches(a);
			return true;
		case "show":
			Show(output);
			return true;
		case "inspect":
			Inspect(Name(a), Nth(a), output);
			return true;
		case "prefs":
			Prefs(output);
			return true;
		case "convert":
		case "unconvert":
		case "enclose":
			GameObject editor = GameObject.FindGameObjectWithTag("EditorScript");
			LevelConverter lc = editor != null ? editor.GetComponent<LevelConverter>() : null;
			try {
				if (lc == null) {
					output.WriteLine("no EditorScript object with a LevelConverter here");
				} else if (command == "convert") {
					lc.ConvertLevel();
				} else if (command == "unconvert") {
					lc.RemoveConvertedLevel();
				} else {
					lc.CreateEnclosure();
				}
			} catch (Exception e) {
				// logged as the engine logs a script's exception
				Debug.Log("Exception: " + e);
			}
			return true;
		}
		return false;
	}

	// NAME [N]: the name may hold spaces ("UI Root"); a last number picks the nth match.
	static string Name (string[] a) {
		int n;
		int end = a.Length > 2 && int.TryParse(a[a.Length - 1], out n) ? a.Length - 1 : a.Length;
		return string.Join(" ", a, 1, end - 1);
	}

	static int Nth (string[] a) {
		int n;
		return a.Length > 2 && int.TryParse(a[a.Length - 1], out n) ? n : 1;
	}

	// A KeyCode by name, any case ("space", "Return", "LeftArrow").
	static KeyCode Key (string name) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	// Left button down at the point for a frame (the main camera's hit gets OnMouseDown), then up.
	static void Mouse (Vector3 position) {
		EngineHost.SetMouse(position, true);
		Camera cam = Camera.main;
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(position), out hit)) {
			hit.collider.gameObject.SendMessage("OnMouseDown");
		}
		EngineHost.Step();
		EngineHost.SetMouse(position, false);
		EngineHost.Step();
	}

	// touch ID X Y PHASE [ID X Y PHASE ...]: those fingers this frame (delta from the finger's last
	// position); fingers not ended stay down as Stationary.
	static void Touches (string[] a) {
		for (int i = 1; i + 3 < a.Length; i += 4) {
			int id = int.Parse(a[i]);
			Vector2 pos = new Vector2(float.Parse(a[i + 1]), float.Parse(a[i + 2]));
			TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), a[i + 3], true);
			Vector2 delta = new Vector2(0, 0);
			Touch old;
			if (fingers.TryGetValue(id, out old) && phase != TouchPhase.Began) {
				delta = new Vector2(pos.x - old.position.x, pos.y - old.position.y);
			}
			fingers[id] = new Touch(id, pos, delta, phase);
		}
		EngineHost.SetTouches(new List<Touch>(fingers.Values).ToArray());
		EngineHost.Step();
		foreach (int id in new List<int>(fingers.Keys)) {
			Touch t = fingers[id];
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				fingers.Remove(id);
			} else {
				fingers[id] = new Touch(id, t.position, new Vector2(0, 0), TouchPhase.Stationary);
			}
		}
		EngineHost.SetTouches(new List<Touch>(fingers.Values).ToArray());
	}

	// Scene, selection, what is heard (listener volume, playing sources), then every active label
	// (and GUIText) with its path and text.
	static void Show (TextWriter output) {
		output.WriteLine("scene: " + Application.loadedLevelName);
		GameObject sel = UICamera.selectedObject;
		output.WriteLine("selected: " + (sel != null ? Path(sel) : "none"));
		string playing = "";
		foreach (GameObject go in EngineHost.Objects) {
			AudioSource source = go.GetComponent<AudioSource>();
			if (source != null && source.isPlaying) {
				playing += " " + go.name + "(" + (source.clip != null ? source.clip.name : "no clip") + ", volume " + source.volume.ToString("0.##") + ")";
			}
		}
		output.WriteLine("audio: volume " + AudioListener.volume + ", playing:" + (playing == "" ? " nothing" : playing));
		foreach (GameObject go in EngineHost.Objects) {
			if (!go.activeInHierarchy) {
				continue;
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled) {
				output.WriteLine(Path(go) + ": " + label.text);
			}
			GUIText gt = go.GetComponent<GUIText>();
			if (gt != null && gt.enabled) {
				output.WriteLine(Path(go) + ": " + gt.text);
			}
		}
	}

	// Transform, active state and every component's public fields and properties (a material's
	// colour and texture offsets).
	static void Inspect (string name, int nth, TextWriter output) {
		// an active object, else its active copy (a converted level's), else an inactive one
		GameObject go = Find(name, true, nth) ?? Find(name + "(Clone)", true, nth) ?? Find(name, false, nth);
		if (go == null) {
			output.WriteLine("no object " + name);
			return;
		}
		Transform t = go.transform;
		output.WriteLine(Path(go) + " activeSelf=" + go.activeSelf + " activeInHierarchy=" + go.activeInHierarchy
			+ " tag=" + go.tag + " layer=" + go.layer);
		output.WriteLine("  position=" + t.position + " localPosition=" + t.localPosition
			+ " rotation=" + t.rotation.eulerAngles + " localScale=" + t.localScale);
		foreach (Component c in EngineHost.Components(go)) {
			if (c is Transform) {
				continue;
			}
			output.WriteLine("  " + c.GetType().Name + ":");
			for (Type type = c.GetType(); type != null && IsPart(type); type = type.BaseType) {
				foreach (MemberInfo m in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					object value;
					if (m is FieldInfo) {
						value = ((FieldInfo)m).GetValue(c);
					} else if (m is PropertyInfo && ((PropertyInfo)m).CanRead && ((PropertyInfo)m).GetIndexParameters().Length == 0) {
						value = ((PropertyInfo)m).GetValue(c);
					} else {
						continue;
					}
					output.WriteLine("    " + m.Name + " = " + Text(value));
				}
			}
		}
	}

	// Below the shared bases: a script's or an engine part's own class.
	static bool IsPart (Type type) {
		return type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(UnityEngine.Object);
	}

	static string Text (object value) {
		if (value == null) {
			return "null";
		}
		UnityEngine.Object obj = value as UnityEngine.Object;
		if (obj is Component || obj is GameObject) {
			return obj ? obj.name : "null (destroyed)";
		}
		Material mat = obj as Material;
		if (mat != null) {
			string text = "Material " + mat.name + " color=" + mat.color;
			foreach (KeyValuePair<string, Vector2> offset in mat.textureOffsets) {
				text += " " + offset.Key + "=(" + offset.Value.x.ToString("0.###", CultureInfo.InvariantCulture)
					+ ", " + offset.Value.y.ToString("0.###", CultureInfo.InvariantCulture) + ")";
			}
			return text;
		}
		if (obj != null) {
			return obj.GetType().Name + " " + obj.name;
		}
		if (value is string) {
			return "\"" + value + "\"";
		}
		System.Collections.IEnumerable list = value as System.Collections.IEnumerable;
		if (list != null) {
			List<string> items = new List<string>();
			foreach (object item in list) {
				items.Add(Text(item));
			}
			return "[" + string.Join(", ", items) + "]";
		}
		return value.ToString();
	}

	static void Prefs (TextWriter output) {
		int count = 0;
		foreach (KeyValuePair<string, int> pair in EngineHost.Prefs) {
			output.WriteLine(pair.Key + " = " + pair.Value);
			count++;
		}
		if (count == 0) {
			output.WriteLine("no prefs");
		}
	}

	// The nth object (from 1, in creation order) named name or whose path ends in "/name".
	static GameObject Find (string name, bool activeOnly, int nth) {
		foreach (GameObject go in EngineHost.Objects) {
			if (activeOnly && !go.activeInHierarchy) {
				continue;
			}
			string path = Path(go);
			if ((go.name == name || path == name || path.EndsWith("/" + name)) && --nth == 0) {
				return go;
			}
		}
		return null;
	}

	static string Path (GameObject go) {
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) {
			path = t.name + "/" + path;
		}
		return path;
	}
}
