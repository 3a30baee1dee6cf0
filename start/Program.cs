// The host's part that Unity plays: registers a builder per scene, loads the first scene and runs
// frames. The scene builders and typed commands come with the issues that need them.
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		Debug.Log("No scenes are registered yet.");
		return 0;
	}
}
