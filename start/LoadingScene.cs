// Builds the LoadingScene: the spinner fades in, then LoadingScreenManager loads the next scene.
using UnityEngine;

public static class LoadingScene
{
	/// <summary>
	/// Creates the canvas, camera, loading manager and spinner hierarchy in one pass. Spinner,
	/// Glow1 and Glow2 are all children of SpinnerGroup, so the animation can move them together
	/// through spinnerGroup.
	/// </summary>
	public static void Build ()
	{
		Kit.Begin();
		GameObject canvas = Kit.Root("Canvas");
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		Kit.Camera("Main Camera", canvas.transform, true);
		LoadingScreenManager manager = canvas.AddComponent<LoadingScreenManager>();
		// The flag is turned off on the manager, and the same manager instance is handed to the
		// animation through loadingManager below.
		manager.loadLevelFromStart = false;
		GameObject holder = Kit.Ui("LoadingHolder", canvas.transform);
		LoadingAnimation anim = holder.AddComponent<LoadingAnimation>();
		anim.loadingManager = manager;
		anim.holderGroup = holder.AddComponent<CanvasGroup>();
		anim.spinnerGroup = Kit.Ui("SpinnerGroup", holder.transform).transform;
		anim.spinner = Kit.Image("Spinner", anim.spinnerGroup).transform;
		anim.glow1 = Kit.Image("Glow1", anim.spinnerGroup).transform;
		anim.glow2 = Kit.Image("Glow2", anim.spinnerGroup).transform;
		// Activation is the last step, after every field of the animation component has been
		// assigned.
		Kit.Activate();
	}
}
