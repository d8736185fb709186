// Stand-ins for Unity's UI (UnityEngine.UI, CanvasGroup, Canvas) and UnityEngine.Events: texts, images and buttons
// that hold their values, scroll views that a finger drags; the start reads them to print the screen and clicks buttons by name.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class Canvas : Behaviour { public int sortingOrder; }

	public class ScriptableObject : Object { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public abstract class UnityEventBase
	{
		internal readonly List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)> ();

		/// <summary>A call set in the inspector, with its argument: Instantiate keeps it, pointed at the clone's component.</summary>
		public void AddPersistentListener (Component target, string methodName, object argument = null) { persistent.Add ((target, methodName, argument)); }

		protected void InvokePersistent ()
		{
			foreach (var call in persistent.ToArray ())
				if (call.target is Component target && target) Engine.Send (target, call.method, call.argument);
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void Invoke ()
		{
			InvokePersistent ();
			foreach (UnityAction call in listeners.ToArray ()) call ();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform> (); } }

		/// <summary>Sets the alpha at once; nothing is drawn over time here.</summary>
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) { color = new Color (color.r, color.g, color.b, alpha); }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}


	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	/// <summary>A scroll view: a finger dragged over the screen drags its content, which then glides on (inertia) and
	/// stays within its bounds (the Clamped movement type); its own rect is the viewport.</summary>
	public class ScrollRect : EventSystems.UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public bool inertia = true;
		public float decelerationRate = 0.135f;
		public Vector2 velocity;
		public void StopMovement () { velocity = Vector2.zero; }

		Vector2? lastTouch;

		void LateUpdate ()
		{
			if (content == null) return;
			Vector2 delta = Vector2.zero;
			bool dragging = false;
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) lastTouch = touch.position;
				else if (lastTouch.HasValue) delta = touch.position - lastTouch.Value;
				dragging = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
				lastTouch = dragging ? touch.position : (Vector2?)null;
			}
			float dt = Time.unscaledDeltaTime;
			if (delta != Vector2.zero) velocity = delta / dt;
			else if (!dragging) {
				velocity = inertia ? velocity * Mathf.Pow (decelerationRate, dt) : Vector2.zero;
				if (velocity.magnitude < 1f) velocity = Vector2.zero;
				delta = velocity * dt;
			}
			Rect view = ((RectTransform)transform).rect, area = content.rect;
			Vector3 position = content.localPosition;
			if (horizontal) position.x = Mathf.Clamp (position.x + delta.x, Mathf.Min (0f, view.width - area.width), 0f);
			if (vertical) position.y = Mathf.Clamp (position.y + delta.y, 0f, Mathf.Max (0f, area.height - view.height));
			content.localPosition = position;
		}
	}

	public class Mask : Behaviour { }

	public static class LayoutUtility
	{
		/// <summary>A text's preferred height: its lines at its font size.</summary>
		public static float GetPreferredHeight (RectTransform rect)
		{
			Text text = rect.GetComponent<Text> ();
			if (text == null) return rect.rect.height;
			return text.text.Split ('\n').Length * text.fontSize * 1.2f;
		}
	}
	public class GraphicRaycaster : Behaviour { }
}
