// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour (Unity 4): the shortcuts to the
// owning GameObject, enabled, and coroutines that follow `yield return null` and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Renderer renderer { get { return owner.renderer; } }

		public Camera camera { get { return owner.camera; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }

		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		internal bool enabledValue = true;

		/// <summary>
		/// Setting enabled here only stores the flag, unlike Unity, which also calls OnEnable or
		/// OnDisable.
		/// </summary>
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
	}

	public sealed class Coroutine {
		internal readonly IEnumerator routine;
		internal float resumeAt = -1f;
		internal bool done;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Step() {
			resumeAt = -1f;
			if (!routine.MoveNext()) {
				done = true;
				return;
			}
			if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
		}

		internal bool Ready {
			get {
				if (resumeAt >= 0f) return Time.time >= resumeAt;
				if (routine.Current is Coroutine inner) return inner.done;
				return true;
			}
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Here it starts even on an inactive object, unlike Unity, which refuses with an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine(routine);
			co.Step();
			if (!co.done) coroutines.Add(co);
			return co;
		}

		public void StopAllCoroutines() {
			foreach (var co in coroutines) co.done = true;
			coroutines.Clear();
		}

		internal void StepCoroutines() {
			foreach (var co in coroutines.ToArray()) {
				if (destroyed || !gameObject.activeInHierarchy) return;
				if (!co.done && co.Ready) co.Step();
				if (co.done) coroutines.Remove(co);
			}
		}
	}
}
