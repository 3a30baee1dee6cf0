/*
 * Animates the moves counter. Level-load, moves-updated and all-rooms-shown events, subscribed
 * from Awake to OnDestroy, drive the label text, icon swaps, bounces and flashes. A big bounce
 * kills any running small bounce and blocks new ones until it completes, and a reset update kills
 * the small bounce and changes nothing else. A movesLeft of -1 shows the infinite icon, and an
 * exit update shows the complete icon with a check sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class MovesHolder : MonoBehaviour
{
	public Text movesLabel;
	public GameObject infiniteIcon;
	public GameObject completeIcon;

	public Image flasher;
	public Transform movesHolder;

	[Header("Ad Icons")]
	public Sprite watchAdIcon;
	public Sprite reloadIcon;

	private GameObject movesLabelGO;
	/// <summary>
	/// Star index last seen, where a change triggers a big bounce; it is cleared to 0 when each
	/// level load starts.
	/// </summary>
	private int lastStar;
	private bool bigBouncing;
	private Sequence smallBounceSequence;
	private bool reseting;
	
	void Awake ()
	{
		movesLabelGO = movesLabel.gameObject;
		flasher.gameObject.SetActive (false);
		SystemEvents.levelLoadEvent += HandleLevelLoadEvent;
		GameEvents.onMovesUpdatedEvent += HandleMovesUpdatedEvent;
		GameEvents.onAllRoomsShownEvent += HandleAllRoomsAddedEvent;
	}


	void OnDestroy ()
	{
		SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
		GameEvents.onMovesUpdatedEvent -= HandleMovesUpdatedEvent;
		GameEvents.onAllRoomsShownEvent -= HandleAllRoomsAddedEvent;
	}

	void Start(){
		// Indexes 0 to 2, so stars must hold at least three entries.
		Debug.Log(TrackingManager.tracker.stars[0]+" "+TrackingManager.tracker.stars[1]+" "+TrackingManager.tracker.stars[2]);
	}

	void HandleLevelLoadEvent (SystemEvents.LevelLoadEventType type, string name)
	{
		switch (type) {
		case SystemEvents.LevelLoadEventType.Started:
			reseting = false;
			bigBouncing = false;
			flasher.gameObject.SetActive (false);
			lastStar = 0;
			break;
		case SystemEvents.LevelLoadEventType.Completed:
			break;
		}
	}

	public void UIHiderStateUpdated (UIHider.UIHiderStates state){
		// Showing swaps back to the number label and refreshes it; the number comes from the
		// tracker's movesLeft.
		if (state == UIHider.UIHiderStates.showing) {
			movesLabelGO.SetActive(true);
			infiniteIcon.SetActive(false);
			completeIcon.SetActive(false);
			UpdateText (0);
		}
	}

	void HandleMovesUpdatedEvent (int moves, bool atExit = false, bool reset = false)
	{
		UpdateText (moves, atExit, reset);
	}

	IEnumerator WaitWithTextChange (float delay, int moves, bool atExit = false, bool reset = false)
	{
		yield return new WaitForSeconds (delay);
		UpdateText(moves, atExit, reset);
	}

	void UpdateText(int moves, bool atExit = false, bool reset = false){
		// A reset update kills the small bounce by its id and returns without touching text or
		// icons, with reseting cleared again first.
		reseting = reset;
		if (reseting) {
			if (DOTween.IsTweening("movesHolderSmallBounce")) {
				DOTween.Kill("movesHolderSmallBounce");
				smallBounceSequence = null;
			}
			reseting = false;	
			return;
		}
		if (atExit) {
			movesLabelGO.SetActive (false);
			infiniteIcon.SetActive (false);
			completeIcon.SetActive (true);

			SoundManager.PlaySFXClip ("UI_check", 1);
			BounceHolder (0.5f);
			FlashHolder (0.4f);

		} else {
			
			int currStar = TrackingManager.tracker.currStar;
			// Example: going from star 0 to star 1 gives one big bounce, and the small bounce in
			// the same call is skipped because bigBouncing is now set; later updates within star 1
			// only flash and small-bounce.
			if (lastStar != currStar) {
				BounceHolder (0.5f);
				lastStar = currStar;
			}
			int movesLeft = TrackingManager.tracker.movesLeft;
			// -1 means unlimited moves: the label is hidden, the infinite icon shown and no flash
			// played, while the label text is still set to 0.
			if (movesLeft == -1) {
				movesLeft = 0;
				movesLabelGO.SetActive (false);
				infiniteIcon.SetActive (true);
				SmallBounceHolder();
			} else {
				FlashHolder (0.4f);
				SmallBounceHolder ();
			}
				
			movesLabel.text = movesLeft.ToString ();
		}
	}

	void HandleAllRoomsAddedEvent ()
	{
		if (Defines.playFirstLevelIntro) {
			StartCoroutine (WaitWithIntroBounce (Defines.firstLevelIntroUIDelay));
		} else {
			IntroBounce ();
		}
	}

	IEnumerator WaitWithIntroBounce (float delay)
	{
		yield return new WaitForSeconds (delay);
		IntroBounce ();
	}

	void IntroBounce ()
	{
		BounceHolder (0.3f);
		FlashHolder (0.2f);
	}

	void SmallBounceHolder(){
		if (!bigBouncing && !reseting) {
			// Tagged with an id so BounceHolder and reset updates can kill it: it waits 0.05 s,
			// shrinks to 0.8 over 0.1 s, then returns to 1 over 0.2 s.
			smallBounceSequence = DOTween.Sequence ().SetId("movesHolderSmallBounce");
			smallBounceSequence.AppendInterval (0.05f);
			smallBounceSequence.Append (movesHolder.DOScale (new Vector3(0.8f, 0.8f, 1), 0.1f).SetEase(Ease.InCirc));
			smallBounceSequence.Append (movesHolder.DOScale (Vector3.one, 0.2f).SetEase(Ease.OutCirc));
		}
	}

	void BounceHolder (float time = 0.5f)
	{
		if (reseting) {
			return;
		}
		if (DOTween.IsTweening("movesHolderSmallBounce")) {
			DOTween.Kill("movesHolderSmallBounce");
			smallBounceSequence = null;
		}
		bigBouncing = true;
		// Snaps to half size and springs back with OutBack; bigBouncing holds off small bounces
		// until BigBounceComplete.
		movesHolder.localScale = new Vector3 (0.5f, 0.5f, 1);
		movesHolder.DOScale (Vector3.one, time).SetEase (Ease.OutBack).OnComplete (BigBounceComplete);
	}

	void BigBounceComplete ()
	{
		bigBouncing = false;
	}

	void FlashHolder (float time = 0.4f)
	{
		flasher.gameObject.SetActive (true);
		// White at 0.3 alpha fades to 0, and FlashDone then deactivates the flasher.
		flasher.color = ColorUtil.GetWhite(0.3f);
		flasher.DOFade (0, time).OnComplete (FlashDone);
	}

	void FlashDone ()
	{
		flasher.gameObject.SetActive (false);
	}

	void WatchAd ()
	{
	}

	void AdWatched (bool success)
	{
		if (success) {
			// The added moves are stars[2] minus stars[0]; values 30 and 10 add 20 moves.
			int movesToAdd = TrackingManager.tracker.stars [2] - TrackingManager.tracker.stars [0];
			GameEvents.AddMovesEvent (movesToAdd);
			StartCoroutine (DelayInput (0.2f));
		} else {
			UIEvents.ShowPopupEvent (new PopupData () {
				header = "ID_AD_NO_VIDEOS_PUP_HEADER",
				text = "ID_AD_ERROR_VIDEOS_PUP_MESSAGE",
				okIcon = reloadIcon,
				okCallback = AdDeclined
			});
		}
	}

	IEnumerator DelayInput (float delay)
	{
		yield return new WaitForSeconds (delay);
		InputEvents.BlockInputEvent (false, "MovesHolder", "WatchAddPopup");
	}

	void AdDeclined ()
	{
		Debug.Log ("Don't Watch Ad");
		// Declining resets the level and releases the same input block key that DelayInput
		// releases on success.
		SystemEvents.LevelResetEvent ();
		InputEvents.BlockInputEvent (false, "MovesHolder", "WatchAddPopup");
	}
}
