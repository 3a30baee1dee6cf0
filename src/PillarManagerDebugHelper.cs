/// <summary>
/// Holds inspector debug overrides: level count from -1 to 75, stars per level from -1 to 3, and
/// two simulation flags. Each public property gives the stored value only while
/// Defines.showGenericDebugObjects is set, else -1 or false.
/// </summary>
public class PillarManagerDebugHelper : UnityEngine.MonoBehaviour
{
	public bool m_simulateCommingFromLevel;

	public bool m_simulateRunChapterAnimation;

	[UnityEngine.Range(-1f, 75f)]
	public int m_levelCount = -1;

	[UnityEngine.Range(-1f, 3f)]
	public int m_starsPerLevel = -1;

	public int LevelCount => Defines.showGenericDebugObjects ? m_levelCount : (-1);

	public int starsPerLevel => Defines.showGenericDebugObjects ? m_starsPerLevel : (-1);

	public bool simulateCommingFromLevel => Defines.showGenericDebugObjects ? m_simulateCommingFromLevel : false;

	public bool simulateRunChapterAnimation => Defines.showGenericDebugObjects && m_simulateRunChapterAnimation;
}
