// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// Time, Input (keys, buttons and axes set by the host), Application, Screen, QualitySettings, Debug,
// Resources (placeholders through a host hook), the engine's own PlayerPrefs (in memory), Random.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Time and Input advance through their BeginFrame calls. Input copies the keys and buttons the
	/// host holds, so down and up edges compare this frame with the last one. Time adds the scaled
	/// frame delta. Resources caches each load under its type and path, and PlayerPrefs keeps ints
	/// in a dictionary.
	/// </summary>
	public static class Time
	{
		internal static float timeInternal, fixedTimeInternal, scaledDelta, unscaledDelta;
		internal static bool inFixed;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }
		public static float time { get { return inFixed ? fixedTimeInternal : timeInternal; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDelta = dt;
			scaledDelta = dt * timeScale;
			timeInternal += scaledDelta;
		}
		internal static void Reset()
		{
			timeInternal = fixedTimeInternal = scaledDelta = unscaledDelta = 0f;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static HashSet<KeyCode> hostKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
		static HashSet<string> hostButtons = new HashSet<string>(), buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static string[] joystickNames = new string[0];

		// Host side: what is held now; the down/up edges show for one frame from the next Engine.Frame.
		public static void SetKey(KeyCode key, bool down) { if (down) hostKeys.Add(key); else hostKeys.Remove(key); }
		public static void SetKey(string name, bool down) { SetKey(KeyFromName(name), down); }
		public static void SetButton(string name, bool down) { if (down) hostButtons.Add(name); else hostButtons.Remove(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void BeginFrame()
		{
			prevKeys = keys; keys = new HashSet<KeyCode>(hostKeys);
			prevButtons = buttons; buttons = new HashSet<string>(hostButtons);
		}
		internal static void Reset()
		{
			hostKeys.Clear(); keys.Clear(); prevKeys.Clear();
			hostButtons.Clear(); buttons.Clear(); prevButtons.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			joystickNames = new string[0];
		}

		public static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
			}
			if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
			KeyCode k;
			if (Enum.TryParse(name, true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !prevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && prevKeys.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		/// <summary>
		/// A name that was never set gives false here, and GetAxis gives 0; Unity throws
		/// ArgumentException for a button or axis that is missing from its Input Manager.
		/// </summary>
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static string[] GetJoystickNames() { return joystickNames; }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in keys) if (!prevKeys.Contains(k)) return true;
				foreach (string b in buttons) if (!prevButtons.Contains(b)) return true;
				return false;
			}
		}
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");
		public static int targetFrameRate = -1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class Debug
	{
		// The console is the host's: script logging goes nowhere.
		public static void Log(object message) { }
	}

	public static class Resources
	{
		// Host hook: (path, asked type) -> asset. Untyped loads ask typeof(Object).
		public static Func<string, Type, Object> Loader;
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + "|" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			// Without a Loader, a missing asset still comes back as a new placeholder, where
			// Unity's Resources.Load returns null for a path it can't find.
			o = Loader != null ? Loader(path, type) : Blank(path, type);
			if (o is GameObject g) g.asset = true;
			if (o != null) cache[key] = o;
			return o;
		}
		static Object Blank(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object)) type = path.StartsWith("music/") ? typeof(AudioClip) : typeof(GameObject);
			if (type == typeof(GameObject)) return Engine.NewPrefab(name);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		public static void UnloadUnusedAssets() { }
		internal static void Reset() { cache.Clear(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { object v; return values.TryGetValue(key, out v) && v is int i ? i : d; }
		public static void SetInt(string key, int v) { values[key] = v; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max is never returned; Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
