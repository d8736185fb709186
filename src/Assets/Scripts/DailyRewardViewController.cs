/*
 * Presents a daily reward. Show runs the entry animations with DOTween, LoadReward shows the new
 * reward's special ability name, and a full-screen button ends the view through the scene
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyRewardViewController : UIViewController {

    public Text rewardText;
    public RectTransform rewardCircle;
    public RectTransform leftLabel;
    public RectTransform rightLabel;
    public CanvasGroup background;
    public Button touchAnywhereButton;

    void Awake () {
        touchAnywhereButton.onClick.AddListener(() => Finish());
    }

     public override void Show (bool animated, ViewControllerAnimationCompletion completion) {
        // From() makes the background fade in from alpha 0 up to its current alpha over 0.3 s.
        background.DOFade(0f, 0.3f).From();

        leftLabel.ShowFromLeft(0.5f, 1f, 0f);
        rightLabel.ShowFromRight(0.5f, 1f, 0f);

        // The circle starts collapsed, so after a 0.5 s delay it can grow to full size with a
        // bouncing ease.
        rewardCircle.transform.localScale = new Vector2(0f, 0f);
        rewardCircle.transform.DOScale(new Vector2(1f, 1f), 0.5f).SetDelay(0.5f).SetEase(Ease.OutBounce);

     }

    public void LoadReward () {
        DailyReward reward = DailyReward.GetNewReward();

        rewardText.text = SpecialAbility.DisplayNameForSpecialAbility(reward.specialAbilityTag);
    }

    void Finish() {
        sceneController.HideDailyReward();
    }
}
