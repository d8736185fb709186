// Stand-in for Unity's UnityEngine.GameObject: components, tags, layers and the active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true;
		internal bool dontDestroyOnLoad;
		internal bool prefab;
		internal bool detached;
		Transform transformValue;

		/// <summary>
		/// Any string is accepted as a tag here and nothing checks it, whereas Unity throws when a
		/// tag that is not defined in its tag settings is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) : this (name, false) { }

		internal GameObject (string name, bool detached)
		{
			this.name = name;
			transformValue = new Transform ();
			transformValue.Attach (this);
			components.Add (transformValue);
			this.detached = detached;
			if (!detached) Engine.AddRoot (this);
		}

		internal RectTransform ReplaceTransform ()
		{
			RectTransform rect = new RectTransform ();
			rect.Attach (this);
			rect.TakeHierarchyFrom (transformValue);
			components[components.IndexOf (transformValue)] = rect;
			transformValue = rect;
			return rect;
		}

		public Transform transform { get { return transformValue; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = transformValue; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue) return false;
				return !destroyed;
			}
		}

		internal bool IsLive {
			get {
				for (Transform t = transformValue; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue || t.gameObject.detached || t.gameObject.prefab) return false;
				return !destroyed;
			}
		}


		public void SetActive (bool value)
		{
			if (activeSelfValue == value) return;
			bool wasLive = IsLive;
			activeSelfValue = value;
			if (wasLive != IsLive) Engine.LiveChanged (this, !wasLive);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			if (type == typeof (RectTransform)) return transformValue as RectTransform ?? ReplaceTransform ();
			if (type == typeof (Transform)) return transformValue;
			Component c = (Component)Activator.CreateInstance (type);
			c.Attach (this);
			components.Add (c);
			if (IsLive) Engine.Awaken (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}

		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all[0] : default (T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> list = new List<T> ();
			Collect (transformValue, list, includeInactive);
			return list.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeSelfValue) return;
			foreach (Component c in t.gameObject.components) if (!c.destroyed && c is T found) list.Add (found);
			foreach (Transform child in t.children) Collect (child, list, includeInactive);
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transformValue; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null && !found.Equals (null)) return found;
			}
			return default (T);
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components) if (!c.destroyed && c is T found) list.Add (found);
			return list.ToArray ();
		}

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Send (c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] path = name.TrimStart ('/').Split (new[] { '/' }, 2);
				foreach (GameObject root in Engine.Roots ())
					if (root.name == path[0] && root.activeInHierarchy) {
						Transform found = root.transform.Find (path[1]);
						if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.AllSceneObjects ()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] all = FindGameObjectsWithTag (tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined simply matches nothing here, so FindGameObjectWithTag gives
		/// null and FindGameObjectsWithTag gives an empty array, whereas Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject go in Engine.AllSceneObjects ()) if (go.tag == tag && go.activeInHierarchy) list.Add (go);
			return list.ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
