/*
 * Counts a text label from one coin total to another over a short coroutine, then calls the stored
 * completion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EarnedCoinsAnimationController : MonoBehaviour {

    public delegate void AnimationCompletion ();

    AnimationCompletion completion;

    public Text coinsText;

    public void Animate (int start, int end, AnimationCompletion completion) {
        this.completion = completion;
        // The count runs at 50 coins per second, capped at one second: 0 to 30 takes 0.6 s, while
        // 0 to 100 would take 2 s and is cut to 1 s.
        float duration = (float)(end - start) / 50f;
        duration = Mathf.Min(1f, duration);
        StartCoroutine(AnimateText(duration, start, end));
    }

    IEnumerator AnimateText (float duration, int start, int end) {
        coinsText.text = start.ToString();

        float startTime = Time.time;
        float t = 0f;

        while (t < 1f) {
            t = (Time.time - startTime) / duration;
            // Mathf.Lerp clamps t, so the frame on which t passes 1 shows end rather than
            // overshooting it.
            int current = (int)Mathf.Round(Mathf.Lerp(start, end, t));
            coinsText.text = current.ToString();

            yield return null;
        }

        coinsText.text = end.ToString();

        if (completion != null) {
            completion.Invoke();
        }
    }
}
