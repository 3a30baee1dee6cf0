/*
 * Builds a vertically scrolling credits list, scrolls it automatically, lets a drag move it and
 * closes it on a tap. Init runs once: it creates one prefab per CreditsDataBase entry under holder
 * and sums their heights into totalHeight. That total sizes holder and also sets both the tween
 * target and the drag limits. Show resets holder and starts the tween, Update pauses it while
 * dragging and restarts it on release, and Hide kills it. Show and Hide must be paired, because
 * each Show adds GoBack to the escape event and each Hide removes one.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;


public class MainMenuCreditsScreen : MonoBehaviour
{
	public MainMenuSettings mainMenuSettings;
	public CreditsDataBase[] creditsData;
	public RectTransform holder;

	public GameObject CreditsHeaderPrefab;
	public GameObject CreditsTitlePrefab;
	public GameObject CreditsImagePrefab;
	public GameObject CreditsCopyrightPrefab;

	public UnityEvent scrollCompleteCallback;

	/// <summary>
	/// Units per second rather than a duration, because the tween is speed based; for totalHeight
	/// 2000, screenHeight 1000 and speed 100 the scroll takes 30 seconds.
	/// </summary>
	public float scrollSpeed = 1.0f;

	private bool initialized = false;
	private float totalHeight = 0.0f;
	private float screenHeight = 0.0f;
	private Tween scrollTween;

	private bool mouseIsDown;
	private bool moved;
	private Vector2 holderStartPos;
	private Vector3 startTouchPos;

	private float limitOffset;

	void Init()
	{
		// Items are built only on the first call, so later calls to Show reuse them and do not add
		// to totalHeight again.
		if(initialized) {
			return;
		}
		initialized = true;

		for(int i = 0; i < creditsData.Length; ++i) {
			switch (creditsData[i].type) {
				case CreditsDataBase.CreditsDataType.none:
					break;
				case CreditsDataBase.CreditsDataType.image:
					AddImage(creditsData[i]);
					break;
				case CreditsDataBase.CreditsDataType.header:
					AddHeader(creditsData[i]);
					break;
				case CreditsDataBase.CreditsDataType.title:
					AddTitle(creditsData[i]);
					break;
				case CreditsDataBase.CreditsDataType.copyright:
					AddCopyright(creditsData[i]);
					break;
			}
		}

		Vector2 temp = holder.sizeDelta;
		temp.y = totalHeight;
		holder.sizeDelta = temp;

		// Read only once, so if this screen is resized later the scroll target and the drag limits
		// stay as they were.
		screenHeight = GetComponent<RectTransform>().rect.height;
	}

	public void Show()
	{
		MainMenuEvents.BlockInputEvent(true, "CreditsScreen", "Showing");

		holder.anchoredPosition = Vector2.zero;
		Init();

		// ScrollComplete fires only if this tween reaches totalHeight + screenHeight before Hide
		// or a drag kills it.
		scrollTween = holder.DOAnchorPosY(totalHeight + screenHeight, scrollSpeed).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(ScrollComplete);

		GameEvents.escapePressedEvent += GoBack;
	}

	private void ScrollComplete()
	{
		if(scrollCompleteCallback != null) {
			scrollCompleteCallback.Invoke();
		}
	}

	public void Hide()
	{
		if(scrollTween != null) {
			scrollTween.Kill();
		}

		GameEvents.escapePressedEvent -= GoBack;

		MainMenuEvents.BlockInputEvent(false, "CreditsScreen", "Hiding");
	}

	private void GoBack()
	{
		mainMenuSettings.HideCredits();
	}

	void Update()
	{
		Vector3 touchPos = Input.mousePosition;
		if(Input.touchCount > 0) {
			touchPos = Input.GetTouch(0).position;
		}

		// A touch begin or a mouse press both start a gesture; with a mouse only, touchPos is the
		// mouse position.
		if((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) {
			startTouchPos = touchPos;
			mouseIsDown = true;
			moved = false;
		}

		if(mouseIsDown) {
			float posDelta = touchPos.y - startTouchPos.y;

			// A press becomes a drag only after it moves more than 20 units vertically; until then
			// the auto-scroll keeps running.
			if(!moved && Mathf.Abs(touchPos.y - startTouchPos.y) > 20.0f) {
				// Example: a press at y 100 reaches 125, so posDelta is 25 and limitOffset is -25;
				// the first drag frame adds 0 to holderStartPos, and at y 130 it adds 5.
				limitOffset = -posDelta;
				moved = true;
				MainMenuEvents.NavigationMovedEvent();

				if(scrollTween != null) {
					scrollTween.Kill();
				}

				holderStartPos = holder.anchoredPosition;
			}

			if(moved) {
				Vector2 newPos = LimitPosition(holderStartPos + new Vector2(0.0f, posDelta + limitOffset));
				holder.anchoredPosition = newPos;
			}
		}

		if((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)) {
			mouseIsDown = false;

			if(moved) {
				// Rounds the position to whole units before the auto-scroll resumes from where the
				// drag left it.
				holder.anchoredPosition = new Vector2(Mathf.Round(holder.anchoredPosition.x), Mathf.Round(holder.anchoredPosition.y));

				scrollTween = holder.DOAnchorPosY(totalHeight + screenHeight, scrollSpeed).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(ScrollComplete);
			}
			else {
				// A press and release with no drag counts as a tap and closes the credits.
				mainMenuSettings.HideCredits();
			}
		}
	}

	/// <summary>
	/// Keeps a drag between the starting position 0 and 35 units short of the tween target; with
	/// totalHeight 2000 and screenHeight 1000 the range is 0 to 2965.
	/// </summary>
	private Vector2 LimitPosition(Vector2 targetPos)
	{
		if(targetPos.y < 0.0f) {
			targetPos.y = 0.0f;
		}
		else if(targetPos.y > totalHeight + screenHeight - 35.0f) {
			targetPos.y = totalHeight + screenHeight - 35.0f;
		}

		return targetPos;
	}

	/// <summary>
	/// Each Add method places one item under holder, passes it its entry and adds the height
	/// reported by the item's holder component to totalHeight.
	/// </summary>
	void AddHeader(CreditsDataBase data)
	{
		GameObject header = AddItem(CreditsHeaderPrefab);
		CreditsHeaderHolder holder = header.GetComponent<CreditsHeaderHolder>();
		holder.SetData(data);

		totalHeight += holder.height;
	}

	void AddTitle(CreditsDataBase data)
	{
		GameObject title = AddItem(CreditsTitlePrefab);
		CreditsTitleHolder holder = title.GetComponent<CreditsTitleHolder>();
		holder.SetData(data);

		totalHeight += holder.height;
	}

	void AddImage(CreditsDataBase data)
	{
		GameObject image = AddItem(CreditsImagePrefab);
		CreditsImageHolder holder = image.GetComponent<CreditsImageHolder>();
		holder.SetData(data);

		totalHeight += holder.height;
	}

	void AddCopyright(CreditsDataBase data)
	{
		GameObject copyright = AddItem(CreditsCopyrightPrefab);
		CreditsCopyrightHolder holder = copyright.GetComponent<CreditsCopyrightHolder>();
		holder.SetData(data);

		totalHeight += holder.height;
	}

	GameObject AddItem(GameObject prefab)
	{
		GameObject obj = Instantiate(prefab);
		obj.transform.SetParent(holder);
		// SetParent keeps world space, which can change the item's local scale, so the scale is
		// set back to one.
		obj.transform.localScale = Vector3.one;

		return obj;
	}
}
