/// <summary>
/// The scene the loading screen opens next; empty means the loading screen's own default.
/// </summary>
public static class LoadingSceneManager
{
	public static string sceneToLoad = string.Empty;
}
