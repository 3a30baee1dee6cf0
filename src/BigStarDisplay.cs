/*
 * Shows one result-screen star. It resets to the empty star, then checks the tracked move count
 * against this star's threshold. If the count is within it, DOTween sequences pop in the full
 * star, flash it and spin a growing glow, and the method reports that the star was earned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigStarDisplay : MonoBehaviour {

	public Image emptyStarImage;
	public Image fullStarImage;
	public Image starGlow;
	public Image flasher;

	public int starNumber;

	public BigStarDisplay () {
	}

	public bool UpdateDisplay () {

		bool showedStar = false;

		emptyStarImage.gameObject.SetActive (true);
		starGlow.gameObject.SetActive (false);
		fullStarImage.gameObject.SetActive (false);

		// Earned when moves are at or below this star's entry in the tracker's thresholds; the
		// delay below makes star 0 wait 0.9 s and star 2 wait 0.3 s.
		if (TrackingManager.tracker.moves <= TrackingManager.tracker.stars [starNumber]) {

			Sequence s = DOTween.Sequence ();
			s.AppendInterval ((3-starNumber) * 0.3f);
			s.AppendCallback(ShowFullStar);
			s.Append(fullStarImage.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.1f).SetEase(Ease.OutQuad));
			s.Append(fullStarImage.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InQuad));

			starGlow.color = ColorUtil.ClearWhite;
			starGlow.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			starGlow.gameObject.SetActive (true);

			Sequence s2 = DOTween.Sequence ();
			s2.AppendInterval ((3-starNumber) * 0.3f);
			s2.Append (starGlow.DOFade (0.1f, 0.1f).SetEase(Ease.OutQuad));
			s2.Append (starGlow.DOFade (0, 0.6f).SetEase(Ease.OutQuad));
			// Duration() at this point is the delay plus 0.7 s of fades, so subtracting the delay
			// makes the rotation and growth, delayed by the same amount, span exactly the fades.
			s2.Insert (0.0f, starGlow.transform.DOLocalRotate (new Vector3 (0, 0, -45), s2.Duration() - ((3-starNumber) * 0.3f),  RotateMode.LocalAxisAdd).SetDelay((3-starNumber) * 0.3f).SetEase (Ease.Linear));
			s2.Insert (0.0f, starGlow.transform.DOScale (new Vector3 (1.2f, 1.2f, 1), s2.Duration() - ((3-starNumber) * 0.3f)).SetDelay((3-starNumber) * 0.3f).SetEase (Ease.OutQuad));

			showedStar = true;
		}

		return showedStar;
	}

	void ShowFullStar () {
		// Clip names are 1-based: star 0 plays UI_bigStar_1.
		SoundManager.PlaySFXClip ("UI_bigStar_"+(starNumber+1), 1f);
		fullStarImage.gameObject.SetActive (true);

		flasher.color = Color.white;
		flasher.gameObject.SetActive (true);
		flasher.DOFade (0, 0.4f).SetEase (Ease.OutQuad).SetDelay(0.05f);
	}

	void AnimComplete () {
		emptyStarImage.gameObject.SetActive (false);
	}
}
