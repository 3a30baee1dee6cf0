/*
 * Plays the intro, the outro with an optional extension clip, or a chapter cutscene full screen
 * through Handheld, then invokes the matching UnityEvent. Each public call starts its own
 * coroutine, and playFromStart plays the intro on Start. The cancelable flag picks CancelOnInput,
 * which lets input stop the clip, or Hidden, which shows no controls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class VideoPlayer : MonoBehaviour
{
	public string introURL;
	public string outroURL;
	public string outroExtentionURL;

	public bool playFromStart;

	public UnityEvent introDoneCallback;
	public UnityEvent outroDoneCallback;
	public UnityEvent cutsceneDoneCallback;

	void Start()
	{
		if (playFromStart)
			PlayIntro();
	}
	
	public void PlayIntro(bool cancelable = false)
	{
		StartCoroutine(PlayIntroVideo(cancelable));
	}
	
	public void PlayOutro(bool withExtension = false, bool cancelable = false)
	{
		StartCoroutine(PlayOutroVideo(withExtension, cancelable));
	}
	
	public void PlayCutscene(int chapter, bool cancelable = false)
	{
		StartCoroutine(PlayCutsceneVideo(chapter, cancelable));
	}
	
	private IEnumerator PlayIntroVideo(bool cancelable = false)
	{
		Handheld.PlayFullScreenMovie(introURL, Color.black,
			cancelable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden,
			FullScreenMovieScalingMode.AspectFill);
		// Two end-of-frame waits pass before logging and the callback, so listeners run on a later
		// frame than the playback call.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Debug.Log ("Intro Video playback completed.");
		
		// The callback fires whether the clip ran to its end or was cancelled.
		if (introDoneCallback != null)
			introDoneCallback.Invoke();
	}

	private IEnumerator PlayOutroVideo(bool withExtension = false, bool cancelable = false)
	{
		Handheld.PlayFullScreenMovie(outroURL, Color.black,
			cancelable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden,
			FullScreenMovieScalingMode.AspectFill);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// The extension clip plays only after the outro and its two frame waits, and both clips
		// share one cancel mode.
		if (withExtension)
        {
	        Handheld.PlayFullScreenMovie(outroExtentionURL, Color.black,
		        cancelable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden,
		        FullScreenMovieScalingMode.AspectFill);
	        yield return new WaitForEndOfFrame();
	        yield return new WaitForEndOfFrame();
        }
        
		Debug.Log ("Outro Video playback completed. withExtension : " + withExtension);
		
		if (outroDoneCallback != null)
			outroDoneCallback.Invoke();
	}
	
	private IEnumerator PlayCutsceneVideo(int chapter, bool cancelable = false)
	{
		// Chapters count from zero, so chapter 2 plays Cutscene_3.mp4.
		Handheld.PlayFullScreenMovie("Cutscene_" + (chapter+1) + ".mp4", Color.black,
			cancelable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden,
			FullScreenMovieScalingMode.AspectFill);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Debug.Log ("Cutscene_" + (chapter+1) +".mp4 Video playback completed.");
		
		if (cutsceneDoneCallback != null)
			cutsceneDoneCallback.Invoke();
	}
}
