/*
 * Tutorial overlay for the bazooka. Awake hides the directions and the completion text, and Show
 * fades the directions in. ShowCompletionText swaps the directions for a completion message that
 * pops in and fades out a second later. Each fade is an iTween ValueTo that sends values to a
 * method named in a string, so renaming CanvasAlphaUpdate, CompletionTextAlphaUpdate or
 * OnShowCompletionTextFinished stops those calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class BazookaTutorialUIController : UIViewController {
    public Text directionsText;
    public CanvasGroup gestureContainer;
    public CanvasGroup directionsContainer;
    public Text completionText;


    void Awake() {
        completionText.GetComponent<CanvasGroup>().alpha = 0f;
        directionsContainer.GetComponent<CanvasGroup>().alpha = 0f;
    }

    /// <summary>
    /// When the 0.2 s fade ends, iTween calls the method named by
    /// OnShowAnimationCompletedMethodString, which the base class supplies along with
    /// ShowAnimationCompletion. The animated flag is not consulted.
    /// </summary>
    public override void Show(bool animated, ViewControllerAnimationCompletion completion) {
        ShowAnimationCompletion = completion;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "delay", 0, "onupdate", "CanvasAlphaUpdate", "onupdatetarget", this.gameObject, "oncomplete", OnShowAnimationCompletedMethodString, "oncompletetarget", this.gameObject));

    }

    void CanvasAlphaUpdate(float alpha) {
        directionsContainer.GetComponent<CanvasGroup>().alpha = alpha;
    }

    void CompletionTextAlphaUpdate(float alpha) {
        completionText.GetComponent<CanvasGroup>().alpha = alpha;
    }

    public void ShowCompletionText() {

        directionsContainer.GetComponent<CanvasGroup>().alpha = 0f;

        // This fade also targets OnShowAnimationCompletedMethodString, the same method Show's fade
        // ends with.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "delay", 0, "onupdate", "CompletionTextAlphaUpdate", "onupdatetarget", this.gameObject, "oncomplete", OnShowAnimationCompletedMethodString, "oncompletetarget", this.gameObject));

        iTween.ScaleFrom(completionText.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.5f, "oncomplete", "OnShowCompletionTextFinished", "oncompletetarget", this.gameObject));
    }

    void OnShowCompletionTextFinished() {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.2f, "delay", 1, "onupdate", "CompletionTextAlphaUpdate", "onupdatetarget", this.gameObject));
    }
}
