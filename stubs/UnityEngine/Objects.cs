// Stand-in for the Unity engine (not Unity's code): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destruction takes effect at once here, marking the object and removing it from the scene
		/// or from its GameObject, whereas Unity's Destroy waits until the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (!o) return;
			GameObject go = o as GameObject;
			if (go != null) go.DestroyTree();
			else { o.destroyed = true; Component c = o as Component; if (c != null) c.gameObject.components.Remove(c); }
		}

		// Copies the hierarchy of a GameObject (or of a component's GameObject) into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Unlike Unity, the copy keeps the original's name with no "(Clone)" suffix, and every
			// instance field, private or not, is copied, not only serialized ones.
			Component comp = original as Component;
			GameObject root = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = root.CloneTree(null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component c = pair.Value as Component;
				if (c == null || c is Transform) continue;
				// The walk stops at Behaviour, so the enabled field is not copied and each copy
				// starts enabled, unlike Unity, which copies the enabled state.
				for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(pair.Key);
						Object uo = v as Object;
						Object mapped;
						if (uo != null && map.TryGetValue(uo, out mapped)) v = mapped;
						f.SetValue(c, v);
					}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return comp != null ? map[comp] : copy;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types) {
			this.name = name;
			bool ui = false;
			foreach (Type t in types) ui |= t == typeof(RectTransform) || t.Namespace == "UnityEngine.UI";
			transform = ui ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
			Engine.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		void Attach(Component c) { c.gameObject = this; components.Add(c); }
		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : class {
			foreach (Component c in components) if (c is T) return c as T;
			return null;
		}
		public T[] GetComponents<T>() where T : class {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add(c as T);
			return list.ToArray();
		}
		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.scene) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal void DestroyTree() {
			foreach (GameObject go in Tree()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				Engine.scene.Remove(go);
			}
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = tag;
			copy.active = active;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components)
				if (c != transform) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			co.Step();
			if (!co.finished) Engine.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			// Setting parent keeps localPosition and localRotation, so the world position changes;
			// Unity's parent setter keeps the world position and rotation instead.
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
