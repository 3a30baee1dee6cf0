/*
 * Plays one-shot clips on an audio source whose object is deactivated in Awake and reactivated on
 * each play. While active, it pauses the source when time scale is zero and resumes it when time
 * runs again.
 */
using UnityEngine;

public class ItemAudioHandler : MonoBehaviour
{
    public AudioSource audioSource;    

    private GameObject go;

    private void Awake()
    {
        if (go == null)
        {
            go = gameObject;
        }

        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        if (go != null)
        {
            go.SetActive(false);
        }
    }

    public void PlayClip(AudioClip clip)
    {
        if (go != null)
        {
            go.SetActive(true);
            audioSource.PlayOneShot(clip);
        }
    }

    private void Update()
    {
	    // Update runs only while the object is active, so this sync begins after the first
	    // PlayClip.
	    if( Time.timeScale == 0.0f && audioSource.isPlaying ) {
		    audioSource.Pause ();
	    }
	    else if ( Time.timeScale > 0.0f && !audioSource.isPlaying ) {
		    audioSource.UnPause ();
	    }
    }
}
