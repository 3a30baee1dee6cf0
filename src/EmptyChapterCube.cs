/*
 * Shrinks a chapter cube along y to a height out of a full 15, then shifts its position and
 * texture UVs to match.
 */
using UnityEngine;

public class EmptyChapterCube : MonoBehaviour
{
    public UVHelper uvHelper;	
    int index = -1;
    float heightPercentage = 1;
    void Start()
    {
    }


    public void SetIndex(int idx)
    {
        
    }

    public void SetHeight(float height)
    {
        // 15 leaves the cube as is. A height of 6 gives scale 0.4, a 4.5 lift, and UVs 0.6 to 1.
        if (height == 15) return;
		
        Transform tr = this.transform;
		
        heightPercentage = height / 15f;
        tr.localScale = new Vector3(1, heightPercentage, 1);
        Vector3 p = tr.localPosition;
        p.y += (15 - height) * 0.5f;
        tr.localPosition = p;

        uvHelper.tiling = new Vector2(1, heightPercentage);
        uvHelper.offset = new Vector2(0, 1 - uvHelper.tiling.y);
        uvHelper.Refresh();
		
    }
}
