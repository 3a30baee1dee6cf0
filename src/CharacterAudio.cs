/*
 * Plays a character's move, idle-loop and electrocution sounds on one AudioSource. Each play call
 * first runs ResetAudio, which stops any tracked move or idle sound at once. The Stop calls
 * instead fade the volume out, and FadeComplete then stops playback, restores full volume and
 * clears both flags.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterAudio : MonoBehaviour 
{
	public AudioSource audioSource;	
	public AudioClip[] moveSFX;
	public AudioClip idleLoop;
	public AudioClip electrocution;

	bool moving = false;
	bool playingIdleLoop = false;

	// Use this for initialization
	void Start () 
	{
		// Falls back to an AudioSource on the same GameObject when none is assigned.
		if(audioSource == null)
		{
			audioSource = GetComponent<AudioSource>();
		}
	}

	public void Move()
	{
		ResetAudio();
		moving = true;
		SFXTriggersLabel.LogSoundEffect("Character move");
		// moveSFX needs at least one clip; the int Range excludes its upper bound, so indices run
		// 0 to Length-1.
		audioSource.PlayOneShot(moveSFX[Random.Range(0, moveSFX.Length)]);
	}

	public void StopMove()
	{
		audioSource.DOFade(0f, 0.4f).OnComplete(FadeComplete);
	}

	void ResetAudio()
	{
		if(moving || playingIdleLoop)
		{
			// Passing true completes a running fade before killing it, so the volume is not left
			// part-way down.
			audioSource.DOKill(true);
			FadeComplete();
		}
	}

	public void FadeComplete()
	{
		audioSource.Stop();
		audioSource.volume = 1f;
		moving = false;
		playingIdleLoop = false;
	}

	public void PlayIdleLoop()
	{
		ResetAudio();
		playingIdleLoop = true;
		SFXTriggersLabel.LogSoundEffect("Character Idle loop");
		// The loop plays as the source's clip, since a one-shot never loops; a stop or fade ends it.
		audioSource.clip = idleLoop;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void StopIdleLoop()
	{
		audioSource.DOFade(0f, 1f).OnComplete(FadeComplete);
	}

	public void PlayElectrocution()
	{
		ResetAudio();
		SFXTriggersLabel.LogSoundEffect("Character Electrocution");
		audioSource.PlayOneShot(electrocution);
	}
}
