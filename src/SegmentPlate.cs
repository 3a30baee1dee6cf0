/*
 * Culls overlapping plates by trigger: a normal plate destroys any SegmentPlate it touches, an
 * inverse plate destroys itself instead, and touching anything not tagged Segment or
 * SegmentPlateInverse destroys this plate.
 */
using UnityEngine;

public class SegmentPlate : MonoBehaviour
{
	public bool isInverse;

	private void Awake()
	{
	}

	private void OnDisable()
	{
	}

	private void AllLevelsBuilt()
	{
		GetComponent<BoxCollider>().enabled = true;
	}

	private void ClearColliders()
	{
		// Without a collider and rigidbody no trigger fires again, so both handlers are detached
		// as well.
		Destroy(GetComponent<BoxCollider>());
		Destroy(GetComponent<Rigidbody>());
		MainMenuEvents.allLevelsBuiltEvent -= AllLevelsBuilt;
		MainMenuEvents.clearPlateCollidersEvent -= ClearColliders;
	}

	private void OnDestroy()
	{
		MainMenuEvents.allLevelsBuiltEvent -= AllLevelsBuilt;
		MainMenuEvents.clearPlateCollidersEvent -= ClearColliders;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "SegmentPlate")
		{
			if (!isInverse)
			{
				Destroy(other.gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
		else if (other.tag != "Segment" && other.tag != "SegmentPlateInverse")
		{
			Destroy(gameObject);
		}
	}
}
