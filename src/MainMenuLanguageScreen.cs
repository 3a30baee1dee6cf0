/*
 * Language picker whose buttons array must match the languages array index for index; choosing a
 * button switches Localization.Language and raises the language-changed event.
 */
using UnityEngine;


public class MainMenuLanguageScreen : MonoBehaviour
{
	public RadioIconButton[] buttons;

	private string[] languages = new string[] { "English", "French", "German", "Italian", "Spanish", "Portuguese", "Russian", "Turkish", "Swedish", "Norwegian", "Danish", "Finnish", "Japanese", "Korean", "ChineseTraditional", "ChineseSimplified" };
	private string currLanguage = string.Empty;
	private int currSelectedButton;

	void Start()
	{
		currLanguage = Localization.Language;

		for(int i = 0, cnt = languages.Length; i < cnt; ++i) {
			// If no entry matches, currSelectedButton stays 0 and no button is marked as selected.
			if(languages[i] == currLanguage) {
				currSelectedButton = i;
				buttons[currSelectedButton].DirtySelected = true;
			}
		}
	}

	public void LanguageSelected(int index)
	{
		// Deselects the old button first so that only one button stays selected.
		buttons[currSelectedButton].Selected = false;

		currSelectedButton = index;

		buttons[currSelectedButton].Selected = true;

		Localization.Language = languages[currSelectedButton];

		SystemEvents.LanguageChangedEvent();
	}

}
