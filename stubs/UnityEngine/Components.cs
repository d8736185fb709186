// Stand-ins for Unity's built-in components and assets that the game touches: renderers, materials, cameras,
// lights, audio, animation, particles and colliders (with trigger overlaps and a layer collision matrix). Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material () { }
		public Material (Material source) { color = source.color; mainTexture = source.mainTexture; }
	}

	public class Texture : Object { public int width = 1, height = 1; }
	public class Sprite : Object { }
	public class AudioClip : Object { public float length = 1f; }

	public class RenderTexture : Texture
	{
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		public Material sharedMaterial { get { return shared; } set { shared = value; } }

		/// <summary>As in Unity, reading material gives this renderer its own copy.</summary>
		public Material material {
			get {
				if (shared == null) shared = new Material ();
				else if (!instanced) shared = new Material (shared);
				instanced = true;
				return shared;
			}
			set { shared = value; instanced = false; }
		}
		bool instanced;

		/// <summary>
		/// Only one material per renderer here; Unity keeps and returns the whole array.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float fieldOfView = 60f;
		public int cullingMask = -1;

		/// <summary>A plain perspective projection onto the screen, looking along the camera's forward axis.</summary>
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float depth = local.z == 0f ? 0.0001f : local.z;
			float half = Mathf.Tan (fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3 ((local.x / depth / half * Screen.height / Screen.width + 1f) * Screen.width / 2f, (local.y / depth / half + 1f) * Screen.height / 2f, local.z);
		}

		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag ("MainCamera")) {
					Camera camera = go.GetComponent<Camera> ();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float spatialBlend;
		float playStart = -1f;

		public bool isPlaying { get { return playStart >= 0f && (loop || clip == null || Time.unscaledTime - playStart < clip.length); } }

		public void Play () { playStart = Time.unscaledTime; }
		public void Stop () { playStart = -1f; }
		public void PlayOneShot (AudioClip clip) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop;
		public bool enableEmission = true;
		public void Play () { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object> ();
		public float speed = 1f;

		/// <summary>
		/// Uses string.GetHashCode, so these ids need not match the hashes Unity's Animator
		/// produces.
		/// </summary>
		public static int StringToHash (string name) { return name.GetHashCode (); }

		public void SetTrigger (int id) { parameters[id] = true; }
		public void SetBool (int id, bool value) { parameters[id] = value; }
		public void Play (string stateName, int layer, float normalizedTime) { parameters[StringToHash (stateName)] = normalizedTime; }
	}

	public class AnimationState { public float speed = 1f; public float normalizedTime; }

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public bool isPlaying { get; private set; }
		public AnimationState this [string name] {
			get {
				if (!states.ContainsKey (name)) states[name] = new AnimationState ();
				return states[name];
			}
		}
		/// <summary>
		/// Always succeeds here; Unity returns false when there is no clip of that name.
		/// </summary>
		public bool Play (string name) { isPlaying = true; return true; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				// The box is not rotated with the object, unlike Unity's world-space bounds of a
				// rotated collider.
				Vector3 scaled = Vector3.Scale (size, new Vector3 (System.Math.Abs (scale.x), System.Math.Abs (scale.y), System.Math.Abs (scale.z)));
				return new Bounds (transform.TransformPoint (center), scaled);
			}
		}
	}

	public class BoxCollider : Collider { }

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)> ();

		/// <summary>The layer collision matrix of the project's physics settings: layers that never touch.</summary>
		public static void IgnoreLayerCollision (int layer1, int layer2) { ignoredLayers.Add ((Mathf.Min (layer1, layer2), Mathf.Max (layer1, layer2))); }

		public static bool GetIgnoreLayerCollision (int layer1, int layer2) { return ignoredLayers.Contains ((Mathf.Min (layer1, layer2), Mathf.Max (layer1, layer2))); }

		/// <summary>Sends OnTriggerEnter to the scripts of both objects when two enabled colliders start to overlap.</summary>
		internal static void CheckTriggers ()
		{
			// Any two enabled colliders count here, with no isTrigger flag or Rigidbody needed as
			// in Unity, and neither OnTriggerStay nor OnTriggerExit is ever sent.
			List<Collider> colliders = new List<Collider> ();
			foreach (GameObject go in Engine.AllSceneObjects ())
				if (go.IsLive) foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) colliders.Add (col);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++) {
				Bounds a = colliders[i].bounds;
				for (int j = i + 1; j < colliders.Count; j++) {
					if (colliders[i].gameObject == colliders[j].gameObject || !a.Intersects (colliders[j].bounds)) continue;
					if (GetIgnoreLayerCollision (colliders[i].gameObject.layer, colliders[j].gameObject.layer)) continue;
					(Collider, Collider) pair = (colliders[i], colliders[j]);
					now.Add (pair);
					if (!touching.Contains (pair)) entered.Add (pair);
				}
			}
			touching = now;
			foreach ((Collider a, Collider b) in entered) {
				Notify (a, b);
				Notify (b, a);
			}
		}

		static void Notify (Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.IsLive) return;
			foreach (Component c in self.gameObject.components.ToArray ())
				if (c is MonoBehaviour m && !m.destroyed) Engine.Send (m, "OnTriggerEnter", other);
		}
	}
}
