// The start: does the Unity player's part. It registers and loads the scenes, runs the frames at a fixed step and
// is the device: it reads typed lines (wait, tap, type, swipe, screen) and prints the screen and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main (string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#")) continue;
			Console.WriteLine ("> " + line);
			try {
				Console.Write (Run (line));
			} catch (Exception e) {
				Console.WriteLine ("! " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>Reads the settings, registers the scenes and loads the first one.</summary>
	public static void Boot ()
	{
		APIManager.baseURL = Environment.GetEnvironmentVariable ("API_BASE_URL") ?? "http://127.0.0.1:5080/";
		LayerMask.SetLayerName (8, "SingleObject");
		for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision (8, layer); // render-texture models touch nothing
		Scenes.Register ();
		Application.LoadLevel ((int)Constants.Scenes.home);
		Engine.Frame (); // loads the first scene at the frame's end
		Engine.Frame (); // its scripts start
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Run (string line)
	{
		string[] words = line.Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "wait":
			Wait (float.Parse (words[1], CultureInfo.InvariantCulture));
			return "";
		case "tap":
			Button button = Find<Button> (words[1]);
			if (button == null) return "! no button " + words[1] + " on screen\n";
			Engine.Frame (() => button.onClick.Invoke ());
			Engine.Frame ();
			return "";
		case "type":
			InputField field = Find<InputField> (words[1]);
			if (field == null) return "! no input field " + words[1] + " on screen\n";
			field.text = words.Length > 2 ? words[2] : "";
			Engine.Frame ();
			return "";
		case "swipe":
			Swipe (words[1]);
			return "";
		case "screen":
			return Screen ();
		default:
			return "! commands: wait SECONDS, tap NAME, type NAME TEXT, swipe left|right|up|down, screen\n";
		}
	}

	public static void Wait (float seconds)
	{
		for (float t = 0f; t < seconds; t += Engine.frameStep) Engine.Frame ();
	}

	/// <summary>A swipe: on a handheld a finger's touches over three frames, elsewhere an arrow key for a frame.</summary>
	static void Swipe (string direction)
	{
		Vector2 delta;
		switch (direction) {
		case "left": delta = new Vector2 (-200f, 0f); break;
		case "right": delta = new Vector2 (200f, 0f); break;
		case "up": delta = new Vector2 (0f, 200f); break;
		case "down": delta = new Vector2 (0f, -200f); break;
		default: throw new ArgumentException ("swipe left, right, up or down");
		}
		if (SystemInfo.deviceType == DeviceType.Handheld) {
			Vector2 start = new Vector2 (UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			foreach (var (phase, position) in new[] { (TouchPhase.Began, start), (TouchPhase.Moved, start + delta), (TouchPhase.Ended, start + delta) }) {
				Input.touches = new[] { new Touch { phase = phase, position = position } };
				Engine.Frame ();
			}
			Input.touches = new Touch[0];
		} else {
			Input.SetAxis ("Horizontal", Math.Sign (delta.x));
			Input.SetAxis ("Vertical", Math.Sign (delta.y));
			Engine.Frame ();
			Input.SetAxis ("Horizontal", 0f);
			Input.SetAxis ("Vertical", 0f);
		}
		Engine.Frame ();
	}

	/// <summary>Whether an object shows: active, on the screen, and no canvas group above it faded out nor anything scaled to nothing.</summary>
	static bool Visible (Component c)
	{
		if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) return false;
		Rect place = Place (c.transform);
		if (place.x >= UnityEngine.Screen.width || place.x + place.width <= 0f || place.y >= UnityEngine.Screen.height || place.y + place.height <= 0f) return false;
		for (Transform t = c.transform; t != null; t = t.parent) {
			if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
			CanvasGroup group = t.GetComponent<CanvasGroup> ();
			if (group != null && group.enabled && group.alpha < 0.01f) return false;
		}
		return true;
	}

	static T Find<T> (string name) where T : Component
	{
		foreach (GameObject go in Engine.AllSceneObjects ()) {
			T found = go.GetComponent<T> ();
			if (go.name == name && found != null && (found is Button button ? Reachable (button) : Visible (found))) return found;
		}
		return null;
	}

	/// <summary>Whether the raycaster of the object's canvas is on, as Unity's event system needs to reach it.</summary>
	static bool Raycast (Component c)
	{
		Canvas canvas = c.GetComponentInParent<Canvas> ();
		GraphicRaycaster raycaster = canvas == null ? null : canvas.GetComponent<GraphicRaycaster> ();
		return raycaster != null && raycaster.enabled;
	}

	/// <summary>Where a UI object lies on the screen, from its anchors, pivot, size and anchored position in its
	/// parent's rect, as Unity lays out a RectTransform; a canvas at the root fills the screen.</summary>
	static Rect Place (Transform t)
	{
		RectTransform rect = t as RectTransform;
		if (rect == null || !(t.parent is RectTransform)) return new Rect (0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height);
		Rect area = Place (t.parent);
		(float min, float size) Axis (float areaMin, float areaSize, float anchorMin, float anchorMax, float pivot, float sizeDelta, float position)
		{
			float from = areaMin + anchorMin * areaSize, to = areaMin + anchorMax * areaSize, size = to - from + sizeDelta;
			return (from + (to - from) * pivot + position - pivot * size, size);
		}
		var x = Axis (area.x, area.width, rect.anchorMin.x, rect.anchorMax.x, rect.pivot.x, rect.sizeDelta.x, rect.anchoredPosition.x);
		var y = Axis (area.y, area.height, rect.anchorMin.y, rect.anchorMax.y, rect.pivot.y, rect.sizeDelta.y, rect.anchoredPosition.y);
		return new Rect (x.min, y.min, x.size, y.size);
	}

	/// <summary>Whether a finger can tap a button: it shows, takes clicks (no canvas group above it says otherwise), and at the middle of the part of it on the screen no backing of another canvas drawn over it (a later one, or one sorted higher) catches the finger first.
	/// Only the parts that the game's code slides or covers with are laid out: a backing is a graphic stretched over its
	/// parent; the others keep a placeholder place and cover nothing.</summary>
	static bool Reachable (Button button)
	{
		if (!Visible (button) || !button.interactable || !Raycast (button)) return false;
		for (Transform t = button.transform; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup> ();
			if (group != null && group.enabled && !group.interactable) return false;
		}
		Rect place = Place (button.transform);
		float left = Math.Max (place.x, 0f), right = Math.Min (place.x + place.width, UnityEngine.Screen.width);
		float bottom = Math.Max (place.y, 0f), top = Math.Min (place.y + place.height, UnityEngine.Screen.height);
		float x = (left + right) / 2f, y = (bottom + top) / 2f;
		Canvas canvas = button.GetComponentInParent<Canvas> ();
		bool after = false;
		foreach (GameObject go in Engine.AllSceneObjects ()) {
			after |= go == button.gameObject;
			Graphic graphic = go.GetComponent<Graphic> ();
			Canvas over = graphic == null ? null : graphic.GetComponentInParent<Canvas> ();
			if (over == null || over == canvas || graphic.rectTransform.anchorMin == graphic.rectTransform.anchorMax
				|| (after ? over.sortingOrder < canvas.sortingOrder : over.sortingOrder <= canvas.sortingOrder)
				|| !Visible (graphic) || !Raycast (graphic)) continue;
			Rect cover = Place (go.transform);
			if (x >= cover.x && x <= cover.x + cover.width && y >= cover.y && y <= cover.y + cover.height) return false;
		}
		return true;
	}

	/// <summary>The texts and buttons that show, in the order of the scene (signs in the world too).</summary>
	public static string Screen ()
	{
		StringBuilder screen = new StringBuilder ();
		List<string> images = new List<string> ();
		foreach (GameObject go in Engine.AllSceneObjects ()) {
			Button button = go.GetComponent<Button> ();
			if (button != null && Reachable (button)) {
				Text label = go.GetComponentInChildren<Text> ();
				screen.AppendLine ("[" + go.name + "]" + (label != null && label.text != go.name ? " " + label.text : ""));
			}
			Text text = go.GetComponent<Text> ();
			if (text != null && Visible (text) && text.text.Length > 0 && go.transform.parent.GetComponent<Button> () == null)
				screen.AppendLine (go.name + ": " + text.text.Replace ("\n", " / "));
			InputField input = go.GetComponent<InputField> ();
			if (input != null && Visible (input)) screen.AppendLine (go.name + ": <" + input.text + ">");
			TextMesh sign = go.GetComponent<TextMesh> ();
			if (sign != null && Visible (sign) && sign.text.Length > 0) screen.AppendLine (go.name + ": " + sign.text.Trim ().Replace ("\n", " / "));
			Image image = go.GetComponent<Image> ();
			if (image != null && button == null && Visible (image) && go.transform.lossyScale.x != 0f)
				images.Add (go.name + (image.sprite != null && image.sprite.name.Length > 0 ? "=" + image.sprite.name : ""));
		}
		// The pictures that show (bars, faces, stars, signs), by name and count
		if (images.Count > 0) screen.AppendLine ("images: " + string.Join (", ", images.GroupBy (n => n).Select (g => g.Count () > 1 ? g.Key + " x" + g.Count () : g.Key)));
		return screen.ToString ();
	}
}
