/*
 * Drives a UI health bar and a mood avatar from the public percentFull value, read as 0–100. Each
 * frame, Update slides the bar's rect and picks the avatar again. Power-up start and end events
 * from PowerUpController, subscribed while enabled, swap in a power-up face, and SetWarningMode
 * replaces the bar with a flashing warning bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBarController : MonoBehaviour
{
    public float percentFull;
    public GameObject warningBar;
    public GameObject healthBar; 
    public GameObject avatarMood1;
    public GameObject avatarMood2;
    public GameObject avatarMood3;
    public GameObject avatarMood4;
    public GameObject avatarAngel;
    public GameObject avatarBomb;
    public GameObject avatarFat;
    public GameObject avatarHigh;
    GameObject currentAvatarMood;
    bool warningMode; 
    PowerUp currentPowerUp;
    RectTransform healthBarRectTransform;

    void Start()
    {
        healthBarRectTransform = this.healthBar.GetComponent<RectTransform>();
        healthBar.SetActive(true);
        warningBar.SetActive(false);
    }

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable, so a disabled bar gets no static-event
    /// callbacks.
    /// </summary>
    void OnEnable() { 
        PowerUpController.OnPowerUpStarted += OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded += OnPowerUpEnded;
    }

    void OnDisable() {
        PowerUpController.OnPowerUpStarted -= OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded -= OnPowerUpEnded;
    }

    void Update()
    { 
        // Slides the bar left by its missing share instead of resizing it: with width 200 and
        // percentFull 75, x = -200 + 150 = -50, while 100 gives 0 and 0 gives -200.
        float maxWidth = healthBarRectTransform.rect.width;
        float newWidth = -maxWidth + (percentFull / 100) * maxWidth;
        Vector3 newPosition = healthBarRectTransform.anchoredPosition;
        newPosition.x = newWidth;
        healthBarRectTransform.anchoredPosition = newPosition;

        UpdateAvatar();
    }

    void UpdateAvatar() { 
        // During air strike and abduction the avatar is left as it was.
        if (currentPowerUp == PowerUp.airStrike || currentPowerUp == PowerUp.abduction) { 
            return;
        }

        GameObject newAvatarMood = AvatarMoodForHealthPercent(percentFull, warningMode, currentPowerUp);
        // Swaps only on change, hiding the previous face before showing the new one so that just
        // one avatar is active.
        if (newAvatarMood != currentAvatarMood) { 
            if (currentAvatarMood) { 
                currentAvatarMood.SetActive(false);
            }
            currentAvatarMood = newAvatarMood;        
            newAvatarMood.SetActive(true);
        }    
    }

    void OnPowerUpStarted(PowerUp powerUp) { 
        currentPowerUp = powerUp;
        UpdateAvatar();
    }

    void OnPowerUpEnded(PowerUp powerUp) { 
        currentPowerUp = PowerUp.none;
        UpdateAvatar();
    }

    public void SetWarningMode(bool warning) { 
        // Acts only on a real change, so repeated calls with true don't start extra flash
        // coroutines.
        bool shouldToggle = (warningMode != warning);
        warningMode = warning;
        if (shouldToggle) { 
            warningBar.SetActive(warningMode);
            healthBar.SetActive(!warningMode);

            if (warningMode == true) {
                StartCoroutine("FlashWarningBar");
            }
        }
    }

    IEnumerator FlashWarningBar() { 
        Color initialColor = warningBar.GetComponent<Image>().color;
        initialColor.a = 1;
        warningBar.GetComponent<Image>().color = initialColor;

        bool fading = true;
        // The loop ends on the first frame after warning mode is turned off.
        while (warningMode) { 
            Color color = warningBar.GetComponent<Image>().color;
            // Alpha moves by 3 per second, so each fade takes about a third of a second, and it
            // may overshoot just below 0 or above 1 before reversing.
            float deltaAlpha = Time.deltaTime * 3f ;
            if (fading) { 
                color.a -= deltaAlpha;
                if (color.a < 0) { 
                    fading = false;
                }
            } else { 
                color.a += deltaAlpha;
                if (color.a > 1) { 
                    fading = true;
                }
            }
            warningBar.GetComponent<Image>().color = color;
            yield return null;
        }
    }

    /// <summary>
    /// Power-ups pick their own face; otherwise health over 66 gives mood1, over 33 gives mood2 and
    /// anything else gives mood3 (50 gives mood2), and warning mode overrides all three with mood4.
    /// </summary>
    GameObject AvatarMoodForHealthPercent(float healthPercent, bool warningMode, PowerUp powerUp) { 
        GameObject avatarMood = null;

        if (powerUp != PowerUp.none) { 
            if (powerUp == PowerUp.drunk) { 
                avatarMood = avatarHigh;
            } else if (powerUp == PowerUp.giant) { 
                avatarMood = avatarFat;
            } else if (powerUp == PowerUp.hell) { 
                avatarMood = avatarAngel;
            } else if (powerUp == PowerUp.trafficBombs) { 
                avatarMood = avatarBomb;
            }
        } else { 
            if (healthPercent > 66f) { 
                avatarMood = avatarMood1;        
            } else if (healthPercent > 33f) { 
                avatarMood = avatarMood2;
            } else { 
                avatarMood = avatarMood3;   
            }

            if (warningMode == true) {
                avatarMood = avatarMood4;
            }
        }

        return avatarMood;
    }
}
