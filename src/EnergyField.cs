/*
 * Energy-field wall that opens and closes on button events matched by id. Opening hides the field,
 * plays a sound and rebuilds room connections. It then flashes a tinted flasher that fades to
 * transparent over 0.6 s. Closing shows the field again. Awake caches the flasher's material
 * instance and its start colour. faderTween tracks the running fade so that any state change can
 * end it first.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyField : WallBase
{
	public GameObject energyField;
	public GameObject gateFlasher;
	public ItemAudioHandler audioHandler;
	public AudioClip openClip;
	public AudioClip closeClip;

	private Material flasherMaterial;
	private Color flasherStartColor;
	private Tweener faderTween;
	
	private void OnEnable()
	{
		GameEvents.buttonTriggerEvent += HandleButtonEvent;
	}
	private void OnDisable()
	{
		GameEvents.buttonTriggerEvent -= HandleButtonEvent;
	}

	/// <summary>
	/// Kills a running fade so its callback never touches this destroyed object, and releases the
	/// material instance.
	/// </summary>
	private void OnDestroy()
	{
		if(faderTween != null)
		{
			faderTween.Kill();
		}
		Destroy(flasherMaterial);
	}

	private void Awake()
	{
		// Reading .material gives this renderer its own material copy, so fading it leaves other
		// flashers untouched; OnDestroy destroys that copy.
		flasherMaterial = gateFlasher.GetComponent<Renderer>().material;
		flasherStartColor = flasherMaterial.GetColor("_TintColor");
	}

	private void HandleButtonEvent(int doorId, WallData.State doorState)
	{
		if(doorId == data.id)
		{
			State = doorState;
		}
	}

	public override void UpdateState()
	{
		switch(data.state)
		{
		case WallData.State.Open:
		{
			OpenDoor();
			break;
		}
		case WallData.State.Closed:
		{
			CloseDoor();
			break;
		}
		}
	}

	private void OpenDoor()
	{
		// Killing the tween does not fire OnComplete, so FlasherFaded is called directly to hide
		// the flasher and clear the reference.
		if(faderTween != null)
		{
			faderTween.Kill();
			FlasherFaded();
		}
		
		SoundManager.PlaySFXClip("energyFieldOpen", 1f);

		GameEvents.ClearConnectionsEvent();
		GameEvents.RebuildConnectionsEvent();

		energyField.SetActive(false);

		// The cached tint is restored before each fade so every opening starts from full colour.
		flasherMaterial.SetColor("_TintColor", flasherStartColor);
		gateFlasher.SetActive(true);
		faderTween = flasherMaterial.DOFade(0, "_TintColor", 0.6f).OnComplete(FlasherFaded);
	}

	private void FlasherFaded()
	{
		gateFlasher.SetActive(false);
		faderTween = null;
	}

	private void CloseDoor()
	{
		if(faderTween != null)
		{
			faderTween.Kill();
			FlasherFaded();
		}
		
		SoundManager.PlaySFXClip("energyFieldClose", 1f);

		energyField.SetActive(true);
	}

	private void FlasherShown()
	{
		gateFlasher.SetActive(false);
	}
}
