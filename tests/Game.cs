using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a profile of its own, with the game's statics as first loaded.
public static class Game {
	public const int WebPort = 18080;
	static Dictionary<FieldInfo, object> initial;

	/// <summary>
	/// Arrays are cloned both ways, so a test writing into a static array never alters the
	/// snapshot.
	/// </summary>
	static object Copy(object value) {
		Array array = value as Array;
		return array != null ? array.Clone() : value;
	}

	public static void Start(bool keepProfile = false) {
		// Networked players left by the previous test are switched off before their statics are
		// reset.
		foreach (PlayerNetwork net in Components<PlayerNetwork>())
			typeof(PlayerNetwork).GetField("actif", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(net, false);
		// The snapshot is taken once, on the first start, so every later start restores the values
		// as first loaded.
		if (initial == null) {
			// the web addresses go through the standard proxy setting, to the backend stand-in of the tests
			System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + WebPort);
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(ShareData).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition) initial[f] = Copy(f.GetValue(null));
		}
		// The profile is moved after the statics are restored, so the restore does not bring back
		// the previous test's path.
		foreach (KeyValuePair<FieldInfo, object> kv in initial) kv.Key.SetValue(null, Copy(kv.Value));
		Reign.InAppPurchaseAPI.ForgetPayments();
		Engine.Reset();
		// Each start gets its own new directory, so it plays a new player. keepProfile reads what
		// the previous start saved.
		if (!keepProfile) PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "dd-tests-" + Guid.NewGuid().ToString("N"), "prefs.txt");
		Internet.ipFrance = Internet.ipBresil = Internet.ipRussie = "127.0.0.1";
		Scenes.Register();
		Scenes.Start();
		// The menu must open within 10 simulated seconds, or the test fails here.
		Assert.True(RunUntil(() => Engine.LevelName == "Menu"));
		Engine.Step(1 / 60f);
	}

	public static bool RunUntil(Func<bool> done, float seconds = 10) {
		// This counts simulated time only: 10 seconds is 600 frames of 1/60 s. The condition is
		// checked once more after the last frame.
		for (float t = 0; t < seconds; t += 1 / 60f) {
			if (done()) return true;
			Engine.Step(1 / 60f);
		}
		return done();
	}

	// Real time passes too, for what waits on a socket or a web request.
	public static bool WaitUntil(Func<bool> done, float seconds = 10) {
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done()) {
			if (DateTime.Now > end) return false;
			Engine.Step(1 / 60f);
			System.Threading.Thread.Sleep(5);
		}
		return true;
	}

	public static void Click(string method) { Assert.True(Program.Click(method)); }

	public static void Open(string method, string level) {
		// A destroyed Unity object tests false, so "!before" means the old level has been
		// unloaded. Some object must exist, or [0] throws.
		GameObject before = new List<GameObject>(Engine.Objects())[0];
		Click(method);
		Assert.True(RunUntil(() => !before && Engine.LevelName == level), "level " + level + " not opened, at " + Engine.LevelName);
		Engine.Step(1 / 60f);
	}

	public static List<T> Components<T>() where T : class {
		List<T> list = new List<T>();
		foreach (GameObject go in Engine.Objects()) list.AddRange(go.GetComponents<T>());
		return list;
	}

	public static T Find<T>(string name) where T : class {
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	public static string Text(string name) { return Find<Text>(name).text; }
}
