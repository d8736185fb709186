/*
 * A one-shot tween for a GameObject's transform. SimpleAnimation snapshots the current position,
 * rotation and scale as both the start and the end values. The caller then changes the end values,
 * duration and delay. Run attaches a SimpleAnimationController, whose coroutine waits out the
 * delay, interpolates each frame, snaps to the end values, calls the completion and removes
 * itself. Each Run adds a separate controller.
 */
using System.Collections;
using UnityEngine;

public class SimpleAnimationController : MonoBehaviour
{
    public IEnumerator RunAnimation(SimpleAnimation animation)
    {
        if(animation.delay > 0)
        { 
            yield return new WaitForSeconds(animation.delay);
        }

        float start = Time.time;
        float t = 0.0f;
        Vector3 startEuler = animation.startRotation.eulerAngles;
        Vector3 endEuler = animation.endRotation.eulerAngles;
        while(t <= 1.0f)
        {
            float dt = Time.time - start;
            // t is elapsed time over duration, and Vector3.Lerp clamps it to 0..1. The frame where
            // t passes 1 therefore lands on the end values.
            t = dt / animation.duration;
            transform.position = Vector3.Lerp(animation.startPosition, animation.endPosition, t);
            // Euler angles are interpolated rather than quaternions, so a yaw from 350 to 10
            // degrees turns the long way, through 180.
            transform.rotation = Quaternion.Euler( Vector3.Lerp( startEuler, endEuler, t) );
            transform.localScale = Vector3.Lerp(animation.startLocalScale, animation.endLocalScale, t);
            yield return null;
        }
        transform.position = animation.endPosition;
        transform.rotation = animation.endRotation;
        transform.localScale = animation.endLocalScale;

        if(animation.completion != null)
        {
            animation.completion();
        }
        // Only the controller component is destroyed; the GameObject stays.
        Destroy(this);
    }

}

public class SimpleAnimation
{
    public delegate void SimpleAnimationCompletion();

    public SimpleAnimationCompletion completion;
    public GameObject gameObject;
    public Quaternion startRotation;
    public Quaternion endRotation;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public Vector3 startLocalScale;
    public Vector3 endLocalScale;
    public float duration;
    public float delay;

    public SimpleAnimation(GameObject obj)
    {
        gameObject = obj;
        startRotation   = endRotation   = obj.transform.rotation;
        startPosition   = endPosition   = obj.transform.position;
        startLocalScale = endLocalScale = obj.transform.localScale;
    }

    public void Run()
    {
        SimpleAnimationController controller = gameObject.AddComponent<SimpleAnimationController>();
        controller.StartCoroutine(controller.RunAnimation(this));
    }

}
