// Not Unity's: the extra class of the engine stand-in through which the host and the tests
// register scene builders, step frames, hold keys and set what a device would tell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly HashSet<(Component, GameObject)> inside = new HashSet<(Component, GameObject)>();
		static string pendingLevel;

		public static int ScreenWidth = 800, ScreenHeight = 480;
		public static float Dpi = 160;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static SystemLanguage Language = SystemLanguage.English;
		static readonly int machineMemory = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int MemoryMB = machineMemory;
		public static string LevelName = "";
		public static string LastUrl;
		public static bool QuitRequested;

		public static void Register(string level, Action build) { builders[level] = build; }

		// Empties the scene and puts time, keys, device and saved settings back as on a new start.
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) go.DestroyTree();
			scene.Clear();
			coroutines.Clear();
			keys.Clear();
			lastKeys.Clear();
			inside.Clear();
			pendingLevel = null;
			LevelName = "";
			LastUrl = null;
			QuitRequested = false;
			Time.frameCount = 0;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
			ScreenWidth = 800; ScreenHeight = 480; Dpi = 160;
			MemoryMB = machineMemory;
			Platform = RuntimePlatform.Android;
			Language = SystemLanguage.English;
			QualitySettings.level = 0;
			AudioListener.volume = 1;
			TouchScreenKeyboard.last = null;
			PlayerPrefs.Unload();
		}

		// Builds a level now, as Application.LoadLevel does at the end of a frame.
		public static void Load(string level) {
			foreach (GameObject go in scene.ToArray()) go.DestroyTree();
			coroutines.Clear();
			inside.Clear();
			LevelName = level;
			Time.timeSinceLevelLoad = 0;
			builders[level]();
		}

		internal static void RequestLevel(string level) {
			if (builders.ContainsKey(level)) pendingLevel = level;
			else Debug.LogError("Level '" + level + "' couldn't be loaded: no scene is registered under that name");
		}

		// Keeps a GameObject and its children out of the scene, for Instantiate.
		public static GameObject Prefab(GameObject go) {
			foreach (GameObject g in go.Tree()) { g.prefab = true; scene.Remove(g); }
			return go;
		}

		public static void Press(KeyCode key) { keys.Add(key); }
		internal static bool Held(KeyCode key) { return keys.Contains(key); }
		internal static bool Down(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

		// Finishes the on-screen keyboard with this text.
		public static void Type(string text) {
			if (TouchScreenKeyboard.last == null) return;
			TouchScreenKeyboard.last.text = text;
			TouchScreenKeyboard.last.done = true;
		}

		public static IEnumerable<GameObject> Objects() { return scene.ToArray(); }

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "Update");
			foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "LateUpdate");
			// Coroutines resume here, after every LateUpdate, whereas Unity resumes those yielding
			// null or WaitForSeconds after Update and before LateUpdate.
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.finished = true;
				else if (co.Ready()) co.Step();
				if (co.finished) coroutines.Remove(co);
			}
			Triggers();
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			keys.Clear();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; Load(level); }
		}

		public static void Run(float seconds, float deltaTime = 1 / 60f) {
			for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
		}

		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.enabled && !b.destroyed) list.Add(b);
					}
			return list;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type t, string name) {
			MethodInfo m;
			if (!methods.TryGetValue((t, name), out m))
				methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		static void Call(MonoBehaviour b, string name, params object[] args) {
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return;
			try { m.Invoke(b, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogError(b.GetType().Name + "." + name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}

		// A behaviour with OnTriggerEnter on an object with a Collider is told once when an active
		// object with a Collider and a Rigidbody comes within 1 unit.
		static void Triggers() {
			foreach (MonoBehaviour b in Live()) {
				if (Method(b.GetType(), "OnTriggerEnter") == null || b.GetComponent<Collider>() == null) continue;
				foreach (GameObject other in scene.ToArray()) {
					if (other == b.gameObject || !other.activeInHierarchy || other.GetComponent<Rigidbody>() == null) continue;
					Collider col = other.GetComponent<Collider>();
					if (col == null) continue;
					// Collider shapes, sizes and isTrigger are not consulted, only this 1-unit
					// distance, and only b's side is told. Unlike Unity, no OnTriggerStay or
					// OnTriggerExit is ever sent, even when the behaviour defines them.
					bool near = Vector3.Distance(other.transform.position, b.transform.position) <= 1;
					if (!near) inside.Remove((b, other));
					else if (inside.Add((b, other))) Call(b, "OnTriggerEnter", col);
				}
			}
		}
	}

	public class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool finished;
		float resumeAt;
		int frame;
		WWW waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready() { return Time.frameCount > frame && (waitFor != null ? waitFor.isDone : Time.time >= resumeAt); }

		internal void Step() {
			try {
				if (!routine.MoveNext()) { finished = true; return; }
			} catch (Exception e) { Debug.LogError(owner.GetType().Name + " coroutine: " + e.GetType().Name + ": " + e.Message); finished = true; return; }
			frame = Time.frameCount;
			waitFor = routine.Current as WWW;
			WaitForSeconds w = routine.Current as WaitForSeconds;
			resumeAt = w != null ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
