/*
 * Fills a LocalizedText with sample float, key and integer parameters, then refreshes its label.
 */
using UnityEngine;

public class TestLocalization : MonoBehaviour {

	public LocalizedText text;

	void Start () {
	    text.AddParam(12.3f);
        text.AddParam(5.76f);
        text.AddParam("ID_SHOW_INTRO", true);
        text.AddParam(3);
        text.UpdateLabel(string.Empty, false);
	}
	
}
