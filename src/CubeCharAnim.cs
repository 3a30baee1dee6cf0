/*
 * Drives a cube character through its intro, idle, activation and exit. Once rooms are shown, the
 * root is revealed after a delay with an EnterLevel trigger, a sound and a pooled entry effect,
 * and a sway coroutine shifts the cube against its parent's motion. IdleComplete rotates the idle
 * variations until CubeActivated stops both idling and sway. The throw is a two-leg DOTween path,
 * first toward the camera and then to the level's ItemExit, and input stays blocked until the
 * second leg ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CubeCharAnim : MonoBehaviour 
{
	public ItemBase holder;
	public Animator animator;
	public GameObject root;
	public Transform glowPlane;
	public Transform cubeAnimRoot;
	public AnimationCurve inAnimEase;
	public AnimationCurve outAnimEase;
	public bool updateWhenPaused;

	public ItemAudioHandler audioHandler;


	public AudioClip enterLevelClip;
	public AudioClip activateClip;
	public AudioClip idleClip1Clip;
	public AudioClip idleClip2Clip;
	public AudioClip idleClip3Clip;


	GameObject go;
	Transform TR;

	/// <summary>
	/// Number of IdleComplete calls that make up one round before a variation idle is triggered.
	/// </summary>
	public int idleLoopsBeforeVariation = 2;

	bool activated = false;

	int currIdle = 0;
	int currLoop = 0;

	bool playingStandardIdle = false;


	public float animationTime = 1f;

	bool playingThrowAnimation = false;

	public bool enableSway = true;
	public float swayUpdateFrequency = 0.1f;
	public float swayMultiplier = 2f;
	public float swayCorrectionSpeed = 15f;
	/// <summary>
	/// Per-axis bound on the scaled parent movement that sway may offset the cube by.
	/// </summary>
	public Vector3 swayLimits = new Vector3 (0.8f, 0.2f, 0.3f);
	/// <summary>
	/// Rest local position captured in Awake; sway targets are measured from it and CubeActivated
	/// restores it.
	/// </summary>
	private Vector3 startPos;

	void Awake()
	{
		this.go = this.gameObject;
		this.TR = this.transform;
		// The character stays hidden until DelayIntro reveals it.
		root.SetActive(false);
		startPos = transform.localPosition;
	}

	// Use this for initialization
	void Start () 
	{
		if(this.animator == null)
		{
			this.animator = this.GetComponent<Animator>();
		}

		// In edit mode the intro is started from here after 0.1 s, without waiting for
		// onAllRoomsShown.
		if(Defines.editMode)
		{
			StartCoroutine(DelayIntro(0.1f));
		}
	}

	void OnEnable()
	{
		GameEvents.onAllRoomsShownEvent += OnAllRoomsShown;
	}
	
	void OnDisable()
	{
		GameEvents.onAllRoomsShownEvent -= OnAllRoomsShown;
		// Uses the same arguments AnimComplete does, so disabling before the throw finishes still
		// releases the input block.
		InputEvents.BlockInputEvent(false, "CubeAnimator", "AnimComplete");
    }

	void OnAllRoomsShown()
	{
		StartCoroutine(DelayIntro(1f));
		// Unsubscribing at once keeps a repeat of the event from starting a second intro or sway
		// loop; OnEnable subscribes again.
		GameEvents.onAllRoomsShownEvent -= OnAllRoomsShown;
		// Started by name so CubeActivated can stop it with the string form of StopCoroutine.
		StartCoroutine("SwayUpdate");
    }

	IEnumerator DelayIntro(float delay)
	{
		yield return new WaitForSeconds(delay);
		root.SetActive(true);
		animator.SetTrigger("EnterLevel");
		SFXTriggersLabel.LogSoundEffect("Cube Char Enter Level");
		audioHandler.PlayClip(enterLevelClip);

		// The pool must provide a "CharacterEnterFX" object carrying CharacterEnterWorldFX; it is
		// placed before activation so it appears at the character from its first frame.
		GameObject fx = ObjectPooler.instance.GetPooledObject("CharacterEnterFX");
		Transform fxTr = fx.transform;
		holder.parent.AddCharacterIntroFX(fx.GetComponent<CharacterEnterWorldFX>());
		fxTr.position = TR.position;
		fx.SetActive(true);
	}

	IEnumerator SwayUpdate ()
	{
		// enableSway is checked once per tick, so clearing it ends the loop after the current
		// wait.
		while (enableSway)
		{
			Vector3 currentPosition = holder.parent.transform.position;
			// Example: the parent moved 0.5 in x since the last tick with multiplier 2, giving
			// 1.0, clamped to 0.8, so the target is startPos.x - 0.8 and the cube lags opposite
			// the motion. lastPosition starts at zero, so the first delta is measured from the
			// origin.
			Vector3 positionDelta = (currentPosition - lastPosition) * swayMultiplier;
			lastPosition = currentPosition;
			positionDelta.x = Mathf.Clamp(positionDelta.x, -swayLimits.x, swayLimits.x);
			positionDelta.y = Mathf.Clamp(positionDelta.y, -swayLimits.y, swayLimits.y);
			positionDelta.z = Mathf.Clamp(positionDelta.z, -swayLimits.z, swayLimits.z);

			Vector3 targetPosition = startPos - positionDelta;

			if(transform.localPosition != targetPosition)
			{
				// Time.deltaTime is that of the frame the coroutine resumes on; at 60 fps, 0.0167
				// × 15 ≈ 0.25, so each tick closes about a quarter of the remaining gap.
				transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * swayCorrectionSpeed);
			}

			yield return new WaitForSeconds(swayUpdateFrequency);	
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!this.go.activeInHierarchy || this.glowPlane == null || this.cubeAnimRoot == null)
		{
			return;
		}

		// The glow plane follows the animated root in x and y but keeps its own depth.
		this.glowPlane.localPosition = new Vector3(this.cubeAnimRoot.localPosition.x, this.cubeAnimRoot.localPosition.y, this.glowPlane.localPosition.z);

	}

	/// <summary>
	/// Parent world position at the previous sway tick.
	/// </summary>
	Vector3 lastPosition = Vector3.zero;

	void IdleComplete()
	{
		// Once the cube is activated, idle variations stop.
		if(activated) return;

		currLoop++;

		// Example with the default of 2: calls give Idle_1, Idle_2, Idle_1, Idle_3, then repeat.
		// With 3, the second call in a round triggers nothing, because Idle_1 is only re-triggered
		// after a variation clears playingStandardIdle.
		if(this.currLoop >= this.idleLoopsBeforeVariation)
		{
			playingStandardIdle = false;
			this.currLoop = 0;
			this.currIdle++;
			
			if(this.currIdle == 1)
			{
				animator.SetTrigger("Idle_2");
				audioHandler.PlayClip(idleClip2Clip);
			}
			else if(this.currIdle == 2)
			{
				animator.SetTrigger("Idle_3");
				audioHandler.PlayClip(idleClip3Clip);
				this.currIdle = 0;
			}
		}
		else if(playingStandardIdle == false)
		{
			playingStandardIdle = true;
			animator.SetTrigger("Idle_1");
			audioHandler.PlayClip(idleClip1Clip);
		}
	}
	
	public void CubeActivated()
	{
		this.activated = true;
		this.animator.SetTrigger("Interaction");
		SFXTriggersLabel.LogSoundEffect("Cube Char Activation");
		audioHandler.PlayClip(activateClip);
		StopCoroutine("SwayUpdate");
		// Sway is stopped, so the cube snaps back to its rest position.
		transform.localPosition = startPos;
	}

	public void CancelCubeActivation ()
	{
		// Restarts the Interaction state at 0.76 of its normalized time, on the first layer
		// holding it.
		animator.Play("Interaction", -1, 0.76f);
	}

	void PlayThrowAnimation()
	{
		// Nothing in this class clears the flag, so the throw runs at most once per component.
		if(playingThrowAnimation) return;
		playingThrowAnimation = true;


	
		InputEvents.BlockInputEvent(true,"CubeAnimator", "PlayThrowAnimation");
		// This local holds the world position, not the startPos field's rest local position.
		Vector3 startPos = TR.position;

		// A point one unit in front of the camera along world z.
		Vector3 camPos = Camera.main.transform.position + new Vector3(0f, 0f, 1f);

		
		// The scene must contain an ItemExit; it is looked up on every call.
		Transform exitTR = GameObject.FindObjectOfType<ItemExit>().transform;

		Vector3[] path = new Vector3[] {startPos, startPos - new Vector3(0f, 0f, 1f), camPos};


		// The first leg takes half of animationTime through three points; 20 and red are the path
		// resolution and gizmo colour.
		this.TR.DOPath(path, animationTime * 0.5f, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Full3D, 20, Color.red).SetEase(inAnimEase).OnComplete(()=>{ToCamAnimComplete(camPos, exitTR);});

	}

	void ToCamAnimComplete(Vector3 camPos, Transform exitTR)
	{
		Vector3 endPos = exitTR.position;
		
		// The second leg approaches the exit from one unit toward -z and takes the other half of
		// animationTime, so the whole throw lasts animationTime.
		Vector3[] path = new Vector3[] {camPos, endPos - new Vector3(0f, 0f, 1f),endPos};
		
		
		this.TR.DOPath(path, animationTime * 0.5f, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Full3D, 20, Color.red).SetEase(outAnimEase).OnComplete(AnimComplete);
	}
	
	void AnimComplete()
	{
		// Hides the cube's parent object, not just the cube.
		this.TR.parent.gameObject.SetActive(false);
		InputEvents.BlockInputEvent(false,"CubeAnimator", "AnimComplete");
	}
}
