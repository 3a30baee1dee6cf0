/*
 * Builds a displayed number from pooled digit objects named num_0 to num_9, placed left to right
 * under this transform. Each setNumber call first deactivates and forgets the digits of the
 * previous number.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberMesh : MonoBehaviour
{
    private List<GameObject> instantiatedCharacters = new List<GameObject>();

    public float numberDistance = 0f;

    Material shadowMaterial = null;

    /// <summary>
    /// A value of -1 means no number was set in the inspector, so Start draws nothing.
    /// </summary>
    public int number = -1;

    void Start()
    {
        if (number != -1)
        {
            setNumber(number);
        }
    }

    public void SetMaterial(Material mat)
    {
        shadowMaterial = mat;
    }

    public void setNumber(string numberString)
    {
        // int.Parse throws on text that is not an integer.
        setNumber(int.Parse(numberString));
    }

    public void setNumber(int num)
    {
        this.Clear();

        number = num;

        string s = number.ToString();
        char[] cArray = s.ToCharArray();
        int len = cArray.Length;

        for (int i = 0; i < len; ++i)
        {
            int val = int.Parse(cArray[i] + "");


            GameObject currentChar = ObjectPooler.instance.GetPooledObject("num_" + val);
            Transform charTransform = currentChar.transform;
            charTransform.parent = this.transform;
            charTransform.localScale = Vector3.one;
            charTransform.localRotation = Quaternion.identity;
            // Digits step along local x by numberDistance: 305 with a spacing of 0.5 puts 3, 0 and
            // 5 at 0, 0.5 and 1.0.
            charTransform.localPosition = new Vector3((numberDistance * i), 0f, 0f);
            // Without SetMaterial, a pooled digit keeps whatever material it already had.
            if (shadowMaterial != null)
            {
                currentChar.GetComponent<Renderer>().material = shadowMaterial;
            }
            currentChar.SetActive(true);

            instantiatedCharacters.Add(currentChar);
        }
    }

    void Clear()
    {
        if (instantiatedCharacters.Count != 0)
        {
            foreach (GameObject character in instantiatedCharacters)
            {
                character.SetActive(false);
            }

            instantiatedCharacters.Clear();
        }
    }
}
