/*
 * Pairs an AudioSource with a flag saying whether a baa still follows it.
 */
using UnityEngine;

public class SheepAudio
{
    public AudioSource Audio;
    public bool PlayBaa;

    public SheepAudio(AudioSource audio, bool playBaa)
    {
        Audio = audio;
        PlayBaa = playBaa;
    }
}
