/*
 * Loads a scene asynchronously, either on Start or when StartLoading is called, and logs the
 * progress percentage each time it changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour 
{
	public string SceneToLoad = "Level";

	public bool loadLevelFromStart = true;
	public bool loadLevel = true;

	private string loadProgress = "Loading";

	private string lastLoadProgress;

	// Use this for initialization
	void Start () 
	{
		if(loadLevelFromStart)
		{
			StartLoading();
		}
	}		

	public void StartLoading()
	{
		if(loadLevel)
		{
			StartCoroutine(LoadRoutine());
		}

	}

	IEnumerator LoadRoutine()
	{
		// A name left in LoadingSceneManager.sceneToLoad takes precedence over the SceneToLoad
		// field.
		AsyncOperation op = SceneManager.LoadSceneAsync(LoadingSceneManager.sceneToLoad != string.Empty ? LoadingSceneManager.sceneToLoad : SceneToLoad);
		
		// Activation is held back, so Unity halts progress at 0.9. When the loop sees that point,
		// it allows activation and clears the requested name.
		op.allowSceneActivation = false;
		
		while (!op.isDone) 
		{
			//Output the current progress
			if(op.progress < 0.9f)
			{
				loadProgress = (op.progress * 100).ToString("F0") + "%";
			}
			else
			{
				op.allowSceneActivation = true;

				LoadingSceneManager.sceneToLoad = string.Empty;
			}
			 
			if(lastLoadProgress != loadProgress)
			{
				lastLoadProgress = loadProgress;
				Debug.Log(loadProgress);
			}			
			yield return null;
		}

		loadProgress = "100%";
		Debug.Log(loadProgress);

	}

}
