/*
 * Turns quick touch swipes into player actions: right and left move the player, up fires a rocket,
 * and down raises the traffic barrier. Update checks each touch every frame. Began records the
 * start time and screen position, and on each Moved event the gesture counts once it is under 0.5
 * s old and over 50 pixels long. isSwipe is cleared after an action fires, so one drag triggers at
 * most one action until a new touch begins.
 */
using UnityEngine;

/// <summary>
/// Handles swipe gestures and calls corresponding functions in player controller
/// </summary>
public class SwipeRecognizer : MonoBehaviour
{
    public PlayerController playerController;

    private float fingerStartTime = 0.0f;
    private Vector2 fingerStartPos = Vector2.zero;

    private bool isSwipe = false;
    private float minSwipeDist = 50.0f;
    private float maxSwipeTime = 0.5f;

    // Get player controller from CrossGuard
    void Start ()
    {
        // Overwrites any playerController assigned in the inspector; the tag string matches
        // Tags.crossguard.
        playerController = GameObject.FindGameObjectWithTag ("CrossGuard").GetComponent<PlayerController>();
    }

    void Update ()
    {
        foreach (Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                {
                    isSwipe = true;
                    // Unscaled time keeps the 0.5 s limit in real seconds even when timeScale
                    // changes.
                    fingerStartTime = Time.unscaledTime;
                    fingerStartPos = touch.position;
                    break;
                }
                case TouchPhase.Canceled:
                {
                    // A cancelled touch cannot complete a swipe.
                    isSwipe = false;
                    break;
                }
                case TouchPhase.Moved:
                {
                    float gestureTime = Time.unscaledTime - fingerStartTime;
                    float gestureDist = (touch.position - fingerStartPos).magnitude;
                    // Example: a start at (100, 200) and a position of (180, 220) after 0.3 s give
                    // a distance of √6800 ≈ 82.5, which is over 50, so the gesture qualifies.
                    if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                    {
                        Vector2 direction = touch.position - fingerStartPos;
                        Vector2 swipeType = Vector2.zero;

                        // The larger component wins. In the example, |80| > |20| gives a rightward
                        // swipe; equal components fall to the vertical branch.
                        if (Mathf.Abs (direction.x) > Mathf.Abs (direction.y))
                        {
                            // the swipe is horizontal:
                            swipeType = Vector2.right * Mathf.Sign (direction.x);
                        } else
                        {
                            // the swipe is vertical:
                            swipeType = Vector2.up * Mathf.Sign (direction.y);
                        }

                        // Only one of x and y is non-zero here, so exactly one of the two blocks
                        // runs.
                        if (swipeType.x != 0.0f)
                        {
                            if (swipeType.x > 0.0f)
                            {
                                playerController.moveRight ();
                                isSwipe = false;
                            } else
                            {
                                playerController.moveLeft ();
                                isSwipe = false;
                            }
                        }

                        if (swipeType.y != 0.0f)
                        {
                            if (swipeType.y > 0.0f)
                            {
                                playerController.shootRocket ();
                                isSwipe = false;
                            } else
                            {
                                playerController.ActivateTrafficBarrier ();
                                isSwipe = false;
                            }
                        }
                    }
                    break;
                }
            }
        }
    }
}
