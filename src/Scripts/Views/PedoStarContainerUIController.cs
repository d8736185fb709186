/*
 * Drives a row of PedoStarUIController stars. SetNumStarsFull fills the first N stars and empties
 * the rest. The level-up animation first fills the last star. After that star's show duration, it
 * empties every star in order, 0.07 s apart. playingLevelUpAnimation stays true until the last
 * star reports its hide animation complete, and that report fires OnLevelUpAnimationCompletion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PedoStarContainerUIController : MonoBehaviour {

    public delegate void PedoStarLevelUpAnimationCompletion(PedoStarContainerUIController controller);
    public PedoStarLevelUpAnimationCompletion OnLevelUpAnimationCompletion;

    public List<PedoStarUIController> stars;

    private bool playingLevelUpAnimation = false;

    // animation
    private float newStarAnimationDuration = 0.41f;
    private float poppedStarAnimationDuration = 0.41f;

    public void SetEmpty() {
        SetNumStarsFull(0, false);
    }

    /// <summary>
    /// Only stars whose state differs are changed, so correct ones do not replay. With 5 stars and
    /// numStars 3, indices 0–2 become full and 3–4 empty.
    /// </summary>
    public void SetNumStarsFull(int numStars, bool animated) {
        for (int i=0; i<stars.Count; i++) {
            var star = stars[i];
            bool full = i < numStars;
            if (star.isFull() != full) {
                star.SetFull(full, animated, newStarAnimationDuration);
            }
        }
    }

    public bool isPlayingLevelUpAnimation() {
        return playingLevelUpAnimation;
    }

    public void PlayFullStarsAnimation() {
        playingLevelUpAnimation = true;
        // Needs at least one star; an empty list would throw here.
        var lastStar = stars[stars.Count - 1];
        lastStar.SetFull(true, true, newStarAnimationDuration);
        StartCoroutine(StartFullStarAnimation(delay:newStarAnimationDuration));
    }

    private IEnumerator StartFullStarAnimation (float delay) {
        yield return new WaitForSeconds(delay);
        for (int i=0; i<stars.Count; i++) {
            var starController = this.stars[i];
            if (i == stars.Count-1) {
                // The handler goes only on the last star, whose hide finishes last. The handler
                // removes itself, so repeated level-ups do not stack subscriptions.
                starController.OnHideAnimationComplete += OnLevelUpLastStarAnimationComplete;
            }
            starController.SetFull(false, true, poppedStarAnimationDuration);
            yield return new WaitForSeconds(0.07f);
        }
    }

    private void OnLevelUpLastStarAnimationComplete (PedoStarUIController pedoStarController) {
        playingLevelUpAnimation = false;
        pedoStarController.OnHideAnimationComplete -= OnLevelUpLastStarAnimationComplete;
        if (OnLevelUpAnimationCompletion != null) {
            OnLevelUpAnimationCompletion(this);
        }
    }
}
