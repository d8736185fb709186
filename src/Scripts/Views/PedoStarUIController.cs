/*
 * Shows one star as full or empty by driving a full-star image over an empty one. An unanimated
 * change just sets the image's active state and resets its scale. An animated change keeps the
 * image active and runs a three-step iTween chain. Each step starts the next through iTween's
 * oncomplete message to a method on this GameObject. A show grows the star from zero, bursts it
 * larger with a tilt, then settles it. A hide bursts, settles, then shrinks to zero. The final
 * step raises OnShowAnimationComplete or OnHideAnimationComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class PedoStarUIController : MonoBehaviour {
    
    public delegate void StarAnimationCompletion (PedoStarUIController controller);
    public StarAnimationCompletion OnShowAnimationComplete;
    public StarAnimationCompletion OnHideAnimationComplete;

    public Image emptyStarImage;
    public Image fullStarImage;

    private bool full;
    private float showAnimationDuration;
    private float hideAnimationDuration;

    private Vector3 burstScale = new Vector3(1.5f, 1.5f, 1.5f);
    private float burstRotationAmount = -10;
    
    private void Awake () {
        // Each star starts empty, with no animation.
        SetFull(false, false, 0);
    }

    public void SetFull (bool full, bool animated, float animationDuration) {
        // The state is stored at once, so isFull reports the new value while an animation is still
        // playing.
        this.full = full;
        if (!animated) {
            fullStarImage.gameObject.SetActive(full);
            fullStarImage.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else  {
            // The image stays active even for a hide, so the shrink is visible. Afterwards an
            // animated-empty star sits at scale zero rather than inactive.
            fullStarImage.gameObject.SetActive(true);
            if (full) {
                showAnimationDuration = animationDuration;
                StartShowAnimation();
            }
            else {
                hideAnimationDuration = animationDuration;
                StartHideAnimation();
            }
        }
    }

    public bool isFull () {
        return full;
    }

    private void StartShowAnimation () {
        ShowAnimationStep1();
    }

    private void ShowAnimationStep1 () {
        // A show splits its time 50/25/25. With 0.41 s that is 0.205 s to grow, then 0.1025 s each
        // to burst and to settle.
        float stepDuration = showAnimationDuration * 0.5f;
        fullStarImage.gameObject.transform.localScale = new Vector3(0, 0, 0);
        // The oncomplete string must match a method name on oncompletetarget; after a rename the
        // chain stops with no compile error.
        iTween.ScaleTo(fullStarImage.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", stepDuration, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "OnShowStep1Complete", "oncompletetarget", gameObject));
    }

    private void OnShowStep1Complete() {
        float stepDuration = showAnimationDuration * 0.25f;
        iTween.ScaleTo(fullStarImage.gameObject, iTween.Hash("scale", burstScale, "time", stepDuration, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnShowStep2Complete", "oncompletetarget", gameObject));
        // The burst tilts the star to -10 degrees about z, and the next step turns it back to 0.
        iTween.RotateTo(fullStarImage.gameObject, iTween.Hash("z", burstRotationAmount, "time", stepDuration, "easetype", iTween.EaseType.easeInCubic));
    }

    private void OnShowStep2Complete() {
        float stepDuration = showAnimationDuration * 0.25f;
        iTween.ScaleTo(fullStarImage.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", stepDuration, "oncomplete", "OnShowStep3Complete", "oncompletetarget", gameObject));
        iTween.RotateTo(fullStarImage.gameObject, iTween.Hash("z", 0, "time", stepDuration, "easetype", iTween.EaseType.easeOutCubic));
    }

    private void OnShowStep3Complete () {
        if (OnShowAnimationComplete != null) {
            OnShowAnimationComplete(this);
        }
    }

    private void StartHideAnimation () {
        HideAnimationStep1();
    }

    private void HideAnimationStep1 () {
        // A hide reverses the show's split to 25/25/50, so the final shrink to zero takes half the
        // duration.
        float stepDuration = hideAnimationDuration * 0.25f;
        iTween.ScaleTo(fullStarImage.gameObject, iTween.Hash("scale", burstScale, "time", stepDuration, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnHideStep1Complete", "oncompletetarget", gameObject));
        iTween.RotateTo(fullStarImage.gameObject, iTween.Hash("z", burstRotationAmount, "time", stepDuration));
    }

    private void OnHideStep1Complete () {
        float stepDuration = hideAnimationDuration * 0.25f;
        iTween.ScaleTo(fullStarImage.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", stepDuration, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnHideStep2Complete", "oncompletetarget", gameObject));
        iTween.RotateTo(fullStarImage.gameObject, iTween.Hash("z", 0, "time", stepDuration));
    }

    private void OnHideStep2Complete () {
        float stepDuration = hideAnimationDuration * 0.5f;
        iTween.ScaleTo(fullStarImage.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", stepDuration, "oncomplete", "OnHideStep3Complete", "oncompletetarget", gameObject));
    }

    private void OnHideStep3Complete () {
        // For the last star in a level-up, this is what clears the container's playing flag.
        if (OnHideAnimationComplete != null) {
            OnHideAnimationComplete(this);
        }
    } 
}
