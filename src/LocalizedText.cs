/*
 * Replaces the text of a UI Text component with its localized version, using the text it starts
 * with as the key. Keys that begin with ID_ go through Localization, and any other text is shown
 * as it is. Parameters added through AddParam are passed on for formatting. The label refreshes
 * when the language changes, or on enable when the language differs from the last one used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{	
	public Text m_textComponent;
	
	public bool updateFromStart = true;

	public bool localize = true;
	
	string m_key;

	string currLanguage = string.Empty;

	List<object> parameters;

	public Text textComponent
	{
		get{ return m_textComponent;}
	}	
	
	public RectTransform rectTransform
	{
		get{ return m_textComponent.rectTransform;}
	}		

	public string key
	{
		get{ return m_key;}
		set{ m_key = value;}
	}

	public float preferredWidth
	{
		get{ return textComponent.preferredWidth;; }
	}

	public string text{
		get{
			return textComponent.text;
		}
	}

	bool initialized;

	void Start () 
	{
		init();		
	}
	
	void init()
	{
		if(initialized)
		{
			return;
		}
		initialized = true;

		if(m_textComponent == null)
		{
			Debug.LogWarning("LocalizedText has no instance to text Component. " + transform.parent.name);
			m_textComponent = GetComponent<Text>();
		}		

		// Captures the text as the key only once, before any localized text overwrites it.
		key = m_textComponent.text;

		if(updateFromStart)
		{
			UpdateLabel();
		}

	}

	void OnEnable()
	{
		SystemEvents.languageChangedEvent += LanguageChanged;

		// Catches a language change that happened while this was disabled and its handler was
		// unsubscribed.
		if(initialized && currLanguage != Localization.Language)
		{
			LanguageChanged();
		}
	}

	void OnDisable()
	{
		SystemEvents.languageChangedEvent -= LanguageChanged;		
	}

	void LanguageChanged()
	{
		UpdateLabel(key,true);
	}
	
	public void UpdateLabel(string newKey = "",bool forceUpdate = false)
	{
		if(!initialized)
		{
			init();
		}
		
		// A forced update takes newKey even when it is empty. Without force, an empty newKey keeps
		// the current key, and an unchanged key returns early.
		if(forceUpdate)
		{
			key = newKey;
		}
		else
		{
			if(newKey != string.Empty)
			{
				if(key != newKey)
				{
					key = newKey;
				}				
				else
				{				
					return;
				}
			}
		}

		

		// Example: ID_PLAY is localized, while ID_ on its own or a plain word is copied as it is.
		if(localize && key.Length > 3 && key.Substring(0, 3) == "ID_")
		{
			currLanguage = Localization.Language;

			if(parameters == null)
			{
				m_textComponent.text = Localization.GetLocalizedString(key);
			}
			else
			{
				m_textComponent.text = Localization.GetLocalizedString(key, parameters.ToArray());
			}
		}
		else
		{
			m_textComponent.text = key;			
		}
	}

	public void AddParam(string param, bool localize = true)
	{
		if(localize)
		{
			// String parameters are localized when they are added, so they keep the language in
			// use at that moment.
			AddObjectParam(Localization.GetLocalizedString(param));
		}
		else
		{
			AddObjectParam(param);
		}		
	}

	public void AddParam(float param)
	{
		AddObjectParam(param);
	}	

	public void AddParam(int param)
	{
		AddObjectParam(param);
	}

	public void AddParam(System.DateTime param)
	{
		AddObjectParam(param);
	}

	void AddObjectParam(object param)
	{
		if(parameters == null)
		{
			parameters = new List<object>();
		}
		parameters.Add(param);
	}

}
