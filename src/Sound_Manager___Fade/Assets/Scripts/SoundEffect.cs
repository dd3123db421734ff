/*
 * If Settings allows sound effects, plays the AudioSource on this object at Start; otherwise
 * destroys the object. Update destroys the object once playback ends, and the object can
 * optionally survive scene loads.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

    [SerializeField]
    private bool dontDestroyOnLoad = false; 

    private AudioSource audioSource;

    void Start()
    {
        if (dontDestroyOnLoad)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        if (Settings.Instance.PlaySoundEffects)
        {
            audioSource = GetComponent<AudioSource>();
            audioSource.Play();
        }
        else
            Destroy(this.gameObject);
    }

    void Update()
    {
        if (audioSource != null && !audioSource.isPlaying)
            Destroy(this.gameObject);
    }
}
