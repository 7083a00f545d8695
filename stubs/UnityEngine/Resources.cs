// Stand-in for UnityEngine.Resources and the assets it gives (Unity 4): `<dataPath>/Resources/<path>.<ext>`:
// .txt/.xml/.bytes as a TextAsset, .png as a Texture2D (its size read from the PNG header),
// .prefab as a prefab read from JSON (see DESIGN.md "Prefabs"), .asset as an asset of the type asked for
// (its fields as JSON). A missing asset gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] data;

		internal TextAsset(byte[] data) { this.data = data; }

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	public class Texture : Object {
		public virtual int width { get; protected set; }

		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".xml", ".bytes" };

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type) {
			Object asset = LoadAsset(path, type);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Frees nothing and keeps the cache, unlike Unity, which unloads the assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static Object LoadAsset(string path, Type type) {
			// Cached by path alone, so a later Load of the same path that asks for another type
			// gets the first asset found, which Load then turns into null unless it is of that
			// type.
			if (cache.TryGetValue(path, out Object cached)) return cached;
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			Object asset = null;
			// Only the first of .prefab, .png, .asset and the text extensions that exists is used,
			// unlike Unity, which picks the asset of the type asked for among assets with the same
			// name.
			if (File.Exists(basePath + ".prefab")) {
				asset = PrefabReader.Read(File.ReadAllText(basePath + ".prefab"));
			} else if (File.Exists(basePath + ".png")) {
				byte[] png = File.ReadAllBytes(basePath + ".png");
				// Only the width and height are read, and the texture keeps no pixels, unlike a
				// texture that Unity loads.
				asset = new Texture2D(ReadBigEndian(png, 16), ReadBigEndian(png, 20));
			} else if (File.Exists(basePath + ".asset")) {
				// An asset of the type asked for (such as an SsAnimation): its fields by name, as JSON.
				asset = PrefabReader.ReadAsset(File.ReadAllText(basePath + ".asset"), type);
			} else {
				string file = textExtensions.Select(e => basePath + e).FirstOrDefault(File.Exists);
				if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
			}
			if (asset != null) {
				asset.name = Path.GetFileName(path);
				cache[path] = asset;
			}
			return asset;
		}

		static int ReadBigEndian(byte[] data, int offset) {
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}

	/// <summary>Reads a prefab: a GameObject tree kept out of the scene, with its components' fields set.</summary>
	static class PrefabReader {
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Read(string json) {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				var fields = new List<(Component, JsonElement)>();
				GameObject root = Build(doc.RootElement, null, fields);
				foreach (var (component, element) in fields) {
					foreach (JsonProperty p in element.EnumerateObject()) {
						if (p.Name != "type") SetMember(component, p.Name, p.Value, root);
					}
				}
				return root;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fields) {
			var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", false);
			if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("active", out JsonElement active)) go.activeSelfValue = active.GetBoolean();
			if (parent != null) {
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			if (e.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3), null);
			if (e.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3), null);
			if (e.TryGetProperty("components", out JsonElement comps)) {
				foreach (JsonElement c in comps.EnumerateArray()) {
					Type type = FindType(c.GetProperty("type").GetString());
					var component = (Component)Activator.CreateInstance(type, true);
					go.Attach(component);
					fields.Add((component, c));
				}
			}
			if (e.TryGetProperty("children", out JsonElement children)) {
				foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, fields);
			}
			return go;
		}

		internal static Object ReadAsset(string json, Type type) {
			using (JsonDocument doc = JsonDocument.Parse(json)) return (Object)Convert(doc.RootElement, type, null);
		}

		static Type FindType(string name) {
			if (types.TryGetValue(name, out Type found)) return found;
			found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => {
				try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
			}).FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
			types[name] = found ?? throw new InvalidDataException("prefab: no component type " + name);
			return found;
		}

		static void SetMember(Component c, string name, JsonElement value, GameObject root) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f != null) {
					f.SetValue(c, Convert(value, f.FieldType, root));
					return;
				}
				PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) {
					p.SetValue(c, Convert(value, p.PropertyType, root));
					return;
				}
			}
			throw new InvalidDataException("prefab: " + c.GetType().Name + " has no field " + name);
		}

		static float[] Floats(JsonElement e) { return e.EnumerateArray().Select(x => x.GetSingle()).ToArray(); }

		static object Convert(JsonElement e, Type type, GameObject root) {
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return e.GetString();
			if (type == typeof(bool)) return e.GetBoolean();
			if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
			if (type.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), type);
			if (type == typeof(Vector3)) { var v = Floats(e); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
			if (type == typeof(Vector2)) { var v = Floats(e); return new Vector2(v[0], v[1]); }
			if (type == typeof(Color)) { var v = Floats(e); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1); }
			if (type.IsArray) {
				Type element = type.GetElementType();
				JsonElement[] items = e.EnumerateArray().ToArray();
				Array array = Array.CreateInstance(element, items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], element, root), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], root));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type) && e.ValueKind == JsonValueKind.Object) {
				// An asset written inline (such as an SsAnimation): its fields by name.
				object asset = Activator.CreateInstance(type, true);
				foreach (JsonProperty p in e.EnumerateObject()) {
					FieldInfo f = type.GetField(p.Name);
					f.SetValue(asset, Convert(p.Value, f.FieldType, root));
				}
				return asset;
			}
			if (typeof(Object).IsAssignableFrom(type)) {
				string reference = e.GetString();
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
					Transform found = root.transform.SelfAndDescendants().FirstOrDefault(t => t.name == reference);
					if (found != null) return type == typeof(GameObject) ? found.gameObject : (object)found.gameObject.GetComponent(type);
				}
				return Resources.Load(reference, type);
			}
			throw new InvalidDataException("prefab: cannot set a " + type.Name);
		}
	}
}
