/*
 * Animates the cube on the result screen. SetStars fires a "star" trigger for the given count and
 * plays a random clip from that count's sound set. AnimComplete and IdleComplete then alternate
 * between a random idle and a replay of the last star animation. The Animator runs on unscaled
 * time, so it keeps playing when the time scale is zero.
 */
using UnityEngine;


public class CubeCharResultScreenAnim : MonoBehaviour
{

	public Animator animator;
	public Transform glowPlane;
	public Transform cubeAnimRoot;
	public AudioSource audioSource;

	public ResultScreenCubeSoundData[] soundData;
	public GameObject holder;

	GameObject go;

	public bool Showing
	{
		get
		{
			return holder.activeInHierarchy;
		}
		set
		{
			holder.SetActive(value);
		}
	}

	void Awake()
	{
		go = gameObject;
		if(this.animator == null)
		{
			animator = GetComponent<Animator>();
		}
		this.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
	}

	void Update()
	{
		if(!this.go.activeInHierarchy || this.glowPlane == null || this.cubeAnimRoot == null)
		{
			return;
		}

		this.glowPlane.localPosition = new Vector3(this.cubeAnimRoot.localPosition.x, this.cubeAnimRoot.localPosition.y, this.glowPlane.localPosition.z);
	}

	int lastStar = 0;

	public void SetStars(int stars)
	{
		if(!Showing) return;
		// Both the previous and the new trigger are reset, so a stale trigger cannot fire a second
		// time.
		animator.ResetTrigger("star" + lastStar);
		animator.ResetTrigger("star" + stars);
		lastStar = stars;
		animator.SetTrigger("star" + stars);
		// soundData is indexed by star count, so it needs one entry for every count passed in,
		// each with at least one clip.
		audioSource.clip = soundData[stars].clips[Random.Range(0, soundData[stars].clips.Length)];
		audioSource.Play();
	}

	public void AnimComplete ()
	{
		RunIdleAnim();
	}

	void RunIdleAnim ()
	{
		// The int Range excludes its upper bound, so the variation is 0 or 1.
		animator.SetInteger("idleVariation", Random.Range(0,2));
		animator.SetTrigger("idle");
	}

	public void IdleComplete ()
	{
		SetStars(lastStar);
	}

	[System.Serializable]
	 public class ResultScreenCubeSoundData
	 {
	 	public AudioClip[] clips;
	 }
}
