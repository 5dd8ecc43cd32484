// Stand-in for the engine's Input: keys, mouse and touches as the host sets them, and the virtual
// buttons and Horizontal axis read from <DataPath>/ProjectSettings/InputManager.txt
// (one `Name = Key, Key` a line). "Down" and "up" hold only on the frame of the change.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	// The keys a keyboard has, and the mouse buttons. Names are shown to users; None (0) is no key.
	public enum KeyCode {
		None = 0,
		Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		Comma, Period, Slash, Backslash, Semicolon, Quote, BackQuote, Minus, Equals,
		LeftBracket, RightBracket,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		CapsLock, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase {
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch {

		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;

		public Touch (int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) {
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}
	}

	public static class Input {

		// Host state, as set between frames.
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> released = new HashSet<KeyCode>();
		static Touch[] nextTouches = new Touch[0];

		// This frame's view.
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Touch[] frameTouches = new Touch[0];

		static Dictionary<string, KeyCode[]> buttons;
		static string buttonsPath;

		public static Vector3 mousePosition { get; private set; }
		public static bool mousePresent { get; private set; }

		public static Touch[] touches {
			get { return (Touch[])frameTouches.Clone(); }
		}

		public static bool anyKeyDown {
			get { return down.Count > 0; }
		}

		public static bool GetKey (KeyCode key) {
			return held.Contains(key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains(key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return up.Contains(key);
		}

		// Key names in any case, spaces ignored: "space", "return", "left shift".
		public static bool GetKeyDown (string name) {
			return GetKeyDown(KeyByName(name));
		}

		public static bool GetButtonDown (string buttonName) {
			return AnyOf(ButtonKeys(buttonName), down);
		}

		public static bool GetButtonUp (string buttonName) {
			return AnyOf(ButtonKeys(buttonName), up);
		}

		// An axis line holds its negative key, then its positive key: -1, 0 or 1.
		public static float GetAxis (string axisName) {
			KeyCode[] keys = ButtonKeys(axisName);
			float value = 0;
			if (keys.Length > 0 && held.Contains(keys[0])) {
				value -= 1;
			}
			if (keys.Length > 1 && held.Contains(keys[1])) {
				value += 1;
			}
			return value;
		}

		public static bool GetMouseButtonDown (int button) {
			return GetKeyDown(MouseKey(button));
		}

		static KeyCode MouseKey (int button) {
			return button >= 0 && button <= 2 ? KeyCode.Mouse0 + button : KeyCode.None;
		}

		static bool AnyOf (KeyCode[] keys, HashSet<KeyCode> set) {
			foreach (KeyCode k in keys) {
				if (set.Contains(k)) {
					return true;
				}
			}
			return false;
		}

		internal static KeyCode KeyByName (string name) {
			KeyCode key;
			return Enum.TryParse(name.Replace(" ", ""), true, out key) ? key : KeyCode.None;
		}

		// The keys of a virtual button or axis; none when it is not in the file.
		static KeyCode[] ButtonKeys (string buttonName) {
			string path = Path.Combine(EngineHost.DataPath, "ProjectSettings", "InputManager.txt");
			if (buttons == null || buttonsPath != path) {
				buttons = ReadButtons(path);
				buttonsPath = path;
			}
			KeyCode[] keys;
			if (!buttons.TryGetValue(buttonName, out keys)) {
				Debug.Log("Input Button " + buttonName + " is not setup.");
				buttons[buttonName] = keys = new KeyCode[0];
			}
			return keys;
		}

		static Dictionary<string, KeyCode[]> ReadButtons (string path) {
			Dictionary<string, KeyCode[]> map = new Dictionary<string, KeyCode[]>();
			if (!File.Exists(path)) {
				Debug.Log("No input settings at " + path);
				return map;
			}
			foreach (string line in File.ReadAllLines(path)) {
				int eq = line.IndexOf('=');
				if (eq < 0) {
					continue;
				}
				List<KeyCode> keys = new List<KeyCode>();
				foreach (string part in line.Substring(eq + 1).Split(',')) {
					KeyCode key;
					if (Enum.TryParse(part.Trim(), true, out key)) {
						keys.Add(key);
					}
				}
				map[line.Substring(0, eq).Trim()] = keys.ToArray();
			}
			return map;
		}

		// ---- host side ----

		internal static void SetKey (KeyCode key, bool isHeld) {
			if (key == KeyCode.None) {
				return;
			}
			if (isHeld && held.Add(key)) {
				pressed.Add(key);
			} else if (!isHeld && held.Remove(key)) {
				released.Add(key);
			}
		}

		internal static void SetMouse (Vector3 position, bool leftHeld) {
			mousePosition = position;
			mousePresent = true;
			SetKey(KeyCode.Mouse0, leftHeld);
		}

		internal static void SetTouches (Touch[] touches) {
			nextTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		// At the start of a frame: the changes since the last frame become this frame's down/up.
		internal static void BeginFrame () {
			down = pressed;
			up = released;
			pressed = new HashSet<KeyCode>();
			released = new HashSet<KeyCode>();
			frameTouches = nextTouches;
		}

		internal static void Reset () {
			held.Clear();
			pressed.Clear();
			released.Clear();
			down = new HashSet<KeyCode>();
			up = new HashSet<KeyCode>();
			nextTouches = new Touch[0];
			frameTouches = new Touch[0];
			mousePosition = new Vector3(0, 0, 0);
			mousePresent = false;
			buttons = null;
		}
	}
}
