/*
 * A settings screen reads the saved sound and graphics choices to draw its toggles and label,
 * changes them on tap and writes them back. It also offers credits, feedback and a purchase
 * restore. Each toggle handler saves the new value first and then redraws from it, so the display
 * follows what was stored. The restore shows a status line that the purchase callback later
 * overwrites with the result.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SettingsViewController : UIViewController {

    public Button soundButton;
    public Button feedbackButton;
    public Button creditsButton;
    public Button restorePurchasesButton;
    public Button graphicsButton;

    public Text  graphicsButtonText;
    public GameObject pole;
    public Text restorePurchasesStatusText;

    public GameObject soundToggleOn;
    public GameObject soundToggleOff;

	// Use this for initialization
	void Start () {
        base.Start();
        // Titles are drawn from saved state before any listener is attached, and the restore
        // status stays hidden until a restore starts.
        UpdateSoundButtonTitle();
        UpdateGraphicsButtonTitle();
        soundButton.onClick.AddListener(delegate { this.SoundButtonTouched(); });
        feedbackButton.onClick.AddListener(delegate { this.FeedBackButtonTouched(); });
        creditsButton.onClick.AddListener(delegate { this.CreditsButtonTouched(); });
        restorePurchasesButton.onClick.AddListener(delegate { this.RestorePurchasesButtonTouched(); });
        graphicsButton.onClick.AddListener(delegate { this.GraphicsButtonTouched(); });
        restorePurchasesStatusText.gameObject.SetActive(false);
	}

    void UpdateGraphicsButtonTitle()
    {
        graphicsButtonText.text = "Graphics: " + QualitySettingsManager.GetQuality();
    }

    void UpdateSoundButtonTitle()
    {
        // Exactly one of the two toggle objects is active at a time, chosen by the saved mute
        // flag.
        if (PersistenceController.Muted())
        {
            soundToggleOff.SetActive(true);
            soundToggleOn.SetActive(false);
        }
        else
        {
            soundToggleOff.SetActive(false);
            soundToggleOn.SetActive(true);
        }
    }

    public override void Show(bool animated, ViewControllerAnimationCompletion completion)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = 1.0f;
        }
        // RotateFrom starts the pole 40 degrees lower on z and springs it back to its current
        // angle over half a second. For example, a pole resting at 10 starts at -30.
        iTween.RotateFrom(pole, iTween.Hash("z", pole.transform.eulerAngles.z - 40.0f, "time", 0.5f, "easetype", "easeOutElastic"));
    }

    void GraphicsButtonTouched()
    {
        QualitySettingsManager.CycleQuality();
        // Quality is read again after cycling, so the saved value and the label both show the new
        // level.
        PersistenceController.SetGraphicsQuality(QualitySettingsManager.GetQuality());
        UpdateGraphicsButtonTitle();
    }

    void SoundButtonTouched()
    {
        // The stored flag is inverted: if muted is true, it becomes false and the on toggle is
        // shown.
        bool muted = !PersistenceController.Muted();
        PersistenceController.SetMuted(muted);
        UpdateSoundButtonTitle();
    }

    void CreditsButtonTouched()
    { 
        CreditsUIController creditsViewController = ViewControllerManager.instance.CreditsUIViewController();
        sceneController.PushViewController(creditsViewController);
    }

    void RestorePurchasesButtonTouched()
    {
        // The status line appears at once with a pending message, which the callback replaces with
        // the outcome.
        restorePurchasesStatusText.gameObject.SetActive(true);
        string eventCount = string.Empty;
        restorePurchasesStatusText.text = "Restoring...";

        Purchaser.instance.RestorePurchases(delegate(List<PurchaseEventArgs> purchaseEventArgs)
        {
            // Any nonzero count of restored purchase events records the bazooka purchase; an empty
            // list leaves the purchase history as it was.
            if (purchaseEventArgs.Count > 0)
            {
                restorePurchasesStatusText.text = "Purchases restored";
                PersistenceController.PurchaseHistory().PurchaseBazooka();
            }
            else
            {
                restorePurchasesStatusText.text = "No purchases to restore";
            }
        });
    }

    void FeedBackButtonTouched()
    {
        EmailHelper.OpenBetaFeedback();
    }

}
