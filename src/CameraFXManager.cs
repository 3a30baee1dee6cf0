/*
 * Drives a dolly-zoom effect. The camera moves one unit forward along Z over a time set by the
 * room grid's size. Meanwhile, LateUpdate recomputes the field of view so the target keeps the
 * frustum height it had when the move began. The background is detached during the move so it
 * stays in place. Level completion restores the camera, FOV, background and target to their
 * captured values. Start must run before RunDollyEffect because it caches the camera and starting
 * values.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFXManager: MonoBehaviour
{
	public Transform bgHolder;
	public RoomManager roomManager;
	public Transform target;

	private Camera cam;
	private Transform camTrans;
	private float initHeightAtDist;
	private bool dzEnabled;
	private Vector3 camStartPos;
	private Vector3 bgStartPos;
	private Vector3 targetStartPos;
	private float startFov;
	private Tween cameraTween;

	private void OnEnable()
	{
		GameEvents.exitReachedEvent += OnExitReachedEvent;
        GameEvents.levelCompleteEvent += OnLevelCompleteEvent;
	}

	private void OnDisable()
	{
        GameEvents.exitReachedEvent -= OnExitReachedEvent;
        GameEvents.levelCompleteEvent -= OnLevelCompleteEvent;
	}

	void OnExitReachedEvent()
	{
	}

    void OnLevelCompleteEvent()
    {
		// Restores the camera, FOV, background and target to the values captured before the dolly;
		// without a dolly there is nothing to restore.
		if (cameraTween == null)
			return;
		// Tracking is stopped first so LateUpdate does not overwrite the restored field of view.
		dzEnabled = false;
		camTrans.position = camStartPos;
		cam.fieldOfView = startFov;
		cameraTween.Kill ();
		bgHolder.parent = camTrans;
		bgHolder.localPosition = bgStartPos;
		target.position = targetStartPos;
    }

	private void Start()
	{
		camTrans = transform;
		cam = GetComponent<Camera>();
		startFov = cam.fieldOfView;
		targetStartPos = target.position;
	}

	void LateUpdate() 
	{
		if (!dzEnabled)
			return;
		float targetHitAtDist = Vector3.Distance (transform.position, target.position);
		// Solving for FOV with the frozen height at the new distance keeps the target the same
		// apparent size while the camera moves.
		cam.fieldOfView = FOVForHeightAndDistance (initHeightAtDist, targetHitAtDist);
	}

	float FrustumHeightAtDistance(float distance) 
	{		
		// Example: distance 10 at FOV 60 gives 2 * 10 * tan(30°) ≈ 11.55 units of visible height.
		return 2.0f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}

	float FOVForHeightAndDistance(float height, float distance)
	{
		// Inverse of FrustumHeightAtDistance: height 11.55 at distance 9 gives 2 * atan(5.775 / 9)
		// ≈ 65.4 degrees.
		return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
	}

	void RunDollyEffect()
	{	
		// Detacch background so it doesn't follow the camera 
		bgStartPos = bgHolder.transform.localPosition;
		bgHolder.transform.parent = null;

		camStartPos = camTrans.position;
		var dST = Vector3.Distance(camTrans.position, target.position);
		initHeightAtDist = FrustumHeightAtDistance(dST);			

		// Example: a 4 by 3 grid gives 7 * 0.15 + 1.4 = 2.45 seconds.
		var duration = (roomManager.width + roomManager.height) * .15f + 1.4f;
		var targetZpos = camTrans.position.z + 1f;
		dzEnabled = true;
		// The tween is kept so level completion can kill it; when it finishes, tracking stops and
		// the FOV stays at its last value.
		cameraTween = camTrans.DOMoveZ(targetZpos, duration).OnComplete(DollyComplete);
	}

	void DollyComplete()
	{		
		dzEnabled = false;
	}
	

}
