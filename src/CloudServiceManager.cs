/*
 * Singleton that tracks whether cloud storage is initialized and connected, and broadcasts each
 * change through SystemEvents.CloudServiceConnectionEvent. Awake keeps only the first instance,
 * marks the service ready and reports no cloud connection. ICloudChanged and ICloudConnection
 * update the flags from a string message, and both stop any pending timeout coroutine first.
 */
using UnityEngine;
using System.Collections;

public class CloudServiceManager : MonoBehaviour {

	public static CloudServiceManager instance;

	[HideInInspector]
	public bool cloudInitialized;

	[HideInInspector]
	public bool cloudConnected;

	private Coroutine timeOutRoutine;
	public float timeOutTime = 5.0f;
	private bool timeOutCleared;

	void Awake(){
		// A second instance destroys its own GameObject, so the static instance stays the first
		// one.
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}

		// Non iOS is unsupported
		Debug.Log("CloudServiceManager :: Not iOS");
		cloudConnected = true;
		cloudInitialized = true;
		SystemEvents.CloudServiceConnectionEvent(false);
	}

	public void ICloudChanged(string msg) {
		cloudInitialized = true;
		cloudConnected = true;

		ClearTimeOutRoutine();
		
		Debug.Log("CloudServiceManager :: ICloudChanged");

		SystemEvents.CloudServiceConnectionEvent(true);
	}

	public void ICloudConnection(string msg) {
		cloudInitialized = true;
		
		ClearTimeOutRoutine();

		// A message other than these three leaves cloudConnected unchanged and raises no event,
		// though cloudInitialized is still set above.
		if (msg == "syncronized") {
			cloudConnected = true;
			Debug.Log("CloudServiceManager :: ICloudConnection : syncronized");
			SystemEvents.CloudServiceConnectionEvent(true);
		} else if (msg == "notEnabled") {
			cloudConnected = false;
			Debug.Log("CloudServiceManager :: ICloudConnection : notEnabled");
			SystemEvents.CloudServiceConnectionEvent(false);
		}
		else if (msg == "notSupported") {
			cloudConnected = false;
			Debug.Log("CloudServiceManager :: ICloudConnection : notSupported");
			SystemEvents.CloudServiceConnectionEvent(false);
		}
	}

	IEnumerator TimeOutCloudConnection(){
		yield return new WaitForSeconds(timeOutTime);
		
		SystemEvents.CloudServiceConnectionEvent(false);
		
		timeOutRoutine = null;
		timeOutCleared = true;
		cloudInitialized = true;
	}

	void ClearTimeOutRoutine(){
		if (timeOutRoutine != null) {
			StopCoroutine(timeOutRoutine);
		}
		timeOutRoutine = null;
		timeOutCleared = true;
	}
}
