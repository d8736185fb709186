// The engine loop of this stand-in for the Unity player: scenes, object lifecycle messages, frames, coroutines,
// Invoke, triggers and destruction. The start registers scenes and drives frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject> ();
		static readonly List<Component> awake = new List<Component> ();
		static readonly HashSet<Component> awakeSet = new HashSet<Component> ();
		static readonly List<Component> pendingStart = new List<Component> ();
		static readonly List<Object> destroyQueue = new List<Object> ();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>> ();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		static readonly HashSet<long> overlaps = new HashSet<long> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static int pendingScene = -1;

		/// <summary>The fixed frame step in seconds.</summary>
		public static float frameStep = 1f / 30f;


		public static void RegisterScene (int index, Action build) { scenes[index] = build; }

		public static void LoadScene (int index)
		{
			if (!scenes.ContainsKey (index)) { Debug.LogError ("Scene " + index + " couldn't be loaded: it is not registered."); return; }
			pendingScene = index;
		}

		/// <summary>A template object, out of the scene, that runs no scripts: Instantiate makes live copies of it.</summary>
		public static GameObject NewPrefab (string name)
		{
			GameObject go = new GameObject (name, true);
			go.detached = false;
			go.prefab = true;
			return go;
		}

		/// <summary>Puts templates into the scene as they are, as a scene file's objects: all are there before any Awake.</summary>
		public static void Place (params GameObject[] objects)
		{
			foreach (GameObject go in objects) { go.prefab = false; AddRoot (go); }
			foreach (GameObject go in objects) if (go.IsLive) LiveChanged (go, true);
		}

		public static IEnumerable<GameObject> Roots () { return roots.ToArray (); }

		public static IEnumerable<GameObject> AllSceneObjects ()
		{
			List<GameObject> all = new List<GameObject> ();
			foreach (GameObject root in roots) Gather (root.transform, all);
			return all;
		}

		static void Gather (Transform t, List<GameObject> all)
		{
			all.Add (t.gameObject);
			foreach (Transform child in t.children) Gather (child, all);
		}

		internal static void AddRoot (GameObject go) { if (!roots.Contains (go)) roots.Add (go); }
		internal static void RemoveRoot (GameObject go) { roots.Remove (go); }

		internal static bool IsAwake (Component c) { return awakeSet.Contains (c); }

		internal static void Created (GameObject clone)
		{
			List<Component> hierarchy = new List<Component> ();
			CollectComponents (clone.transform, hierarchy);
			foreach (Component c in hierarchy) c.gameObject.detached = false;
			if (clone.transform.parent == null) AddRoot (clone);
			if (clone.IsLive) LiveChanged (clone, true);
		}

		internal static void Awaken (Component c)
		{
			if (!awakeSet.Add (c)) return;
			awake.Add (c);
			if (!(c is MonoBehaviour)) return;
			Call (c, "Awake");
			if (c.destroyed) return;
			pendingStart.Add (c);
			if (((Behaviour)c).enabled) Call (c, "OnEnable");
		}

		internal static void LiveChanged (GameObject go, bool live)
		{
			List<Component> hierarchy = new List<Component> ();
			CollectComponents (go.transform, hierarchy);
			foreach (Component c in hierarchy) {
				if (c.destroyed || c.gameObject.IsLive != live) continue;
				if (live) {
					if (!awakeSet.Contains (c)) Awaken (c);
					else if (c is Behaviour b && b.enabled) Call (c, "OnEnable");
				} else if (awakeSet.Contains (c)) {
					if (c is MonoBehaviour m) m.StopAllCoroutines ();
					if (c is Behaviour b && b.enabled) Call (c, "OnDisable");
				}
			}
		}

		static void CollectComponents (Transform t, List<Component> list)
		{
			list.AddRange (t.gameObject.components);
			foreach (Transform child in t.children.ToArray ()) CollectComponents (child, list);
		}

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			if (delay > 0f) timedDestroys.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
			else if (!destroyQueue.Contains (obj)) destroyQueue.Add (obj);
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			// A Transform here takes its whole GameObject with it, whereas Unity refuses to
			// destroy a Transform and logs an error.
			if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
			if (go != null) {
				List<Component> hierarchy = new List<Component> ();
				CollectComponents (go.transform, hierarchy);
				foreach (Component c in hierarchy) DestroyComponent (c);
				foreach (Component c in hierarchy) if (c is Transform t) t.gameObject.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
				roots.Remove (go);
			} else if (obj is Component c) {
				DestroyComponent (c);
				c.gameObject.components.Remove (c);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent (Component c)
		{
			if (c.destroyed) return;
			if (awakeSet.Contains (c)) {
				if (c is MonoBehaviour m) m.StopAllCoroutines ();
				if (c is Behaviour b && b.enabled && c.gameObject.IsLive) Call (c, "OnDisable");
				Call (c, "OnDestroy");
				awakeSet.Remove (c);
			}
			c.destroyed = true;
		}

		#region Messages

		static MethodInfo Find (Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			if (methods.TryGetValue (key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (m.GetParameters ().Length == args || (args == 1 && m.GetParameters ().Length == 0))) { found = m; break; }
			return methods[key] = found;
		}

		internal static object Invoke (Component c, string name, object value)
		{
			MethodInfo m = Find (c.GetType (), name, 1);
			if (m == null) return null;
			return m.Invoke (c, m.GetParameters ().Length == 0 ? null : new[] { value });
		}

		/// <summary>Calls a message on a script if it has it; an exception is logged and the frame goes on.</summary>
		internal static bool Call (Component c, string name, object value = null, bool withValue = false)
		{
			MethodInfo m = Find (c.GetType (), name, withValue ? 1 : 0);
			if (m == null) return false;
			try {
				object result = m.Invoke (c, m.GetParameters ().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) mb.StartCoroutine (routine);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
			return true;
		}

		internal static bool Send (Component c, string name, object value) { return Call (c, name, value, true); }

		#endregion

		#region Frames

		/// <param name="input">The device's input of this frame (a tap), handled as Unity's event system does: in the Update
		/// phase, after the physics step, so that what it destroys is gone before the next one.</param>
		public static void Frame (Action input = null)
		{
			Time.Advance (frameStep);
			foreach (KeyValuePair<Object, float> pair in timedDestroys.ToArray ())
				if (Time.time >= pair.Value) { timedDestroys.Remove (pair); ScheduleDestroy (pair.Key, 0f); }

			RunStarts ();
			// One trigger check per frame, where Unity may run zero or several fixed physics steps
			// in a frame.
			Physics.CheckTriggers ();
			if (input != null) try { input (); } catch (Exception e) { Debug.LogException (e); }
			// Only Update and LateUpdate are sent each frame; no FixedUpdate ever runs here,
			// unlike Unity.
			ForEachLive ("Update");
			foreach (Component c in awake.ToArray ())
				if (c is MonoBehaviour m && !m.destroyed && m.gameObject.IsLive) RunInvokes (m);
			foreach (Component c in awake.ToArray ())
				if (c is MonoBehaviour m && !m.destroyed && m.gameObject.IsLive) RunCoroutines (m);
			ForEachLive ("LateUpdate");
			EndFrame ();
		}

		static void RunStarts ()
		{
			foreach (Component c in pendingStart.ToArray ()) {
				if (c.destroyed) { pendingStart.Remove (c); continue; }
				if (!c.gameObject.IsLive || !((Behaviour)c).enabled) continue;
				pendingStart.Remove (c);
				Call (c, "Start");
			}
		}

		static void ForEachLive (string message)
		{
			foreach (Component c in awake.ToArray ())
				if (c is MonoBehaviour m && !m.destroyed && m.enabled && m.gameObject.IsLive && !pendingStart.Contains (c)) Call (c, message);
		}

		static void RunInvokes (MonoBehaviour m)
		{
			foreach (KeyValuePair<string, float> invoke in m.invokes.ToArray ()) {
				if (Time.time < invoke.Value || !m.invokes.Remove (invoke)) continue;
				if (Find (m.GetType (), invoke.Key, 0) == null) Debug.LogError ("Trying to Invoke method: " + m.GetType ().Name + "." + invoke.Key + " couldn't be called.");
				else Call (m, invoke.Key);
			}
		}

		static void RunCoroutines (MonoBehaviour m)
		{
			foreach (Coroutine co in m.coroutines.ToArray ()) {
				if (co.done || !Ready (co)) continue;
				Step (co);
			}
		}

		static bool Ready (Coroutine co)
		{
			object wait = co.waitingFor;
			if (wait is Coroutine nested) return nested.done;
			if (wait is WaitForSeconds) return (co.realtime ? Time.unscaledTime : Time.time) >= co.resumeAt;
			return Time.frameCount > co.resumeAt;
		}

		internal static void Step (Coroutine co)
		{
			while (!co.done) {
				IEnumerator top = co.stack.Peek ();
				bool moved;
				try {
					moved = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					Finish (co);
					return;
				}
				if (co.done) return;
				if (!moved) {
					co.stack.Pop ();
					if (co.stack.Count == 0) { Finish (co); return; }
					continue;
				}
				object current = top.Current;
				co.waitingFor = current;
				if (current is WaitForSeconds w) {
					co.realtime = false;
					co.resumeAt = Time.time + w.seconds;
				} else if (current is Coroutine) {
				} else if (current is IEnumerator nested && !(current is CustomYieldInstruction && !((CustomYieldInstruction)current).keepWaiting)) {
					co.stack.Push (nested);
					continue;
				} else {
					co.waitingFor = null;
					co.resumeAt = Time.frameCount;
				}
				return;
			}
		}

		static void Finish (Coroutine co)
		{
			co.done = true;
			co.owner.coroutines.Remove (co);
		}

		static void EndFrame ()
		{
			while (destroyQueue.Count > 0) {
				Object[] queue = destroyQueue.ToArray ();
				destroyQueue.Clear ();
				foreach (Object obj in queue) DestroyNow (obj);
			}
			awake.RemoveAll (c => c.destroyed);
			if (pendingScene >= 0) {
				int index = pendingScene;
				pendingScene = -1;
				foreach (GameObject root in roots.ToArray ()) if (!root.dontDestroyOnLoad) DestroyNow (root);
				awake.RemoveAll (c => c.destroyed);
				Application.loadedLevel = index;
				Time.LevelLoaded ();
				scenes[index] ();
			}
		}

		#endregion
	}
}
