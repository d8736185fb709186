// Stand-in for Unity's UnityEngine.Transform and RectTransform: a hierarchy with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentValue;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyLocal (Transform from)
		{
			localPosition = from.localPosition;
			localRotation = from.localRotation;
			localScale = from.localScale;
			if (from is RectTransform a && this is RectTransform b) b.CopyRect (a);
		}

		internal void TakeHierarchyFrom (Transform old)
		{
			CopyLocal (old);
			parentValue = old.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf (old)] = this;
			children.AddRange (old.children);
			foreach (Transform child in children) child.parentValue = this;
		}

		public Transform parent {
			get { return parentValue; }
			set { SetParent (value, true); }
		}

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public void SetParent (Transform newParent) { SetParent (newParent, true); }

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentValue) return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasLive = gameObject.IsLive;
			if (parentValue != null) parentValue.children.Remove (this);
			else Engine.RemoveRoot (gameObject);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add (this);
			else if (!gameObject.detached && !gameObject.prefab) Engine.AddRoot (gameObject);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3 (Divide (worldScale.x, parentScale.x), Divide (worldScale.y, parentScale.y), Divide (worldScale.z, parentScale.z));
			}
			if (wasLive != gameObject.IsLive) Engine.LiveChanged (gameObject, !wasLive);
		}

		static float Divide (float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint (localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value.normalized : Quaternion.Inverse (parentValue.rotation) * value.normalized; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale (parentValue.lossyScale, localScale); } }

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, point);
			return parentValue == null ? local : parentValue.TransformPoint (local);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 inParent = parentValue == null ? point : parentValue.InverseTransformPoint (point);
			Vector3 unrotated = Quaternion.Inverse (localRotation) * (inParent - localPosition);
			return new Vector3 (Divide (unrotated.x, localScale.x), Divide (unrotated.y, localScale.y), Divide (unrotated.z, localScale.z));
		}

		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }

		public Transform Find (string name)
		{
			Transform current = this;
			foreach (string part in name.Split ('/')) {
				Transform next = null;
				foreach (Transform child in current.children) if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild (string name) { return Find (name); }

		/// <summary>
		/// An object at the scene root is left where it is, whereas Unity moves it to the end of
		/// the scene's root order.
		/// </summary>
		public void SetAsLastSibling () { if (parentValue != null) { parentValue.children.Remove (this); parentValue.children.Add (this); } }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2 (100f, 100f);

		internal void CopyRect (RectTransform from)
		{
			anchorMin = from.anchorMin;
			anchorMax = from.anchorMax;
			pivot = from.pivot;
			sizeDelta = from.sizeDelta;
		}

		/// <summary>
		/// The anchored position is taken as the plain local position, whereas in Unity it is
		/// measured from the anchor reference point; the two agree only when the anchors and the
		/// parent's pivot sit at the same point.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return new Vector2 (localPosition.x, localPosition.y); }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

		public Rect rect {
			get {
				Vector2 size = sizeDelta;
				RectTransform parentRect = parent as RectTransform;
				if (parentRect != null) {
					Rect p = parentRect.rect;
					size += new Vector2 ((anchorMax.x - anchorMin.x) * p.width, (anchorMax.y - anchorMin.y) * p.height);
				}
				return new Rect (-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		/// <summary>
		/// The size is written straight into sizeDelta, whereas Unity subtracts the parent's size
		/// times the anchor span; the two agree only when the anchors coincide, for example 0.5 and
		/// 0.5, giving an anchor span of 0.
		/// </summary>
		public void SetSizeWithCurrentAnchors (RectTransform.Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta = new Vector2 (size, sizeDelta.y);
			else sizeDelta = new Vector2 (sizeDelta.x, size);
		}

		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }

		public void SetInsetAndSizeFromParentEdge (Edge edge, float inset, float size)
		{
			bool horizontal = edge == Edge.Left || edge == Edge.Right;
			float anchor = edge == Edge.Right || edge == Edge.Top ? 1f : 0f;
			if (horizontal) {
				anchorMin = new Vector2 (anchor, anchorMin.y);
				anchorMax = new Vector2 (anchor, anchorMax.y);
				sizeDelta = new Vector2 (size, sizeDelta.y);
				anchoredPosition = new Vector2 ((anchor == 0f ? 1f : -1f) * (inset + size * (anchor == 0f ? pivot.x : 1f - pivot.x)), anchoredPosition.y);
			} else {
				anchorMin = new Vector2 (anchorMin.x, anchor);
				anchorMax = new Vector2 (anchorMax.x, anchor);
				sizeDelta = new Vector2 (sizeDelta.x, size);
				anchoredPosition = new Vector2 (anchoredPosition.x, (anchor == 0f ? 1f : -1f) * (inset + size * (anchor == 0f ? pivot.y : 1f - pivot.y)));
			}
		}
	}
}
