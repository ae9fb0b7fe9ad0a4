// The host example: does Unity's part. Builds the scenes, runs the frames in real time and, between
// frames, takes one command a line from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main(string[] args) {
		string server = "127.0.0.1";
		// The bound stops one short of the end so args[i + 1] always exists: a trailing --server
		// with no value is ignored, and when it is given twice the last one wins.
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--server") server = args[i + 1];
		// The three address fields all get the same host, so whichever of them the game reads, it
		// reaches this one server.
		Internet.ipFrance = Internet.ipBresil = Internet.ipRussie = server;

		BlockingCollection<string> commands = new BlockingCollection<string>();
		// Standard input is read on a background thread so a blocking ReadLine never stalls the
		// frames; at end of input CompleteAdding makes IsCompleted true once the queue is drained,
		// which ends the loop below.
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		Scenes.Register();
		Scenes.Start();
		string level = "";
		float waitUntil = 0;
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!Engine.QuitRequested) {
			// Roughly 16 ms between frames, but each Step gets the real time elapsed since the
			// previous one, so game time follows the wall clock even when a frame runs long.
			Thread.Sleep(16);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Step((float)(now - last));
			last = now;
			if (Engine.LevelName != level) {
				level = Engine.LevelName;
				Console.WriteLine("level: " + level);
				continue; // the new scene's Start comes first
			}
			// A wait command parks input here: frames keep running, but no command is taken until
			// Time.time reaches the deadline.
			if (Time.time < waitUntil) continue;
			string command;
			// At most one command is taken per frame, so each command sees the effects of the
			// frame before it.
			if (commands.TryTake(out command)) {
				try {
					// Do returns false only for quit, which leaves the loop and still saves the
					// preferences below.
					if (!Do(command.Trim(), ref waitUntil)) break;
				} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
					Console.WriteLine("bad command: " + command);
				}
			} else if (commands.IsCompleted) break;
		}
		PlayerPrefs.Save(); // as Unity does when the application quits
	}

	static bool Do(string command, ref float waitUntil) {
		// The first space splits the verb from its argument: "type hello world" gives verb type
		// and rest "hello world", while a bare "show" gives an empty rest.
		int space = command.IndexOf(' ');
		string verb = space < 0 ? command : command.Substring(0, space);
		string rest = space < 0 ? "" : command.Substring(space + 1);
		switch (verb) {
			case "quit": return false;
			case "click": Click(rest); break;
			// Enum.Parse is case-sensitive and throws ArgumentException for an unknown name, which
			// Main reports as a bad command.
			case "key": Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
			case "type": Engine.Type(rest); break;
			// InvariantCulture makes "1.5" parse the same whatever the machine's locale; a
			// malformed number throws FormatException, which Main catches.
			case "wait": waitUntil = Time.time + float.Parse(rest, CultureInfo.InvariantCulture); break;
			case "show": Show(); break;
			case "scroll": {
				// With no value after the object name, parts has one element and parts[1] throws
				// IndexOutOfRangeException, but only once the scrollbar has been found.
				string[] parts = rest.Split(' ');
				GameObject go = GameObject.Find(parts[0]);
				if (go == null || go.GetComponent<Scrollbar>() == null) Console.WriteLine("no scrollbar " + parts[0]);
				else go.GetComponent<Scrollbar>().value = float.Parse(parts[1], CultureInfo.InvariantCulture);
				break;
			}
			default: Console.WriteLine("commands: click METHOD, key NAME, scroll OBJECT VALUE, type TEXT, wait SECONDS, show, quit"); break;
		}
		return true;
	}

	// A UI button: the public parameterless method on the first active component that has it.
	public static bool Click(string method) {
		// Objects returns a snapshot of the scene list, and prefabs are removed from that list, so
		// a prefab's methods are never clicked.
		foreach (GameObject go in Engine.Objects()) {
			if (!go.activeInHierarchy) continue;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
				// Only public instance methods with no parameters match, declared or inherited;
				// the first match in scene order, then in component order, is the one called.
				MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (m == null) continue;
				// An exception thrown inside the method is printed but still counts as a click, so
				// the caller gets true.
				try { m.Invoke(b, null); } catch (TargetInvocationException e) { Console.WriteLine("Error: " + e.InnerException); }
				return true;
			}
		}
		Console.WriteLine("no button " + method);
		return false;
	}

	static void Show() {
		Console.WriteLine("level: " + Engine.LevelName);
		foreach (GameObject go in Engine.Objects()) {
			if (!go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text>();
			// Line breaks are folded into " / " so each object prints on one line.
			if (text != null) Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " / ").Replace("\r", ""));
			Scrollbar bar = go.GetComponent<Scrollbar>();
			if (bar != null) Console.WriteLine("  " + go.name + ": " + bar.value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
