// Stand-ins for Unity's static services: Time, Debug, Application, Screen, SystemInfo, Input, PlayerPrefs,
// QualitySettings, RenderSettings, Handheld and AudioListener. The start sets the device's values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float levelLoadTime;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance (float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded () { levelLoadTime = time; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the start prints it.</summary>
		public static Action<string> sink = Console.WriteLine;

		public static void Log (object message) { sink (message == null ? "Null" : message.ToString ()); }
		public static void LogError (object message) { sink ("Error: " + message); }
		/// <summary>
		/// Only the first three lines of the exception text reach the sink, so deeper stack frames
		/// are dropped, whereas Unity logs the whole trace.
		/// </summary>
		public static void LogException (Exception exception)
		{
			string[] lines = exception.ToString ().Split ('\n');
			sink ("Exception: " + string.Join ("\n", lines, 0, Math.Min (lines.Length, 3)));
		}
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// This is fixed as LinuxPlayer whatever the machine, whereas Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>The folder for saves: the setting GAME_DATA_PATH, else "PersistentData" in the working folder.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("GAME_DATA_PATH");
				if (string.IsNullOrEmpty (path)) path = Path.Combine (Environment.CurrentDirectory, "PersistentData");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static void LoadLevel (int index) { Engine.LoadScene (index); }

		/// <summary>
		/// The URL is only logged and nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("OpenURL: " + url); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 750;
		public static int height = 1334;
		public static int sleepTimeout;
	}

	public enum DeviceType { Handheld, Desktop }

	public static class SystemInfo
	{
		/// <summary>The device type: the setting DEVICE_TYPE (Handheld or Desktop), Desktop by default.</summary>
		public static DeviceType deviceType {
			get {
				DeviceType type;
				return Enum.TryParse (Environment.GetEnvironmentVariable ("DEVICE_TYPE"), out type) ? type : DeviceType.Desktop;
			}
		}

		public static string deviceUniqueIdentifier {
			get {
				int hash = 17;
				foreach (char c in Environment.MachineName) hash = hash * 31 + c;
				// The identifier is a 31-based hash of the machine name, so two machines with the
				// same name share an identifier.
				return "device-" + (uint)hash;
			}
		}
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> { { "Horizontal", 0f }, { "Vertical", 0f } };

		/// <summary>The touches of this frame; the start, as the device, sets them.</summary>
		public static Touch[] touches = new Touch[0];
		public static bool mouseButton;

		/// <summary>The device sets an axis (a key held), as the start does for swipes on a desktop.</summary>
		public static void SetAxis (string axisName, float value)
		{
			if (!axes.ContainsKey (axisName)) throw new ArgumentException ("Input Axis " + axisName + " is not setup.");
			axes[axisName] = value;
		}

		public static float GetAxisRaw (string axisName)
		{
			float value;
			if (!axes.TryGetValue (axisName, out value)) throw new ArgumentException ("Input Axis " + axisName + " is not setup.");
			return value;
		}

		/// <summary>
		/// Only button 0 can report pressed, and every other index always gives false.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseButton; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = File.Exists (FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>> (File.ReadAllText (FilePath))
						: new Dictionary<string, object> ();
				}
				return values;
			}
		}


		public static bool HasKey (string key) { return Values.ContainsKey (key); }

		public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue (key, out object v) && !(v is string) ? Convert.ToInt32 (v) : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { return Values.TryGetValue (key, out object v) && !(v is string) ? Convert.ToSingle (v) : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return Values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }

		/// <summary>
		/// Each Set writes the whole JSON file at once, whereas Unity keeps changes in memory until
		/// Save or quit; an int stored here can also be read back with GetFloat.
		/// </summary>
		public static void SetInt (string key, int value) { Values[key] = (long)value; Save (); }
		public static void SetFloat (string key, float value) { Values[key] = (double)value; Save (); }
		public static void SetString (string key, string value) { Values[key] = value; Save (); }

		public static void DeleteAll () { Values.Clear (); Save (); }

		public static void Save () { File.WriteAllText (FilePath, JsonConvert.SerializeObject (Values), Encoding.UTF8); }
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static string[] names = { "Fastest", "Medium", "Best" };
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { level = Mathf.Clamp (index, 0, names.Length - 1); }
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight;
		public static float ambientIntensity = 1f;
	}

	public enum FullScreenMovieControlMode { Hidden }
	public enum FullScreenMovieScalingMode { AspectFill }

	public static class Handheld
	{
		public static void Vibrate () { Debug.Log ("Vibrate"); }

		/// <summary>
		/// The path is only logged and nothing plays, yet true is always returned.
		/// </summary>
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log ("Play movie: " + path);
			return true;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
