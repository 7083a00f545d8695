// Stand-ins for Unity's drawing and picking (Unity 4). Nothing is drawn: Mesh, MeshFilter, Renderer,
// MeshRenderer, Material, Shader and TextMesh keep the values set on them (a TextMesh's bounds grow
// with its text). Camera maps a screen point to a ray for an orthographic camera, and
// Physics.RaycastAll hits the MeshColliders whose mesh, placed in the world, lies under the ray.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Bounds {
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } }

		internal static Bounds Enclosing(IEnumerable<Vector3> points) {
			Vector3[] p = points.ToArray();
			if (p.Length == 0) return new Bounds();
			var min = new Vector3(p.Min(v => v.x), p.Min(v => v.y), p.Min(v => v.z));
			var max = new Vector3(p.Max(v => v.x), p.Max(v => v.y), p.Max(v => v.z));
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public sealed class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public Bounds bounds { get { return Bounds.Enclosing(vertices); } }

		public void Clear() {
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Gives a new Shader for any name and never null, unlike Unity, which returns null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }

		public void SetColor(string property, Color value) {
			if (property == "_Color") color = value;
			colors[property] = value;
		}

		public Color GetColor(string property) {
			if (property == "_Color") return color;
			return colors.TryGetValue(property, out Color c) ? c : Color.white;
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		public bool castShadows;
		public bool receiveShadows;

		public Material material {
			get {
				// Returns the shared material itself, so a change reaches every renderer sharing
				// it, unlike Unity, which gives each renderer its own copy on first use.
				if (sharedMaterial == null) sharedMaterial = new Material((Shader)null);
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>World bounds: the mesh placed in the world, or the text of a TextMesh.</summary>
		public Bounds bounds {
			get {
				Transform t = transform;
				TextMesh text = GetComponent<TextMesh>();
				if (text != null) {
					Vector3 size = Vector3.Scale(text.LocalSize, t.lossyScale);
					return new Bounds(t.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0));
				}
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null) return new Bounds(t.position, Vector3.zero);
				return Bounds.Enclosing(filter.sharedMesh.vertices.Select(v => t.position + Vector3.Scale(t.lossyScale, v)));
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public enum TextAnchor {
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
		public int fontSize = 0;
		public TextAnchor anchor;

		/// <summary>The text's size before scaling: each character as wide as it is high for a full-width
		/// one and half that for ASCII, one line height a line.</summary>
		internal Vector3 LocalSize {
			get {
				float em = characterSize * (fontSize > 0 ? fontSize : 13) / 10f;
				string[] lines = (text ?? "").Split('\n');
				float width = lines.Max(l => l.Sum(ch => ch < 0x80 ? 0.5f : 1f)) * em;
				return new Vector3(width, lines.Length * em, 0);
			}
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Orthographic with size 240 by default here, whereas a new Unity camera is perspective
		/// with an orthographic size of 5.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 240f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = Color.black;

		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}

		Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			float x = c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
			float y = c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize;
			return new Vector3(x, y, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			float x = ((p.x - c.x) / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width;
			float y = ((p.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, p.z - c.z);
		}

		/// <summary>The ray through a screen point, looking down +z from the near plane.</summary>
		public Ray ScreenPointToRay(Vector3 p) {
			// Always a straight +z ray from the screen point, even when orthographic is false and
			// whatever the camera's rotation, unlike Unity, which casts a perspective camera's
			// rays out from the camera's position.
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(origin, Vector3.forward);
		}
	}

	public struct RaycastHit {
		public Collider collider;
		internal float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray) {
			var hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (MeshCollider c in go.GetComponents<MeshCollider>()) {
					if (!c.enabled || c.sharedMesh == null) continue;
					float? d = Intersect(ray, c.sharedMesh, c.transform);
					if (d.HasValue) {
						hits.Add(new RaycastHit { collider = c, distance = d.Value });
					}
				}
			}
			// Sorted nearest first, and only MeshColliders are tested, whereas Unity leaves the
			// order of RaycastAll results undefined and also tests its other kinds of collider.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static float? Intersect(Ray ray, Mesh mesh, Transform t) {
			Vector3[] v = mesh.vertices.Select(p => t.position + Vector3.Scale(t.lossyScale, p)).ToArray();
			int[] tri = mesh.triangles;
			float? best = null;
			for (int i = 0; i + 2 < tri.Length; i += 3) {
				float? d = IntersectTriangle(ray, v[tri[i]], v[tri[i + 1]], v[tri[i + 2]]);
				if (d.HasValue && (!best.HasValue || d.Value < best.Value)) best = d;
			}
			return best;
		}

		// Möller–Trumbore, both faces.
		static float? IntersectTriangle(Ray ray, Vector3 a, Vector3 b, Vector3 c) {
			Vector3 e1 = b - a, e2 = c - a;
			Vector3 p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-9f) return null;
			float inv = 1f / det;
			Vector3 s = ray.origin - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < 0f || u > 1f) return null;
			Vector3 q = Vector3.Cross(s, e1);
			float w = Vector3.Dot(ray.direction, q) * inv;
			if (w < 0f || u + w > 1f) return null;
			float d = Vector3.Dot(e2, q) * inv;
			return d >= 0f ? d : (float?)null;
		}
	}
}
