/*
 * Turns player input into one of four swipe directions broadcast through the static OnSwipe event.
 * On handheld devices it reads touches and recognises a quick drag; elsewhere it maps the
 * horizontal and vertical axes to the same directions. Gesture state lives in fields shared by all
 * touches.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour {
	public static event ControlsSwipeDelegate OnSwipe;
	public delegate void ControlsSwipeDelegate(ControlsSwipeDirection swipeDirection);

	private Vector2 fingerStartPos = Vector2.zero;
	private float fingerStartTime;
	/// <summary>
	/// Swipe thresholds: movement of more than 50 screen pixels within 0.5 seconds of unscaled
	/// time.
	/// </summary>
	private float minSwipeDist = 50.0f;
	private float maxSwipeTime = 0.5f;
	/// <summary>
	/// Cleared once a swipe fires, so one touch yields at most one swipe.
	/// </summary>
	private bool isSwipe;
	/// <summary>
	/// True while any axis was non-zero on the last frame, so a held key fires only once.
	/// </summary>
	private bool keyPressed;

	void Start() {
		keyPressed = false;
	}

	// Update is called once per frame
	void Update() {
		if (SystemInfo.deviceType == DeviceType.Handheld) {
			TouchScreenUpdate();
		} else {
			KeyboardUpdate();
		}

	}

	void RecognizedSwipe(ControlsSwipeDirection direction) {
		if (OnSwipe != null) {
			OnSwipe(direction);
		}
	}

	void TouchScreenUpdate() {
		foreach(Touch touch in Input.touches) {
			switch (touch.phase) {
				case TouchPhase.Began:
					isSwipe = true;
					fingerStartTime = Time.unscaledTime;
					fingerStartPos = touch.position;
				break;

				case TouchPhase.Canceled:
					isSwipe = false;
				break;

				case TouchPhase.Moved:
					float gestureTime = Time.unscaledTime - fingerStartTime;
					float gestureDist = (touch.position - fingerStartPos).magnitude;

					// Example: a drag of (80, 30) within 0.3 s has a length of about 85, so it
					// passes; since |80| > |30|, it counts as right.
					if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist){
						Vector2 direction = touch.position - fingerStartPos;
						Vector2 swipeType = Vector2.zero;

						// The larger component picks the axis, and the other stays zero, so only
						// one of the two blocks below fires.
						if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
							swipeType = Vector2.right * Mathf.Sign(direction.x);
						} else {
							swipeType = Vector2.up * Mathf.Sign(direction.y);
						}

						if (swipeType.x != 0.0f) {
							if (swipeType.x > 0.0f) {
								RecognizedSwipe(ControlsSwipeDirection.right);
								isSwipe = false;
							} else {
								RecognizedSwipe(ControlsSwipeDirection.left);
								isSwipe = false;
							}
						}

						if (swipeType.y != 0.0f) {
							if (swipeType.y > 0.0f) {
								RecognizedSwipe(ControlsSwipeDirection.up);
								isSwipe = false;
							} else {
								RecognizedSwipe(ControlsSwipeDirection.down);
								isSwipe = false;
							}
						}
					}

				break;
			}
		}
	}

	void KeyboardUpdate() {
		float horizontalAxis = Input.GetAxisRaw("Horizontal");
		float verticalAxis = Input.GetAxisRaw("Vertical");

		// Fires only on the frame an axis first leaves zero; a diagonal press can fire one
		// vertical and one horizontal swipe in that same frame.
		if (keyPressed == false) {
			if (verticalAxis > 0.0f) {
				RecognizedSwipe(ControlsSwipeDirection.up);
			} else if (verticalAxis < 0.0f) {
				RecognizedSwipe(ControlsSwipeDirection.down);
			}

			if (horizontalAxis > 0.0f) {
				RecognizedSwipe(ControlsSwipeDirection.right);
			} else if (horizontalAxis < 0.0f) {
				RecognizedSwipe(ControlsSwipeDirection.left);
			}
		}

		keyPressed = horizontalAxis != 0.0f || verticalAxis != 0.0f;
	}
}
