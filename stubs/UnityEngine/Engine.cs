// The stand-in's own host API (not part of Unity): it plays the part of the Unity player for the
// example and the tests. It keeps the scene, runs frames in Unity's order (Awake on creation,
// Start before the first Update, Update, coroutines, LateUpdate, then destruction with OnDestroy
// and level loads), sends quit, focus and pause, sets the input of the next frame and the device
// settings (language, platform, paths), and tells which level the game asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel;

		static Engine() { Reset(); }

		/// <summary>The device language (default: from the machine's UI culture).</summary>
		public static SystemLanguage Language { get; set; }

		public static RuntimePlatform Platform { get; private set; }

		public static string PersistentDataPath { get; set; }

		public static string DataPath { get; private set; }

		/// <summary>The last level the game asked for with Application.LoadLevel.</summary>
		public static string RequestedLevel { get; private set; }

		/// <summary>Forgets the whole scene and sets every setting back to the device's defaults.</summary>
		public static void Reset() {
			scene.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			RequestedLevel = null;
			Language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
			Platform = RuntimePlatform.Android;
			string persistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
			if (string.IsNullOrEmpty(persistent)) {
				persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mogumon");
			}
			PersistentDataPath = persistent;
			DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
			Application.targetFrameRate = -1;
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
			AndroidJavaClass.Reset();
		}

		internal static IEnumerable<GameObject> SceneObjects() {
			return scene.Where(go => !go.destroyed).ToArray();
		}

		internal static void AddToScene(GameObject go) {
			foreach (var t in go.transform.SelfAndDescendants()) {
				if (t.gameObject.inScene) continue;
				t.gameObject.inScene = true;
				scene.Add(t.gameObject);
			}
			AwakeTree(go);
		}

		internal static void AwakeTree(GameObject go) {
			if (!go.inScene) return;
			foreach (var t in go.transform.SelfAndDescendants().ToArray()) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (var c in t.gameObject.components.ToArray()) AwakeComponent(c);
			}
		}

		internal static void AwakeComponent(Component c) {
			if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) {
				mb.awoken = true;
				Invoke(mb, "Awake", null, false);
			}
		}

		/// <summary>Calls the most derived method of that name, at any access level. False when there is none.</summary>
		internal static bool Invoke(Component target, string name, object arg, bool withArg) {
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args;
			if (ps.Length == 0) {
				args = new object[0];
			} else if (ps.Length == 1 && ps[0].GetCustomAttribute<ParamArrayAttribute>() != null) {
				args = new object[] { arg == null ? Array.CreateInstance(ps[0].ParameterType.GetElementType(), 0) : new object[] { arg } };
			} else if (ps.Length == 1) {
				args = new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			} else {
				return false;
			}
			try {
				object result = m.Invoke(target, args);
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		static IEnumerable<MonoBehaviour> LiveBehaviours() {
			foreach (var go in SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabledValue) yield return mb;
				}
			}
		}

		static void Each(string message, Action<MonoBehaviour> action) {
			foreach (var mb in LiveBehaviours().ToArray()) {
				if (mb.destroyed || !mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
				action(mb);
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame() {
			Time.Advance();
			Input.BeginFrame();
			Each("Start", mb => {
				if (mb.started) return;
				mb.started = true;
				Invoke(mb, "Start", null, false);
			});
			Each("Update", mb => { if (mb.started) Invoke(mb, "Update", null, false); });
			Each("Coroutines", mb => mb.StepCoroutines());
			Each("LateUpdate", mb => { if (mb.started) Invoke(mb, "LateUpdate", null, false); });
			ProcessDestroyQueue();
			if (pendingLevel != null) {
				RequestedLevel = pendingLevel;
				pendingLevel = null;
				foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad)) DestroyNow(go);
			}
			Input.EndFrame();
		}

		public static void RunFrames(int frames) {
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until the condition holds; false when it still does not after maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames) {
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>The device quits the application: OnApplicationQuit to every behaviour.</summary>
		public static void Quit() { Broadcast("OnApplicationQuit", null); }

		public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		static void Broadcast(string message, object arg) {
			foreach (var mb in LiveBehaviours().ToArray()) Invoke(mb, message, arg, arg != null);
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		internal static void QueueDestroy(Object obj) {
			if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void ProcessDestroyQueue() {
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			if (obj is GameObject go) {
				foreach (var t in go.transform.SelfAndDescendants().Reverse().ToArray()) {
					foreach (var c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.destroyed = true;
					scene.Remove(t.gameObject);
				}
				Transform parent = go.transform.parentTransform;
				if (parent != null) parent.children.Remove(go.transform);
			} else if (obj is Component c) {
				DestroyComponent(c);
				c.owner.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c) {
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken) Invoke(mb, "OnDestroy", null, false);
			c.destroyed = true;
		}
	}
}
