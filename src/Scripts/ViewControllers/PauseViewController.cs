/*
 * Runs the pause screen. On Start it shows a hint from Hint.GetPauseScreenHint and plays an
 * entrance animation. The background fades in, the pole swings back from a 40-degree offset, and
 * the buttons slide in from one button width away on alternating sides. Hide fades the background
 * out and slides the content view down by its own height. It stores the completion first, so that
 * OnHideAnimationCompleted can report back when the slide ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseViewController : UIViewController {

    public Button resumeButton;
    public Button bazookaButton;
    public Button homeButton;
    public Text hintText;

    public GameObject pausePole;
    public RectTransform contentView;
    public GameObject background;

	void Start () {
        base.Start();
        resumeButton.onClick.AddListener(() => {});
        bazookaButton.onClick.AddListener(() => {});
        homeButton.onClick.AddListener(() => {});

        hintText.text = Hint.GetPauseScreenHint();

        ShowThyself();
	}

    void ShowThyself() {

        // With DOTween's From(), the tween runs from the given value to the current one, so the
        // alpha rises from 0 to its set value.
        background.GetComponent<CanvasGroup>().DOFade(0, 0.0025f).From();

        iTween.RotateFrom(pausePole, iTween.Hash("z", pausePole.transform.eulerAngles.z - 40f, "time", 0.005f, "easetype", "easeOutElastic"));

        RectTransform resumeButtonRect = resumeButton.GetComponent<RectTransform>();
        // The resume and home buttons come in from the left (negative width), the bazooka button
        // from the right.
        resumeButtonRect.GetComponent<RectTransform>().DOAnchorPosX(-resumeButtonRect.rect.width, 0.0025f, false).From().SetDelay(0.001f).SetEase(Ease.OutExpo);

        RectTransform bazookaButtonRect = bazookaButton.GetComponent<RectTransform>();
        bazookaButtonRect.GetComponent<RectTransform>().DOAnchorPosX(bazookaButtonRect.rect.width, 0.0025f, false).From().SetDelay(0.001f).SetEase(Ease.OutExpo);

        RectTransform homeButtonRect = homeButton.GetComponent<RectTransform>();
        homeButtonRect.GetComponent<RectTransform>().DOAnchorPosX(-homeButtonRect.rect.width, 0.0025f, false).From().SetDelay(0.001f).SetEase(Ease.OutExpo);
    }

    public override void Hide(bool animated, ViewControllerAnimationCompletion completion) {
        HideAnimationCompletion = completion;

        background.GetComponent<CanvasGroup>().DOFade(0, 0.0025f);

        RectTransform contentRect = contentView.GetComponent<RectTransform>();
        var hideYPos = -contentRect.rect.height;
        contentRect.DOAnchorPosY(hideYPos, 0.3f, false).SetEase(Ease.OutExpo).OnComplete(() => {
            OnHideAnimationCompleted();
        });
    }
}
