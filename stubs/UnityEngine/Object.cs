// Stand-in for UnityEngine.Object (Unity 4): names, instance ids, Instantiate as a deep copy of a
// GameObject tree with its components' serialized fields, Destroy at the end of the frame,
// DontDestroyOnLoad, and Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextInstanceId;
		readonly int instanceId = ++nextInstanceId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) {
			if (o == null) return IsNull(this);
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() { return instanceId; }

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// The rotation argument is ignored in this stub, unlike Unity, which gives the clone
			// that rotation.
			return Cloner.Clone(original, position);
		}

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		/// <summary>The components of that type on the scene's active objects.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			// Only components are collected, so asking for GameObject or an asset type gives an
			// empty array here, unlike Unity, which also returns other loaded objects of that
			// type.
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
				}
			}
			return found.ToArray();
		}

		internal Object ShallowCopy() {
			Object copy = (Object)MemberwiseClone();
			typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++nextInstanceId);
			return copy;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	/// <summary>Instantiate: copies a GameObject tree, its components and their serialized fields,
	/// pointing references inside the tree at the copies; Awake runs once the whole copy exists.</summary>
	static class Cloner {
		internal static Object Clone(Object original, Vector3? position) {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			foreach (var pair in map) {
				if (pair.Key is Component c && !(pair.Key is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			Engine.AddToScene(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value;
					if (Convert(f.GetValue(from), f.FieldType, map, engineType, out value)) f.SetValue(to, value);
				}
			}
		}

		static bool Convert(object value, Type type, Dictionary<Object, Object> map, bool engineType, out object result) {
			result = value;
			if (value == null || value is string || type.IsValueType) return true;
			if (value is Object o) {
				if (map.TryGetValue(o, out Object mapped)) result = mapped;
				return true;
			}
			if (value is Array array) {
				Type element = type.GetElementType() ?? typeof(object);
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++) {
					if (Convert(array.GetValue(i), element, map, engineType, out object e)) copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				Type element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					Convert(item, element, map, engineType, out object e);
					list.Add(e);
				}
				result = list;
				return true;
			}
			// Any other reference value in a game component, such as an instance of a serializable
			// class, is not copied and keeps the clone's own initial value, unlike Unity, which
			// copies serializable class fields by value.
			return engineType;
		}
	}
}

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
