/*
 * Plays music through one persistent MusicManager that adds three AudioSources to its own
 * GameObject, one each for game, menu and end-game music. Switching between game and menu music is
 * a cross-fade. The outgoing source fades to zero and then stops, while the incoming one starts at
 * zero and rises to musicVolume. The game track is picked in Start and again whenever
 * SpecialAbilityManager reports an update, and it becomes the mariachi clip while that ability is
 * on. The victory tune plays once, and the menu music then fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour {

	public static MusicManager instance;
   

    public AudioClip gameMusic;
    public AudioClip menuMusic;
    public AudioClip endGameMusic;
    public AudioClip mariachiMusic;

    public AudioSource gameMusicAudioSource;
    public AudioSource menuMusicAudioSource;
    public AudioSource endGameMusicAudioSource;

    private float musicVolume = 1.0f;
    private float musicFadeDuration = 0.5f;

    private void Awake() {
		if (instance != null) {
			Destroy(this);
		} else {
			instance = this;
			DontDestroyOnLoad(this);
		}

        // The game source gets no clip here; UpdateGameMusic assigns it in Start and on every
        // ability update.
        gameMusicAudioSource = NewAudioSource();
        gameMusicAudioSource.loop = true;
        
        menuMusicAudioSource = NewAudioSource();
        menuMusicAudioSource.loop = true;
        menuMusicAudioSource.clip = menuMusic;

        endGameMusicAudioSource = NewAudioSource();
        // The end-game source does not loop, because PlaySoundWithCallback plays it once with
        // PlayOneShot.
        endGameMusicAudioSource.clip = endGameMusic;
    }

    void OnEnable () {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
    }

    void OnDisable () {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;
    }

    private void OnSpecialAbilitiesUpdated (SpecialAbilityManager specialAbilityManager) {
        UpdateGameMusic();
    }
    void Start () {
       UpdateGameMusic();
    }

    private AudioSource NewAudioSource () {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.spatialBlend = 0;
        return source;
    }

    private void UpdateGameMusic () {
        AudioClip newGameMusicClip = gameMusic;
        // Needs SpecialAbilityManager.instance to exist by the time Start runs.
        if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityMariachiMusic)) {
            newGameMusicClip = mariachiMusic;
        }
        gameMusicAudioSource.clip = newGameMusicClip;
    }

    public void PlayGameMusic (bool fade) {
        // The early return means a repeated call does not restart a track that is already playing
        // or start a second fade.
        if (gameMusicAudioSource.isPlaying) {
            return;
        }
        float fadeDuration = fade ? musicFadeDuration : 0;
        CrossFade(menuMusicAudioSource, gameMusicAudioSource, fadeDuration);
    }

    public void PlayMenuMusic (bool fade) {
        if (menuMusicAudioSource.isPlaying) {
            return;
        }
        float fadeDuration = fade ? musicFadeDuration : 0;
        CrossFade(gameMusicAudioSource, menuMusicAudioSource, fadeDuration);
    }

    public void CrossFade (AudioSource fadingOutAudioSource, AudioSource fadingInAudioSource, float duration) {
        FadeOut(fadingOutAudioSource, duration);
        FadeIn(fadingInAudioSource, duration);
    }

    public void FadeIn (AudioSource audioSource, float duration) {
        audioSource.Play();
        audioSource.volume = 0;
        StartCoroutine(Fade(audioSource, musicVolume, duration));
    }

    public void FadeOut (AudioSource audioSource, float duration) {
        // Stop runs as the completion callback, once the volume has reached zero.
        StartCoroutine(Fade(audioSource, 0, duration, () => audioSource.Stop()));
    }

    public delegate void AudioCallback();
    public IEnumerator Fade (AudioSource source, float endVolume, float duration, AudioCallback onComplete = null) {
        float startVolume = source.volume;
        float startTime = Time.realtimeSinceStartup;

        // A duration of 0 starts t at 1, so the loop is skipped with no division by zero and the
        // volume jumps to endVolume. Otherwise, with duration 0.5 fading from 1 to 0, the volume
        // is 0.5 after 0.25 s. realtimeSinceStartup keeps the fade running even when
        // Time.timeScale is 0.
        float t = duration == 0 ? 1 : 0;
        while (t < 1.0f) {
            t = (Time.realtimeSinceStartup - startTime) / duration;
            source.volume = Mathf.Lerp(startVolume, endVolume, t);
            yield return null;
        }
        source.volume = endVolume;
        if (onComplete != null) {
            onComplete();
        }
    }

    public void PlayEndGameVictory () {
        menuMusicAudioSource.Stop();
        // The menu volume is zeroed so that the fade in the callback rises from silence.
        menuMusicAudioSource.volume = 0;
        PlaySoundWithCallback(endGameMusicAudioSource, endGameMusic, () => {
            menuMusicAudioSource.Play();
            StartCoroutine(Fade(menuMusicAudioSource, musicVolume, musicFadeDuration));
        });
    }

    public void PlaySoundWithCallback (AudioSource source, AudioClip clip, AudioCallback callback) {
        source.PlayOneShot(clip);
        // The callback fires after clip.length seconds of scaled time, via WaitForSeconds.
        StartCoroutine(DelayedCallback(clip.length, callback));
    }

    private IEnumerator DelayedCallback (float time, AudioCallback callback) {
        yield return new WaitForSeconds(time);
        callback();
    }
}
