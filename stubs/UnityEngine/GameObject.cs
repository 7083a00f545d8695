// Stand-in for UnityEngine.GameObject (Unity 4): components, activation, tags, Find among the
// active objects of the scene, SendMessage by name, and the renderer/camera shortcuts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool inScene;
		internal bool keptOnLoad;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, false) {
			Engine.AddToScene(this);
		}

		internal GameObject(string name, bool unused) {
			this.name = name;
			Attach(new Transform());
		}

		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parentTransform) {
					if (!t.gameObject.activeSelfValue) return false;
				}
				return true;
			}
		}

		public void SetActiveRecursively(bool state) {
			foreach (var t in transform.SelfAndDescendants()) t.gameObject.activeSelfValue = state;
			if (state) Engine.AwakeTree(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(Type type) {
			foreach (var c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component {
			foreach (var t in transform.SelfAndDescendants()) {
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().Where(c => !c.destroyed).ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			var list = new List<T>();
			foreach (var t in transform.SelfAndDescendants()) {
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			}
			return list.ToArray();
		}

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (inScene && activeInHierarchy) Engine.AwakeComponent(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (var c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Invoke(c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/');
				foreach (var go in Engine.SceneObjects()) {
					if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy) {
						Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
						if (parts.Length == 1) return go;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		/// <summary>
		/// Any tag string is accepted here, and one that no object has gives null, unlike Unity,
		/// which throws when the tag is not defined in the project's tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.SceneObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}
	}
}
