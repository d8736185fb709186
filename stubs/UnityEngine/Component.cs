// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: messages, coroutines, Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;

		internal void Attach (GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return owner.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return owner.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				if (gameObject != null && gameObject.IsLive && Engine.IsAwake (this)) Engine.Call (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal MonoBehaviour owner;
		internal object waitingFor;
		internal float resumeAt;
		internal bool realtime;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>> ();

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push (routine);
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add (co);
			Engine.Step (co);
			return co;
		}

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			IEnumerator routine = Engine.Invoke (this, methodName, value) as IEnumerator;
			if (routine == null) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine (routine);
		}

		public void StopCoroutine (Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			coroutines.Remove (routine);
		}

		public void StopCoroutine (IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray ()) if (co.stack.Contains (routine)) StopCoroutine (co);
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear ();
		}

		public void Invoke (string methodName, float time) { invokes.Add (new KeyValuePair<string, float> (methodName, Time.time + time)); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}
}
