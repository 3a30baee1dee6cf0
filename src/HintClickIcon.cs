/*
 * Shows a click hint at an anchored position and plays Animator intro and outro triggers. After a
 * non-instant Hide, the object stays active until OutroDone deactivates it.
 */
using UnityEngine;

public class HintClickIcon : MonoBehaviour
{
    #region PUBLIC PROPERTIES
    public Animator anim;
    public RectTransform rectTR;
    #endregion


    #region PUBLIC METHODS
    // Use this for initialization
    void Start ()
    {
	}

    public void Show(Vector2 position)
    {
        gameObject.SetActive(true);
        rectTR.anchoredPosition = position;

        anim.SetTrigger("PlayIntro");
    }

    public void Hide(bool instant = false)
    {
        // When hiding is instant, or the object is already inactive and so can't play the outro,
        // it is deactivated at once.
        if (!instant && gameObject.activeInHierarchy)
        {
            anim.SetTrigger("PlayOutro");
        } else
        {
            gameObject.SetActive(false);
        }
    }

    public void IntroDone()
    {

    }

    public void OutroDone()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
