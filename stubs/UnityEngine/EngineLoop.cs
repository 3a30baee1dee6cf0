// Engine stand-in (not Unity): the frame loop that the host runs, and scene loading by name.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>One call of Step is one frame: Start, mouse messages, Update, coroutines, LateUpdate, end of frame.</summary>
	public static class EngineLoop
	{
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static GameObject mouseDownTarget;

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static List<MonoBehaviour> Running ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static bool Runs (MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		public static void Step ()
		{
			Time.Advance();
			SceneManager.LoadPending();
			foreach (MonoBehaviour mb in Running())
			{
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					LifeCycle.Call(mb, "Start");
				}
			}
			SendMouseMessages();
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.started && Runs(mb))
				{
					LifeCycle.Call(mb, "Update");
				}
			}
			RunCoroutines(false);
			foreach (Animator animator in Animator.playing.ToArray())
			{
				if (!animator)
				{
					Animator.playing.Remove(animator);
					continue;
				}
				animator.Advance();
			}
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.started && Runs(mb))
				{
					LifeCycle.Call(mb, "LateUpdate");
				}
			}
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> pending in pendingDestroy.ToArray())
			{
				if (Time.time >= pending.Value)
				{
					pendingDestroy.Remove(pending);
					Object.DestroyImmediate(pending.Key);
				}
			}
			Input.EndFrame();
		}

		/// <summary>Resumes the coroutines of active behaviours: those waiting a frame, or those waiting for its end.</summary>
		static void RunCoroutines (bool endOfFrame)
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
					{
						mb.RunCoroutines(endOfFrame);
					}
				}
			}
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run (float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / Time.step);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		/// <summary>OnMouseDown to the collider under the pointer, OnMouseUp to the one that had the press.</summary>
		static void SendMouseMessages ()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseDownTarget = null;
				Camera cam = Camera.main;
				RaycastHit hit;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
				{
					mouseDownTarget = hit.collider.gameObject;
					mouseDownTarget.SendMessage("OnMouseDown");
				}
			}
			if (Input.GetMouseButtonUp(0) && mouseDownTarget)
			{
				GameObject target = mouseDownTarget;
				mouseDownTarget = null;
				target.SendMessage("OnMouseUp");
			}
		}

		/// <summary>Destroys every object that a scene load does not keep.</summary>
		internal static void ClearScene ()
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.transform.parent == null && !go.keptOnLoad)
				{
					go.DestroyNow();
				}
			}
			pendingDestroy.RemoveAll(p => !p.Key);
			mouseDownTarget = null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Loads a scene by calling the builder the host registered under its name.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string activeScene;
		static string pendingScene;
		static AsyncOperation pendingOperation;

		public static void Register (string sceneName, Action builder) { builders[sceneName] = builder; }

		public static Scene GetActiveScene () { return new Scene { name = activeScene }; }

		public static void LoadScene (string sceneName)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			pendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			LoadScene(sceneName);
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		/// <summary>Loads at once, as the host does for its first scene.</summary>
		public static void LoadNow (string sceneName)
		{
			pendingScene = null;
			pendingOperation = null;
			EngineLoop.ClearScene();
			activeScene = sceneName;
			Time.levelLoadTime = Time.time;
			builders[sceneName]();
		}

		internal static void LoadPending ()
		{
			if (pendingScene == null)
			{
				return;
			}
			AsyncOperation op = pendingOperation;
			if (op != null)
			{
				// An async load climbs to 0.9 and waits there until activation is allowed.
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				if (op.progress < 0.9f || !op.allowSceneActivation)
				{
					return;
				}
			}
			LoadNow(pendingScene);
			if (op != null)
			{
				op.progress = 1f;
				op.isDone = true;
			}
		}
	}
}
