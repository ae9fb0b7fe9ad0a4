// Stand-in for the Unity engine (not Unity's code): application, levels, input, time, device,
// saved settings, web requests and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public enum RuntimePlatform { Android, IPhonePlayer, WP8Player, LinuxPlayer, WindowsPlayer }
	public enum SystemLanguage { English, French }
	public enum KeyCode { None, Escape, Space, Return, LeftShift, Mouse0, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
	public enum TouchScreenKeyboardType { Default }

	public static class Application {
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }
		public static string loadedLevelName { get { return Engine.LevelName; } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		/// <summary>
		/// Only records and prints the URL; Unity opens it in the browser or registered handler.
		/// </summary>
		public static void OpenURL(string url) { Engine.LastUrl = url; Console.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Only sets Engine.QuitRequested; Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Input {
		public static bool GetKey(KeyCode key) { return Engine.Held(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.Down(key); }
	}

	public class TouchScreenKeyboard {
		internal static TouchScreenKeyboard last;
		public string text;
		public bool done;
		/// <summary>
		/// All arguments but text are ignored and no keyboard appears; the returned object changes
		/// only when code sets its fields, whereas Unity's keyboard is filled in by the user.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder) {
			return last = new TouchScreenKeyboard { text = text };
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen {
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
		public static float dpi { get { return Engine.Dpi; } }
	}

	public static class SystemInfo {
		public static int systemMemorySize { get { return Engine.MemoryMB; } }
	}

	public static class QualitySettings {
		internal static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Physics {
		// No level geometry: nothing is ever hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Kept in one file, read back at first use: the user's config folder unless Path is set.
	public static class PlayerPrefs {
		public static string Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "DeathAndDust", "prefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values() {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return values;
		}

		internal static void Unload() { values = null; }
		public static void SetInt(string key, int value) { Values()["i:" + key] = value.ToString(); }
		public static void SetString(string key, string value) { Values()["s:" + key] = value; }
		public static int GetInt(string key) { string v; return Values().TryGetValue("i:" + key, out v) ? int.Parse(v) : 0; }
		public static string GetString(string key) { string v; return Values().TryGetValue("s:" + key, out v) ? v : ""; }

		/// <summary>
		/// Preferences reach the file only when Save is called; Unity also writes them
		/// automatically when the application quits.
		/// </summary>
		public static void Save() {
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values()) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(Path, lines);
		}
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	// An HTTP POST of the form through HttpClient, which follows the http_proxy setting.
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;

		public WWW(string url, WWWForm form) {
			request = Post(url, form);
		}

		static async Task<string> Post(string url, WWWForm form) {
			HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync();
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
		public string error {
			get {
				if (!request.IsCompleted || request.IsCompletedSuccessfully) return null;
				return request.Exception != null ? request.Exception.GetBaseException().Message : "cancelled";
			}
		}
	}
}
