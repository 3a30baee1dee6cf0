/*
 * Holds inspector overrides for a level count and for stars per level. Both are exposed only while
 * Defines.showGenericDebugObjects is set, and otherwise both read as -1.
 */
using UnityEngine;

public class LevelPackPillarManagerDebugHelper : MonoBehaviour
{
    [Range(-1, 15)]
    public int m_levelCount = -1;
    [Range(-1, 3)]
    public int m_starsPerLevel = -1;

    public bool createDataAtStart;

    public int LevelCount {
        get { 
                    return Defines.showGenericDebugObjects ? m_levelCount : -1;
            }
    }

    public int starsPerLevel {
        get { 
                        return Defines.showGenericDebugObjects ? m_starsPerLevel : -1;
                    }
    }
}
