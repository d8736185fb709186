/*
 * Persistent singleton that owns one AudioSource and plays the assigned clips on request through
 * PlayOneShotWithClip. The first instance registers itself in the static instance field and
 * survives scene loads; later copies remove their component in Awake. Start gathers the four splat
 * clips for random selection and fetches the AudioSource, so the play methods rely on Start having
 * run. Global mute is handled separately by the static UpdateVolume, which sets the listener
 * volume for the whole app.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controls the sound effects
/// </summary>
public class SoundEffectsController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts reach the player through it.
    /// </summary>
    public static SoundEffectsController instance;

    public AudioClip splat1;
    public AudioClip splat2;
    public AudioClip splat3;
    public AudioClip splat4;
    public AudioClip demonSplat;
    public AudioClip carHorn;
    public AudioClip rocketFire;
    public AudioClip bazookaReload;
    public AudioClip missileEngine;
    public AudioClip explosion;
    public AudioClip trafficConePop;
    public AudioClip trafficBombExplosion;
    public AudioClip bigGuardDonut;
    public AudioClip pedoSaved;
    public AudioClip powerUpPickUp;
    public AudioClip powerUpAppear;
    public AudioClip spaceShipAppear;
    public AudioClip spaceShipAbduction;
    public AudioClip airstrikeFlyover;
    public AudioClip coinPickUp;
    public AudioClip levelUp;
    public AudioClip crowdApplause;
    public AudioClip scoreCountup;
    public AudioClip prizePackTap;
    public AudioClip prizePackOpen;
    public AudioClip prizePackEarned;
    public AudioClip statuePartChange;
    public AudioClip buttonTouchSound;

    private List<AudioClip> splatClips;

    private AudioSource audioSource;
    
    /// <summary>
    /// Starts at -100 so the first horn request always plays: realtimeSinceStartup is never
    /// negative, so the gap is at least 100 seconds.
    /// </summary>
    private float timeLastPlayedCarHorn = -100;

    public static void UpdateVolume ()
    {
        // Muting works at the listener, so every audio source is silenced, not only this one.
        AudioListener.volume = PersistenceController.Muted() ? 0 : 1;
    }

    void Awake ()
    {
        if (instance != null)
        {
            // Destroy(this) removes only this component and leaves the duplicate's GameObject in
            // place.
            Destroy (this);
        } else
        {
            instance = this;
            DontDestroyOnLoad (this);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Built from the inspector fields; PlayRandomSplat picks from this list.
        splatClips = new List<AudioClip> ();
        splatClips.Add (splat1);
        splatClips.Add (splat2);
        splatClips.Add (splat3);
        splatClips.Add (splat4);

        audioSource = GetComponent<AudioSource> ();
    }

    public void PlayRandomSplat ()
    {
        // Choose a random clip in the list
        int randIndex = Random.Range (0, splatClips.Count);
        // Integer Random.Range excludes the upper bound, giving indices 0 to 3.
        AudioClip clip = splatClips [randIndex];

        // Play the clip
        PlayOneShotWithClip (clip);
    }

    public void PlayDemonSplat ()
    {
        PlayOneShotWithClip (demonSplat);
    }

    public void PlayCarHorn ()
    {
        PlayOneShotWithClip (carHorn);
    }

    // Really, we don't want every missed car to play the horn as in real-life,
    // that's just annoying. This prevents it from playing over and over.
    public void PlayCarHornWithinReason()
    {
        float arbitraryMaxTimeBetweenHorns = 3.0f;
        // Real time ignores Time.timeScale, so the cooldown keeps running while the game is paused
        // or slowed.
        float thisTime = Time.realtimeSinceStartup;
        float timeSinceLastPlayed = thisTime - timeLastPlayedCarHorn;
        // Example: a horn at 10.0 s and a request at 12.0 s give 2.0, which is skipped; a request
        // at 13.5 s gives 3.5 and plays. A gap of exactly 3.0 is also skipped.
        if (timeSinceLastPlayed > arbitraryMaxTimeBetweenHorns)
        {
            // The timestamp updates only when the horn plays, so suppressed requests don't extend
            // the quiet period.
            timeLastPlayedCarHorn = thisTime;
            PlayCarHorn();
        }
        
    }
    
    

    public void PlayBigGuardDonut ()
    {
        PlayOneShotWithClip (bigGuardDonut);
    }

    public void PlayScoreCountup ()
    {
        PlayOneShotWithClip (scoreCountup);
    }

    public void PlayCrowdApplause ()
    {
        PlayOneShotWithClip (crowdApplause);
    }

    public void PlayRocketFire ()
    {
        PlayOneShotWithClip (rocketFire);
    }

    public void PlayBazookaReload ()
    {
        PlayOneShotWithClip (bazookaReload);
    }

    public void PlayMissileEngine ()
    {
        PlayOneShotWithClip (missileEngine);
    }

    public void PlayExplosion ()
    {
        PlayOneShotWithClip (explosion);
    }

    public void PlayTrafficBombExplosion ()
    {
        PlayOneShotWithClip (trafficBombExplosion);
    }

    public void PlayTrafficConePop ()
    {
        PlayOneShotWithClip (trafficConePop);
    }

    public void PlayPedoSaved ()
    {
        PlayOneShotWithClip (pedoSaved);
    }

    public void PlayPrizePackEarned ()
    {
        PlayOneShotWithClip (prizePackEarned);
    }

    public void PlayPrizePackTap ()
    {
        PlayOneShotWithClip (prizePackTap);
    }

    public void PlayPrizePackOpen ()
    {
        PlayOneShotWithClip (prizePackOpen);
    }

    public void PlayPowerUpPickUp ()
    {
        PlayOneShotWithClip (powerUpPickUp);
    }

    public void PlaySpaceShipAppear ()
    {
        PlayOneShotWithClip (spaceShipAppear);
    }

    public void PlaySpaceShipAbduction ()
    {
        PlayOneShotWithClip (spaceShipAbduction);
    }

    public void PlayAirstrikeFlyover ()
    {
        PlayOneShotWithClip (airstrikeFlyover);
    }

    public void PlayPowerUpAppear ()
    {
        PlayOneShotWithClip (powerUpAppear);
    }

    public void PlayCoinPickUp ()
    {
        PlayOneShotWithClip (coinPickUp);
    }

    public void PlayStatuePartChange ()
    {
        PlayOneShotWithClip (statuePartChange);
    }

    public void PlayButtonTouchSound ()
    {
        PlayOneShotWithClip (buttonTouchSound);
    }

    public void PlayLevelUpSound ()
    {
        PlayOneShotWithClip (levelUp);
    }

    // Play the given sound clip without stopping the currently playing sound effects
    public void PlayOneShotWithClip (AudioClip clip)
    {
        // Every play method funnels here, so they all share the one AudioSource fetched in Start.
        audioSource.PlayOneShot (clip);
    }
}
