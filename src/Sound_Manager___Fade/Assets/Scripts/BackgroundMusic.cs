using UnityEngine;

/// <summary>
/// Music on the AudioSource of this object, faded in and out over fadeTime seconds.
/// It plays only while Settings.PlayBackgroundMusic is on, and it outlives scene loads
/// so a track can carry on into the next scene (the scenes destroy the copies they don't need).
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BackgroundMusic : MonoBehaviour
{
    private enum FadeState
    {
        NotFading,
        FadingIn,
        FadingOut
    }

    [SerializeField]
    private float fadeTime = 1f;

    private AudioSource audioSource;
    private float fullVolume;
    private FadeState fadeState = FadeState.NotFading;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        fullVolume = audioSource.volume;
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        switch (fadeState)
        {
            case FadeState.FadingIn:
                audioSource.volume = Mathf.MoveTowards(audioSource.volume, fullVolume, Time.deltaTime / fadeTime);
                if (audioSource.volume >= fullVolume)
                {
                    fadeState = FadeState.NotFading;
                }
                break;
            case FadeState.FadingOut:
                audioSource.volume = Mathf.MoveTowards(audioSource.volume, 0, Time.deltaTime / fadeTime);
                if (audioSource.volume <= 0)
                {
                    audioSource.Stop();
                    fadeState = FadeState.NotFading;
                }
                break;
        }
    }

    /// <summary>
    /// Starts the music from silence (or from where a fade out got to) and ramps it up.
    /// </summary>
    public void FadeMusicIn()
    {
        if (!Settings.Instance.PlayBackgroundMusic)
            return;

        if (!audioSource.isPlaying)
        {
            audioSource.volume = 0;
            audioSource.Play();
        }
        fadeState = FadeState.FadingIn;
    }

    /// <summary>
    /// Ramps the music down, then stops it.
    /// </summary>
    public void FadeMusicOut()
    {
        if (audioSource.isPlaying)
        {
            fadeState = FadeState.FadingOut;
        }
    }

    /// <summary>
    /// Plays the music at its current volume, without a fade.
    /// </summary>
    public void PlayMusic()
    {
        if (!Settings.Instance.PlayBackgroundMusic)
            return;

        fadeState = FadeState.NotFading;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    public void SetVolume(float volume)
    {
        fadeState = FadeState.NotFading;
        audioSource.volume = volume;
    }

    public float GetVolume()
    {
        return audioSource.volume;
    }
}
