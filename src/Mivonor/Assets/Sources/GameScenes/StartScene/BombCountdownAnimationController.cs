/*
 * Makes the child named Bomb flash between its starting material color and red, with each swing
 * 15% shorter than the last: 0.25 s, 0.2125 s, about 0.181 s and so on. iTween calls
 * ColorToCompletion at the end of each swing to start the next one. The chain stops once a
 * duration falls below 0.0001 s, which happens after 49 swings and about 1.67 s in total.
 */
using UnityEngine;

public class BombCountdownAnimationController : MonoBehaviour {

    Color blackColor;
    GameObject bombGameObject;

    Color currentColor;
    float currentDuration = 0.0f;

    Color redColor = Color.red;

    void Start()
    {
        bombGameObject = gameObject.transform.Find("Bomb").gameObject;
        MeshRenderer bombMeshRenderer = bombGameObject.GetComponent<MeshRenderer>();
        blackColor = bombMeshRenderer.material.color;

        ChangeColor(redColor, 0.25f);
    }

    void ChangeColor(Color color, float duration)
    {
        if (duration < 0.0001f)
        {
            return;
        }

        currentColor = color;
        currentDuration = duration;

        iTween.ColorTo(bombGameObject, iTween.Hash("color", color, "time", duration, "oncomplete", "ColorToCompletion", "oncompletetarget", gameObject));
    }

    void ColorToCompletion()
    {
        float nextDuration = currentDuration * 0.85f;
        Color nextColor = currentColor == blackColor ? redColor : blackColor;

        ChangeColor(nextColor, nextDuration);
    }
}
