/*
 * On scene start, plays the current chapter's cutscene full screen, building the file name from
 * currChapter + 1 (chapter 0 gives Cutscene_1.mp4). It then sets MainMenu as LoadingSceneManager's
 * target and loads LoadingScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutscenePlayer : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("play cutscene " + "Cutscene_" + (TrackingManager.tracker.currChapter + 1));
        StartCoroutine(PlayCutscene());
    }

    private IEnumerator PlayCutscene()
    {
        Handheld.PlayFullScreenMovie("Cutscene_" + (TrackingManager.tracker.currChapter + 1) + ".mp4", Color.black,
            FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        // Two end-of-frame waits pass before the menu load, so it runs on a later frame than the
        // playback call rather than the same one.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Debug.Log("Cutscene Video playback completed.");

         LoadMainMenu();
    }

    private IEnumerator WaitWithLoadingMainMenu()
    {
        yield return new WaitForSeconds(2);
        LoadMainMenu();
    }

    private void LoadMainMenu()
    {
        LoadingSceneManager.sceneToLoad = "MainMenu";
        SceneManager.LoadScene("LoadingScene");
    }
}
