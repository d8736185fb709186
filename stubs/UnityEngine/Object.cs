// Stand-in for Unity's UnityEngine.Object: destroyed objects compare equal to null, Instantiate clones, Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = IsNull (a), bNull = IsNull (b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull (o); }

		public override bool Equals (object other) { return other is Object o ? this == o : other == null && IsNull (this); }

		public override int GetHashCode () { return instanceId; }

		/// <summary>
		/// Only the short type name is used here, giving "Player (GameObject)", whereas Unity
		/// prints the full type name, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		public static void Destroy (Object obj, float t)
		{
			if (IsNull (obj)) return;
			Engine.ScheduleDestroy (obj, t);
		}

		public static void DestroyObject (Object obj) { Destroy (obj, 0f); }

		public static void DontDestroyOnLoad (Object target)
		{
			// The root of the object's hierarchy is marked silently here, whereas Unity logs a
			// warning when the object is not a root.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (T found in FindObjectsOfType<T> ()) return found;
			return null;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> list = new List<T> ();
			foreach (GameObject go in Engine.AllSceneObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (go is T g) list.Add (g);
				foreach (Component c in go.components) if (c is T t) list.Add (t);
			}
			return list.ToArray ();
		}

		public static Object Instantiate (Object original) { return Instantiate (original, null, false, null); }

		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate (original, null, false, t => { t.position = position; t.rotation = rotation; });
		}

		static Object Instantiate (Object original, Transform parent, bool worldStays, Action<Transform> place)
		{
			if (IsNull (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
			// An asset such as a ScriptableObject gets a fresh instance with default field values,
			// and only its name is copied, whereas Unity copies its serialized data into the
			// clone.
			if (!(original is GameObject) && !(original is Component)) {
				Object copy = (Object)Activator.CreateInstance (original.GetType ());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject clone = CloneHierarchy (source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c) CopyFields (c, (Component)pair.Value, map);
			if (parent != null) clone.transform.SetParent (parent, worldStays);
			else clone.transform.SetParent (null, false);
			if (place != null) place (clone.transform);
			Engine.Created (clone);
			return original is GameObject ? (Object)clone : map[original];
		}

		static GameObject CloneHierarchy (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject (source.name, true);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelfValue = source.activeSelf;
			map[source] = clone;
			foreach (Component c in source.components) {
				Component copy;
				if (c is Transform) {
					Transform from = (Transform)c;
					copy = c is RectTransform && !(clone.transform is RectTransform) ? clone.ReplaceTransform () : clone.transform;
					clone.transform.CopyLocal (from);
				} else {
					copy = (Component)Activator.CreateInstance (c.GetType ());
					copy.Attach (clone);
					clone.components.Add (copy);
				}
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneHierarchy (child.gameObject, map).transform.SetParent (clone.transform, false);
			return clone;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]> ();

		internal static FieldInfo[] SerializedFields (Type type)
		{
			if (fieldCache.TryGetValue (type, out FieldInfo[] fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo> ();
			for (Type t = type; t != null && t != typeof (Component) && t != typeof (Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || typeof (Delegate).IsAssignableFrom (f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined (typeof (SerializeField), false) || t.Assembly == typeof (Object).Assembly) list.Add (f);
				}
			}
			return fieldCache[type] = list.ToArray ();
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform) return;
			foreach (FieldInfo f in SerializedFields (from.GetType ()))
				f.SetValue (to, CopyValue (f.GetValue (from), map));
		}

		static object CopyValue (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue (o, out Object mapped) ? mapped : o;
			if (value is Events.UnityEventBase unityEvent) {
				Events.UnityEventBase copy = (Events.UnityEventBase)Activator.CreateInstance (value.GetType ());
				foreach (var call in unityEvent.persistent)
					copy.persistent.Add (((Object)CopyValue (call.target, map), call.method, call.argument));
				return copy;
			}
			if (value is Array array) {
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue (CopyValue (array.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType ().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list) copy.Add (CopyValue (item, map));
				return copy;
			}
			// Any other object, such as an instance of a serializable class, is shared by
			// reference between the original and the clone, whereas Unity gives the clone its own
			// copy.
			return value;
		}
	}

	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
	public class ContextMenu : Attribute { public ContextMenu (string itemName) { } }
}
