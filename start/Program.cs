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
		Engine.Frame ();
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
			if (button == null || !button.interactable) return "! no button " + words[1] + " on screen\n";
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

	/// <summary>Whether an object shows: active, and no canvas group above it faded out nor anything scaled to nothing.</summary>
	static bool Visible (Component c)
	{
		if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) return false;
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
			if (go.name == name && found != null && Visible (found)) return found;
		}
		return null;
	}

	/// <summary>The texts and buttons that show, in the order of the scene (signs in the world too).</summary>
	public static string Screen ()
	{
		StringBuilder screen = new StringBuilder ();
		List<string> images = new List<string> ();
		foreach (GameObject go in Engine.AllSceneObjects ()) {
			Button button = go.GetComponent<Button> ();
			if (button != null && Visible (button) && button.interactable) {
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
