/*
 * Plays a random swish clip through the room's AudioSource, fetched from the same object at Start
 * if none is assigned; Random.Range with ints picks indices 0 to Length-1.
 */
using UnityEngine;

public class RoomSoundHandler : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioClip[] swishes;
	
	private void Start ()
	{
		if(audioSource == null)
			audioSource = gameObject.GetComponent<AudioSource>();
	}

	public void Swish()
	{
		SFXTriggersLabel.LogSoundEffect ("Room Swish");
		audioSource.PlayOneShot(swishes[Random.Range(0, swishes.Length)]);
	}
}
