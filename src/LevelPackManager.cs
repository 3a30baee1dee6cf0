/// <summary>
/// The level pack being played. The default levels use an empty pack ID, which is also what keeps
/// their saved progress under the unsuffixed keys.
/// </summary>
public static class LevelPackManager
{
	public static LevelPackData currPackData;

	public static bool isDefaultLevels
	{
		get { return currPackData == null || string.IsNullOrEmpty(currPackData.packID); }
	}
}
