/*
 * Fades in a loading spinner over half a second while growing it from half size, and tells the
 * loading manager to start loading once the fade completes.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingAnimation : MonoBehaviour 
{
	public LoadingScreenManager loadingManager;

	public CanvasGroup holderGroup;

	public Transform spinnerGroup;
	public Transform spinner;
	public Transform glow1;
	public Transform glow2;

	public float spinnerSpeed = 0.1f;

	// Use this for initialization
	void Awake () 
	{
		holderGroup.alpha = 0;		
	}

	void Start()
	{
		float time = 0.5f;
		
		spinnerGroup.localScale = new Vector3(0.5f, 0.5f, 1);
		spinnerGroup.DOScale(Vector3.one, time).SetEase(Ease.OutQuad);

		holderGroup.DOFade(1, time).SetEase(Ease.InQuad).OnComplete(FadeComplete);	
	}

	void FadeComplete()
	{
		loadingManager.StartLoading();
	}

	// Update is called once per frame
	void Update () 
	{
		spinner.Rotate(new Vector3(0, 0, spinnerSpeed * Time.deltaTime));
		// The two glows turn at a tenth of the spinner speed, in opposite directions.
		glow1.Rotate(new Vector3(0, 0, spinnerSpeed * -0.1f * Time.deltaTime));
		glow2.Rotate(new Vector3(0, 0, spinnerSpeed * 0.1f * Time.deltaTime));
	}
}
