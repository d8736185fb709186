/*
 * Shows a title image for a power-up and fades and slides it in and out. SetPowerUp picks the
 * matching sprite, and Show and Hide animate the image, reporting completion through callbacks
 * stored on the UIViewController base. StringForPowerUp gives a display label, empty for any value
 * without one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PowerUpUIController : UIViewController
{
    public Image image;

    public Sprite bombConesTitle;
    public Sprite abductionTitle;
    public Sprite giantTitle;
    public Sprite drunkTitle;
    public Sprite airStrikeTitle;
    public Sprite hellTitle;

    public void SetPowerUp(PowerUp powerUp) {
        image.sprite = SpriteForPowerUp(powerUp);
    }

    public string StringForPowerUp(PowerUp powerUp) {
        string statusString = string.Empty;

        if (powerUp == PowerUp.drunk) {
            statusString = "COUGH SYRUP";
        } else if (powerUp == PowerUp.giant) {
            statusString = "MEGA GUARD";
        } else if (powerUp == PowerUp.hell) {
            statusString = "SMASH DEMONS";
        } else if (powerUp == PowerUp.trafficBombs) {
            statusString = "BOMB CONES";
        } else if (powerUp == PowerUp.airStrike) {
            statusString = "AIR STRIKE";
        } else if (powerUp == PowerUp.abduction) {
            statusString = "ANAL PROBE";
        }

        return statusString;
    }

    /// <summary>
    /// Returns null for a value without a title, such as PowerUp.none, which leaves the image with
    /// no sprite.
    /// </summary>
    public Sprite SpriteForPowerUp(PowerUp powerUp) {
        Sprite sprite = null;

        if (powerUp == PowerUp.drunk) {
            sprite = drunkTitle;
        } else if (powerUp == PowerUp.giant) {
            sprite = giantTitle;
        } else if (powerUp == PowerUp.hell) {
            sprite = hellTitle;
        } else if (powerUp == PowerUp.trafficBombs) {
            sprite = bombConesTitle;
        } else if (powerUp == PowerUp.airStrike) {
            sprite = airStrikeTitle;
        } else if (powerUp == PowerUp.abduction) {
            sprite = abductionTitle;
        }

        return sprite;
    }

    public override void Show(bool animated, ViewControllerAnimationCompletion completion) {
        ShowAnimationCompletion = completion;

        // Snaps alpha to 0 instantly, then fades it to 1 over half a second.
        image.CrossFadeAlpha(0, 0f, true);
        image.CrossFadeAlpha(1, 0.5f, false);

        var rectTransform = image.GetComponent<RectTransform>();
        var pos = rectTransform.anchoredPosition;

        // From() starts the tween at this lowered point and moves the image back to its resting
        // spot; for example, a 200-unit-tall image rises from 100 units below.
        pos.y -= rectTransform.rect.height / 2;

        image.GetComponent<RectTransform>().DOAnchorPos(pos, .5f).From().OnComplete(OnShowAnimationCompleted);
    }

    public override void Hide(bool animated, ViewControllerAnimationCompletion completion) {
        HideAnimationCompletion = completion;

        image.CrossFadeAlpha(0, 0.5f, false);

        var rectTransform = image.GetComponent<RectTransform>();
        var pos = rectTransform.anchoredPosition;

        // Hide moves the image up by half its height while fading out, so it ends above where it
        // started.
        pos.y += rectTransform.rect.height / 2;

        image.GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f).OnComplete(OnHideAnimationCompleted);
    }
}
