// Stand-in for the DebugConsole script (not its code): writes through Debug.Log.
using UnityEngine;

public class DebugConsole {
	public static void Log(string message) {
		Debug.Log(message);
	}
}
