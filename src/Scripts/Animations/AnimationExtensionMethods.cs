/*
 * Extension methods for UI animation. The RectTransform methods use DOTween to slide a view
 * between its resting x and a spot one of its own widths to the side, returning the Tweener so
 * callers can chain or control it. The GameObject methods add a fade, sway, rotation or
 * CanvasGroup component on first use. Later calls reconfigure that same component, so repeated
 * calls never add duplicates.
 */
using UnityEngine;
using DG.Tweening;

public static class AnimationExtensionMethods {

    /// <summary>
    /// The view snaps to its start position immediately, and its current anchored x becomes the
    /// tween target. Example: with width 200, x 50 and percentPadding 0.5, it starts at −200 − 100
    /// = −300 and tweens back to 50 over time seconds after delay.
    /// </summary>
    public static Tweener ShowFromLeft(this RectTransform transform, float time, float delay, float percentPadding = 0) {

        float startX = -transform.rect.width;
        float endX = transform.anchoredPosition.x;

        Vector2 newPos = transform.anchoredPosition;
        newPos.x = startX;
        newPos.x += -percentPadding * transform.rect.width;

        transform.anchoredPosition = newPos;

        return transform.DOAnchorPosX(endX, time).SetDelay(delay);
    }

    /// <summary>
    /// Starts distance units left of the current x and returns there in a fixed 0.5 seconds; for
    /// example, x 50 with distance 100 starts at −50.
    /// </summary>
    public static Tweener ShowFromLeft(this RectTransform transform, float distance) {
        float endX = transform.anchoredPosition.x;
        transform.anchoredPosition = new Vector2(endX - distance, transform.anchoredPosition.y);
        return transform.DOAnchorPosX(endX, 0.5f);
    }

    /// <summary>
    /// Mirrors ShowFromLeft: width 200 with percentPadding 0.5 starts at 200 + 100 = 300.
    /// </summary>
    public static Tweener ShowFromRight(this RectTransform transform, float time, float delay, float percentPadding = 0) {

        float startX = transform.rect.width;
        float endX = transform.anchoredPosition.x;

        Vector2 newPos = transform.anchoredPosition;
        newPos.x = startX;
        newPos.x += percentPadding * transform.rect.width;

        transform.anchoredPosition = newPos;

        return transform.DOAnchorPosX(endX, time).SetDelay(delay);
    }

    /// <summary>
    /// Hide targets depend only on the view's size, not on where the view currently sits.
    /// </summary>
    public static Tweener HideToLeft(this RectTransform transform, float time, float delay) {
        return transform.DOAnchorPosX(-transform.rect.width, time).SetDelay(delay);
    }

    public static Tweener HideToRight(this RectTransform transform, float time, float delay) {
        return transform.DOAnchorPosX(transform.rect.width, time).SetDelay(delay);
    }

    public static Tweener HideToBottom(this RectTransform transform, float time, float delay) {
        return transform.DOAnchorPosY(-transform.rect.height, time).SetDelay(delay);
    }


    static void AddFadeComponentIfNecessary(this GameObject gameObject) {
        if (gameObject.GetComponent<GUIFadeAnimationController>() == null) {
            gameObject.AddComponent<GUIFadeAnimationController>();
        }
    }

    public static void FadeAnimated(this GameObject gameObject, float startAlpha, float endAlpha, float duration, float delay = 0, GUIFadeAnimationController.GUIFadeAnimationDelegate completion = null) {
        
        AddFadeComponentIfNecessary(gameObject);
        gameObject.GetComponent<GUIFadeAnimationController>().SetAlpha(startAlpha, endAlpha, duration, delay, completion);
    }

    static void AddSwayComponentIfNecessary(this GameObject gameObject) {
        if (gameObject.GetComponent<GUISwayAnimationController>() == null) {
            gameObject.AddComponent<GUISwayAnimationController>();
        }
    }

    public static void StartSwaying(this GameObject gameObject, float minAngleAmount, float maxAngleAmount, float duration) {

        AddSwayComponentIfNecessary(gameObject);
        gameObject.GetComponent<GUISwayAnimationController>().StartSwaying(minAngleAmount, maxAngleAmount, duration);
    }

    public static void StartDefaultSwaying(this GameObject gameObject) {

        AddSwayComponentIfNecessary(gameObject);
        gameObject.GetComponent<GUISwayAnimationController>().StartDefaultSwaying();
    }

    /// <summary>
    /// Adds a CanvasGroup if one is missing, then looks it up again so the component just added
    /// receives the alpha.
    /// </summary>
    public static void SetAlpha(this GameObject gameObject, float alpha) {

        CanvasGroup group = gameObject.GetComponent<CanvasGroup>();
        if (group == null) {
            gameObject.AddComponent<CanvasGroup>();
        }

        gameObject.GetComponent<CanvasGroup>().alpha = alpha;
    }

    public static void RotateWithSpeed(this GameObject gameObject, Vector3 rotationSpeed) {
        RotationAnimationController rotationController = gameObject.GetComponent<RotationAnimationController>();
        if (rotationController == null) {
            gameObject.AddComponent<RotationAnimationController>();
        }

        gameObject.GetComponent<RotationAnimationController>().SetRotationSpeed(rotationSpeed);
    }

}
