// Stand-in for Unity's platform services: Time, Input, GUI buttons, PlayerPrefs (kept in a file),
// Application and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>Scaled time since the start.</summary>
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
	}

	public static class GUI
	{
		/// <summary>True once, in the frame after the host clicked the button with this text.</summary>
		public static bool Button(Rect position, string text)
		{
			if (EngineHost.guiClick != text) return false;
			EngineHost.guiClick = null;
			return true;
		}
	}

	/// <summary>Saved values, in memory; Save writes them to a file that the next start reads.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		/// <summary>The file: PLAYERPREFS_FILE, or PlayerPrefs.txt in the working folder.</summary>
		public static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

		internal static void Load()
		{
			ints.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.LastIndexOf('\t');
				if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) ints[line.Substring(0, tab)] = v;
			}
		}

		public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void Save() { File.WriteAllLines(FilePath, ints.Select(kv => kv.Key + "\t" + kv.Value)); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate;
		/// <summary>The level loads at the end of this frame, through the host.</summary>
		public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
		/// <summary>No browser here: the address is printed.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
