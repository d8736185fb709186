/*
 * Holds the tutorial's start button and four instruction panels, and forwards start-button touches
 * to OnStartButtonTouched listeners.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TutorialUIController : MonoBehaviour {

    public delegate void TutorialButtonEvent();
    public TutorialButtonEvent OnStartButtonTouched;

    //button
    public Button startButton;

    // Directions
    public CanvasGroup movementDirectionsCanvasGroup;
    public CanvasGroup conesDirectionsCanvasGroup;
    public CanvasGroup savePedestriansCanvasGroup;
    public CanvasGroup healthBarDirectionsCanvasGroup;

    // Methods

    public void StartButtonTouched()
    {
        // A touch with no listener attached does nothing.
        if(OnStartButtonTouched != null)
        {
            OnStartButtonTouched();
        }
    }
}
