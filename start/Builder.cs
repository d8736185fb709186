// Builds objects as the Unity project's scenes and prefabs held them: the scripts, the components the scripts get
// from their own object, the children they look up, and the inspector references, with blank placeholders for art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Builder
{
	static readonly Assembly game = typeof (GameController).Assembly;

	/// <summary>Components that a script gets from its own object, added wherever the script goes.</summary>
	static readonly Dictionary<Type, Type[]> requires = new Dictionary<Type, Type[]> {
		{ typeof (UIViewController), new[] { typeof (RectTransform), typeof (Canvas), typeof (CanvasGroup), typeof (GraphicRaycaster) } },
		{ typeof (BirdController), new[] { typeof (Animator) } },
		{ typeof (BlinkingLight), new[] { typeof (Light) } },
		{ typeof (LightFlicker), new[] { typeof (Light) } },
		{ typeof (CarController), new[] { typeof (BoxCollider) } },
		{ typeof (PedestrianController), new[] { typeof (BoxCollider) } },
		{ typeof (RocketController), new[] { typeof (BoxCollider) } },
		{ typeof (NukeController), new[] { typeof (BoxCollider) } },
		{ typeof (MiniUFOProjectileController), new[] { typeof (BoxCollider) } },
		{ typeof (CensusViewController), new[] { typeof (HorizontalScrollView) } },
		{ typeof (StatueItemPickerViewController), new[] { typeof (HorizontalScrollView) } },
		{ typeof (GUIFadeAnimationController), new[] { typeof (RectTransform), typeof (CanvasGroup) } },
		{ typeof (GUIFlashingController), new[] { typeof (RectTransform), typeof (CanvasGroup) } },
		{ typeof (GUIShowHideController), new[] { typeof (RectTransform) } },
		{ typeof (GUISwayAnimationController), new[] { typeof (RectTransform) } },
		{ typeof (GameplayPopupAnimationController), new[] { typeof (RectTransform) } },
		{ typeof (GameController), new[] { typeof (PowerUpController) } },
		{ typeof (GameplayUIController), new[] { typeof (HealthBarController), typeof (ScoreUIController) } },
		{ typeof (MarqueeTextController), new[] { typeof (TextMesh) } },
		{ typeof (PlayerController), new[] { typeof (BoxCollider), typeof (BazookaController), typeof (PlayerAppearanceController) } },
		{ typeof (RenderTextureController), new[] { typeof (RectTransform), typeof (RawImage) } },
		{ typeof (RewardButtonFlash), new[] { typeof (RectTransform), typeof (Image) } },
		{ typeof (SoundEffectsController), new[] { typeof (AudioSource) } },
		{ typeof (StatueTestController), new[] { typeof (GuardStatuePoseController) } },
		{ typeof (Text), new[] { typeof (RectTransform) } },
		{ typeof (Image), new[] { typeof (RectTransform) } },
		{ typeof (RawImage), new[] { typeof (RectTransform) } },
		{ typeof (Button), new[] { typeof (RectTransform), typeof (Image) } },
		{ typeof (InputField), new[] { typeof (RectTransform) } },
		{ typeof (CanvasGroup), new[] { typeof (RectTransform) } },
	};

	/// <summary>Game scripts that an inspector reference of that type is filled with (a child that carries it).</summary>
	static readonly HashSet<Type> childScripts = new HashSet<Type> {
		typeof (RankUpMeterController), typeof (PedoStarContainerUIController), typeof (PedoStarUIController), typeof (MiniUFOController),
	};

	/// <summary>Prefabs by the name of the inspector field that holds them; built once, on first use.</summary>
	public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>> ();
	static readonly Dictionary<string, GameObject> builtPrefabs = new Dictionary<string, GameObject> ();

	/// <summary>What the inspector added to the object of a field (by the field's name): decorations and their values.</summary>
	public static readonly Dictionary<string, Action<GameObject>> dressing = new Dictionary<string, Action<GameObject>> ();

	/// <summary>The screens that have a back button.</summary>
	static readonly HashSet<Type> withBackButton = new HashSet<Type> {
		typeof (StatueItemPickerViewController), typeof (BazookaUIController), typeof (CensusViewController), typeof (SettingsViewController),
		typeof (CreditsUIController), typeof (SecretMenuViewController),
	};

	/// <summary>An object out of the scene, with its scripts and their references filled; nothing of it runs.</summary>
	public static GameObject Template (string name, params Type[] components)
	{
		GameObject go = Engine.NewPrefab (name);
		foreach (Type type in components) Add (go, type);
		return go;
	}

	public static GameObject Child (GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject (name);
		if (parent.transform is RectTransform) go.AddComponent<RectTransform> ();
		go.transform.SetParent (parent.transform, false);
		foreach (Type type in components) Add (go, type);
		return go;
	}

	/// <summary>A child that carries a component, and that component.</summary>
	public static T Child<T> (GameObject parent, string name) where T : Component
	{
		return Child (parent, name, typeof (T)).GetComponent<T> ();
	}

	/// <summary>Children by path ("a/b"), made where missing, each with the given components.</summary>
	public static void Parts (GameObject root, string[] paths, params Type[] components)
	{
		foreach (string path in paths) {
			GameObject current = root;
			foreach (string part in path.Split ('/')) {
				Transform found = current.transform.Find (part);
				current = found != null ? found.gameObject : Child (current, part, components);
			}
		}
	}

	public static Component Add (GameObject go, Type type)
	{
		for (Type t = type; t != null; t = t.BaseType)
			if (requires.TryGetValue (t, out Type[] needed))
				foreach (Type need in needed) if (go.GetComponent (need) == null) Add (go, need);
		return go.GetComponent (type) ?? go.AddComponent (type);
	}

	public static T Add<T> (GameObject go) where T : Component { return (T)Add (go, typeof (T)); }

	public static GameObject Prefab (string field)
	{
		if (builtPrefabs.TryGetValue (field, out GameObject built)) return built;
		Func<GameObject> make;
		GameObject prefab = prefabs.TryGetValue (field, out make) ? make () : Template (field, typeof (MeshRenderer));
		builtPrefabs[field] = prefab;
		Fill (prefab);
		return prefab;
	}

	/// <summary>A screen-sized canvas that takes taps, whose root carries the given scripts.</summary>
	public static GameObject Canvas (string name, params Type[] components)
	{
		GameObject canvas = Template (name, typeof (RectTransform), typeof (Canvas), typeof (CanvasGroup), typeof (GraphicRaycaster));
		((RectTransform)canvas.transform).sizeDelta = new Vector2 (Screen.width, Screen.height);
		canvas.transform.position = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0f); // an overlay canvas's middle, in screen points
		foreach (Type type in components) Add (canvas, type);
		return canvas;
	}

	/// <summary>A canvas prefab whose root carries the view controller.</summary>
	public static Func<GameObject> Canvas<T> () where T : Component
	{
		return () => Canvas (typeof (T).Name, typeof (T));
	}

	/// <summary>Fills the null inspector references of the game's scripts in a hierarchy, as the inspector held them.</summary>
	public static void Fill (GameObject go) { Fill (go, 0); }

	static void Fill (GameObject go, int depth)
	{
		if (depth > 6) return;
		List<Transform> children = new List<Transform> ();
		foreach (Transform child in go.transform) children.Add (child);
		foreach (Component c in go.GetComponents<Component> ())
			if (c.GetType ().Assembly == game) FillFields (c, depth);
		foreach (Transform child in children) Fill (child.gameObject, depth);
	}

	static void FillFields (Component c, int depth)
	{
		for (Type t = c.GetType (); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!(f.IsPublic || f.IsDefined (typeof (SerializeField), false)) || f.IsInitOnly || f.IsNotSerialized
					|| f.IsDefined (typeof (HideInInspector), false)) continue;
				if (f.Name == "backButton" && !withBackButton.Contains (c.GetType ())) continue;
				object value = f.GetValue (c);
				if (value is UnityEngine.Object o ? o : value != null) continue;
				object made = Make (f.FieldType, f.Name, c.gameObject, depth);
				if (made != null) f.SetValue (c, made);
			}
	}

	static object Make (Type type, string name, GameObject owner, int depth)
	{
		if (type == typeof (string)) return "";
		if (type == typeof (GameObject)) {
			if (prefabs.ContainsKey (name) || name.EndsWith ("Fab") || name.EndsWith ("Prefab") || name.EndsWith ("prefab")) return Prefab (name);
			GameObject child = Child (owner, name);
			if (child.transform is RectTransform) child.AddComponent<Image> ();
			child.AddComponent<MeshRenderer> ();
			if (dressing.TryGetValue (name, out Action<GameObject> dressGameObject)) dressGameObject (child);
			return child;
		}
		if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>))) {
			Type element = type.IsArray ? type.GetElementType () : type.GetGenericArguments ()[0];
			bool many = typeof (UnityEngine.Object).IsAssignableFrom (element) && (element.Assembly != game || childScripts.Contains (element));
			IList list = (IList)Activator.CreateInstance (type.IsArray ? typeof (List<>).MakeGenericType (element) : type);
			for (int i = 0; many && i < 3; i++) list.Add (Make (element, name + i, owner, depth));
			if (!type.IsArray) return list;
			Array array = Array.CreateInstance (element, list.Count);
			list.CopyTo (array, 0);
			return array;
		}
		if (typeof (Component).IsAssignableFrom (type)) {
			if (type.Assembly == game && !childScripts.Contains (type)) return null;
			if (type == typeof (Camera) && prefabs.ContainsKey (name)) return Prefab (name).GetComponent<Camera> ();
			GameObject child = Child (owner, name);
			Component made = type == typeof (Transform) ? child.transform : Add (child, type);
			if (made is Button) Child<Text> (child, "Text").text = name;
			if (dressing.TryGetValue (name, out Action<GameObject> dress)) dress (child);
			if (made is RawImage) Add (child, typeof (RenderTextureController)); // the game's raw images show render textures
			Fill (child, depth + 1);
			return made;
		}
		if (typeof (UnityEngine.Object).IsAssignableFrom (type) && type.GetConstructor (Type.EmptyTypes) != null) {
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance (type);
			asset.name = name;
			return asset;
		}
		return null;
	}
}
