// Stand-in for UnityEngine.Transform (Unity 4): parent and children, local and world position and
// scale with no rotation, Translate, Find. Setting parent keeps the world position, as Unity's does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get {
				if (parentTransform == null) return localPosition;
				return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				localPosition = Divide(value - parentTransform.position, parentTransform.lossyScale, localPosition);
			}
		}

		static Vector3 Divide(Vector3 v, Vector3 by, Vector3 fallback) {
			return new Vector3(by.x != 0 ? v.x / by.x : fallback.x, by.y != 0 ? v.y / by.y : fallback.y, by.z != 0 ? v.z / by.z : fallback.z);
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				Vector3 scale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				localScale = parentTransform == null ? scale : Divide(scale, parentTransform.lossyScale, localScale);
				position = world;
			}
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				Transform found = null;
				foreach (var c in current.children) {
					if (c.name == part && !c.destroyed) {
						found = c;
						break;
					}
				}
				if (found == null) return null;
				current = found;
			}
			return current;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal IEnumerable<Transform> SelfAndDescendants() {
			yield return this;
			foreach (var c in children.ToArray()) {
				foreach (var t in c.SelfAndDescendants()) yield return t;
			}
		}
	}
}
