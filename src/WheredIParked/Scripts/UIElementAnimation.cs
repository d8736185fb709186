/*
 * Moves an object to and fro around its starting world position in a loop: out to the max offset
 * and back, then out to the min offset and back. Each leg takes a quarter of duration, and Update
 * steps through a four-stage cycle.
 */
using UnityEngine;

public class UIElementAnimation : MonoBehaviour
{

    public float duration;

    public Vector3 maxTranslation;
    public Vector3 minTranslation;

    private Vector3 originalPositon;

    private enum AnimationStage
    {
        startToMax, maxToStart, startToMin, minToStart
    }
    private AnimationStage animationStage;

    private float animationStart;

    private Vector3 maxPosition;
    private Vector3 minPosition;


    void Start()
    {
        originalPositon = transform.position;
        animationStage = AnimationStage.startToMax;
        animationStart = Time.time;

        maxPosition = originalPositon + maxTranslation;
        minPosition = originalPositon + minTranslation;
    }

    // Update is called once per frame
    void Update()
    {
        // Progress through the current leg. With duration 2 each leg takes 0.5 s, so 0.25 s into a
        // leg t is 0.5. Vector3.Lerp clamps any t above 1 to the leg's end point.
        float t = (Time.time - animationStart) / (duration / 4);
        AnimationStage nextAnimationStage = animationStage;

        if (animationStage == AnimationStage.startToMax)
        {
            transform.position = Vector3.Lerp(originalPositon, maxPosition, t);
            nextAnimationStage = AnimationStage.maxToStart;
        }
        else if (animationStage == AnimationStage.maxToStart)
        {
            transform.position = Vector3.Lerp(maxPosition, originalPositon, t);
            nextAnimationStage = AnimationStage.startToMin;
        }
        else if (animationStage == AnimationStage.startToMin)
        {
            transform.position = Vector3.Lerp(originalPositon, minPosition, t);
            nextAnimationStage = AnimationStage.minToStart;
        }
        else if (animationStage == AnimationStage.minToStart)
        {
            transform.position = Vector3.Lerp(minPosition, originalPositon, t);
            nextAnimationStage = AnimationStage.startToMax;
        }

        // The stage advances on the first frame that t reaches 1. Restarting the clock from the
        // current time throws away any overshoot, so a leg can run a little long but is never
        // skipped.
        if (t >= 1)
        {
            animationStage = nextAnimationStage;
            animationStart = Time.time;
        }
    }
}
