// Stand-in for the Unity engine (not Unity's code): audio, animation, physics, camera, render and UI
// parts. They hold state only.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public enum WrapMode { Default, Once, Loop }

	public class Animation : Behaviour {
		public WrapMode wrapMode;
		string playing;
		/// <summary>
		/// Any clip name is accepted and true is returned; Unity returns false when the clip cannot
		/// be played.
		/// </summary>
		public bool Play(string clip) { playing = clip; return true; }
		public void CrossFade(string clip) { playing = clip; }
		public void Stop() { playing = null; }
		public bool IsPlaying(string clip) { return playing == clip; }
	}

	public class ParticleEmitter : Component {
		public int particleCount { get; private set; }
		public void Emit() { particleCount++; }
	}

	public class NavMeshAgent : Behaviour { }
	public class Collider : Component { }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (GameObject go in Engine.scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Scrollbar : Behaviour {
		public float value;
	}
}
