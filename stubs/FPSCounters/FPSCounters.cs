// Replacement for two outside FPS-counter components (not their code): each averages the frame rate
// over the frames it has seen since its last reset.
using UnityEngine;

public class LorviroFPSCounter : MonoBehaviour
{
	private float seconds;
	private int frames;

	void Update ()
	{
		seconds += Time.unscaledDeltaTime;
		frames++;
	}

	public float GetAverageFPS ()
	{
		return seconds > 0f ? frames / seconds : 0f;
	}

	public void ResetAverageFPS ()
	{
		seconds = 0f;
		frames = 0;
	}
}

public class IsbitFPSCounter : LorviroFPSCounter
{
}
