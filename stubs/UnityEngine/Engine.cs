// Stand-in for Unity's static services: Time, Debug, PlayerPrefs (in memory), Application (always the
// Android player), Screen, Input (set by the Host), SystemInfo, Resources (files under Resources/ beside
// the program), WWW (no network) and Gizmos (editor only: does nothing).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Host writes Time and Input each frame and reads Debug's lines back from Host.Log. Held keys
	/// and buttons stay set across frames, while the down and up sets last only until Host ends the
	/// frame.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
	}

	public static class Time
	{
		public static float time, deltaTime, timeSinceLevelLoad;
		public static float timeScale = 1;
	}

	public static class Debug
	{
		static void Write(string line, string prefix)
		{
			Host.Log.Add(line);
			Console.WriteLine(prefix + line);
		}
		public static void Log(object message) { Write(message + string.Empty, string.Empty); }
		public static void LogWarning(object message) { Write(message + string.Empty, "Warning: "); }
		public static void LogError(object message) { Write(message + string.Empty, "Error: "); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Values live only in memory and Save does nothing, so they are lost when the process
		/// ends, unlike Unity, which writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		/// <summary>The stand-in is the Android player.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName = string.Empty;
		/// <summary>Loads the scene registered under that name at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
		public static bool fullScreen;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Hash(Environment.MachineName); } }
		static string Hash(string s)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouse, mouseDown;
		public static Vector3 mousePosition;
		public static int touchCount;

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && keys.Add(key)) keysDown.Add(key);
			if (!down && keys.Remove(key)) keysUp.Add(key);
		}
		internal static void SetButton(string name, bool down)
		{
			if (down && buttons.Add(name)) buttonsDown.Add(name);
			if (!down) buttons.Remove(name);
		}
		internal static void SetMouse(Vector3 position, bool leftDown)
		{
			mousePosition = position;
			if (leftDown && !mouse) mouseDown = true;
			mouse = leftDown;
		}
		internal static void EndFrame() { keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); mouseDown = false; }
		internal static void Reset() { EndFrame(); keys.Clear(); buttons.Clear(); axes.Clear(); mouse = false; mousePosition = Vector3.zero; touchCount = 0; }

		static KeyCode Code(string name)
		{
			switch (name) {
				case "return": return KeyCode.Return;
				case "tab": return KeyCode.Tab;
				case "space": return KeyCode.Space;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			// An unknown key name gives KeyCode.None, so every getter returns false, where Unity
			// throws an ArgumentException; a single character maps by its code, so "a" is 97,
			// which is KeyCode.A.
			return name.Length == 1 ? (KeyCode)name[0] : KeyCode.None;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(string name) { return keys.Contains(Code(name)); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(Code(name)); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKeyUp(string name) { return keysUp.Contains(Code(name)); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		/// <summary>
		/// Only the left button (0) is tracked; any other button always gives false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Resources
	{
		/// <summary>Loads Resources/path.* beside the program: .anim a clip, .png a texture, .txt a text.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".anim", ".png", ".txt" }) {
				string file = Path.Combine(dir, path + ext);
				if (!File.Exists(file)) continue;
				string name = Path.GetFileName(path);
				if (ext == ".anim") return new AnimationClip { name = name };
				if (ext == ".png") return new Texture2D { name = name };
				return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
			return null;
		}
	}

	/// <summary>No network here: the request is done at once with a blank texture.</summary>
	public class WWW
	{
		public readonly string url;
		public WWW(string url) { this.url = url; }
		public string error { get { return null; } }
		public Texture2D texture { get { return new Texture2D(); } }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
