/*
 * Puts the camera at one of two inspector-set poses, where any angle other than Gameplay means the
 * statue view. It moves either at once or through a SimpleAnimation toward the pose's position and
 * rotation over a duration (two seconds by default). A duration of zero or less jumps straight
 * there and still calls the completion, so callers get their callback either way.
 */
using UnityEngine;

/// <summary>
/// Sits on the main camera and puts it at the statue (menu) view or at the gameplay view.
/// </summary>
public class CameraController : MonoBehaviour {

	public Transform statueView;
	public Transform gameplayView;

	public delegate void CameraAnimationCompletion ();

	private const float defaultAnimationDuration = 2f;

	public void ShowCamera (CameraAngle cameraAngle)
	{
		Transform view = ViewForCameraAngle (cameraAngle);
		transform.position = view.position;
		transform.rotation = view.rotation;
	}

	public void AnimateToCameraAngle (CameraAngle cameraAngle, CameraAnimationCompletion completion)
	{
		AnimateToCameraAngle (cameraAngle, defaultAnimationDuration, completion);
	}

	public void AnimateToCameraAngle (CameraAngle cameraAngle, float duration, CameraAnimationCompletion completion)
	{
		if (duration <= 0) {
			ShowCamera (cameraAngle);
			if (completion != null) {
				completion ();
			}
			return;
		}

		Transform view = ViewForCameraAngle (cameraAngle);
		SimpleAnimation animation = new SimpleAnimation (gameObject);
		animation.endPosition = view.position;
		animation.endRotation = view.rotation;
		animation.duration = duration;
		// Wrapping the completion lets callers pass null, because the animation always receives a
		// non-null delegate.
		animation.completion = delegate () {
			if (completion != null) {
				completion ();
			}
		};
		animation.Run ();
	}

	private Transform ViewForCameraAngle (CameraAngle cameraAngle)
	{
		if (cameraAngle == CameraAngle.Gameplay) {
			return gameplayView;
		}
		return statueView;
	}
}
