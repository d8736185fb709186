/*
 * Shows a reminder panel whose hand icon repeats a short downward swipe. Awake caches the panel's
 * CanvasGroup, and Start records where the hand rests and starts the swipe loop. Show and Hide
 * fade that CanvasGroup in and out with DOTween. Every tween runs in late update and ignores
 * Unity's time scale, so the panel still animates while game time is stopped.
 */
using UnityEngine;
using DG.Tweening;

public class TrafficConesReminderViewController : UIViewController {

    public GameObject handMotionContainer;
    private Vector2 handMotionOriginalAnchorPos;
    private CanvasGroup canvasGroup;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }


    void Start () {
        handMotionOriginalAnchorPos = handMotionContainer.GetComponent<RectTransform>().anchoredPosition;
        SwipeDownAnimation();
    }


    public override void Show(bool animated, ViewControllerAnimationCompletion completion)
    {
        ShowAnimationCompletion = completion;
        ShowCanvasGroupAnimated(canvasGroup, animated);
    }

    public override void Hide(bool animated, ViewControllerAnimationCompletion completion)
    {
        // Always fades out over 0.2 s, whatever the animated argument says. It then calls
        // completion directly instead of going through HideAnimationCompletion.
        HideCanvasGroupAnimated(canvasGroup, animated:true, OnAnimationComplete: delegate()
        {
            if (completion != null)
            {
                completion();
            }
        });
    }

    /// <summary>
    /// One cycle waits 0.5 s, moves the hand 30 units down in 0.3 s and back in 0.3 s, then calls
    /// itself again from the last completion callback. This repeats every 1.1 s and doesn't grow
    /// the stack.
    /// </summary>
    private void SwipeDownAnimation()
    {

        RectTransform handMotionRectTransform = handMotionContainer.GetComponent<RectTransform>();
        handMotionRectTransform.anchoredPosition = handMotionOriginalAnchorPos;

        Vector2 handMotionDestinationAnchorPos = handMotionOriginalAnchorPos;
        handMotionDestinationAnchorPos.y -= 30f;

        Tweener moveDownTween = handMotionRectTransform.DOAnchorPos(handMotionDestinationAnchorPos, 0.3f).SetDelay(0.5f);

        moveDownTween.OnComplete(delegate () {
            Tweener moveBackupTween = handMotionRectTransform.DOAnchorPos(handMotionOriginalAnchorPos, 0.3f);
            moveBackupTween.OnComplete(delegate () { 
                SwipeDownAnimation();
            });
            MakeTweenTimeIndependent(moveBackupTween);

             });
        MakeTweenTimeIndependent(moveDownTween);

    }

    private void ShowCanvasGroupAnimated(CanvasGroup canvasGroup, bool animated = false, float delay = 0)
    {
        if (animated)
        {
            canvasGroup.alpha = 0f;
            float animationDuration = 0.5f;
            Tweener tween = canvasGroup.DOFade(1f, animationDuration).SetDelay(delay).OnComplete(OnShowAnimationCompleted);
            MakeTweenTimeIndependent(tween);

            // From() starts the scale at 0.8 and tweens it to the current scale. The elastic ease
            // overshoots, giving a pop while the alpha fades in.
            Tweener scaleTween = canvasGroup.gameObject.transform.DOScale(0.8f, animationDuration).From().SetEase(Ease.OutElastic).SetDelay(delay);

            MakeTweenTimeIndependent(scaleTween);

        }
        else {
            canvasGroup.alpha = 1f;
            OnShowAnimationCompleted();
        }

    }

    private void HideCanvasGroupAnimated(CanvasGroup canvasGroup, bool animated = false, float delay = 0, TweenCallback OnAnimationComplete = null)
    {

        if (animated)
        {
            float animationDuration = 0.2f;
            Tweener tween = canvasGroup.DOFade(0f, animationDuration).SetDelay(delay).OnComplete(delegate () {
                if (OnAnimationComplete != null) {
                    OnAnimationComplete(); } });
            MakeTweenTimeIndependent(tween);
        }
        else
        {
            canvasGroup.alpha = 0f;
        }

    }

    private void MakeTweenTimeIndependent(Tweener tween) { 
        tween.SetUpdate(UpdateType.Late, true); tween.timeScale = 1.0f; }


}
