/*
 * Looks up translated strings in a table read from a CSV resource, where each row key maps
 * language names to text. The first lookup loads the table and picks the language: the saved
 * preference, else the system language, with English as the fallback when the table has no such
 * column. Missing keys or languages log a warning and return the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Dictionary<string, Dictionary<string,string>> data;
	static bool initialized;
	static string language = "English";

	static void Init()
	{		
		if (initialized)
		{
			return;
		}
		initialized = true;
		
		// load CSV file
		data = CSVReader.Read("WarpShift_localization");		

		string prefsLanguage = PlayerPrefsManager.instance.GetLanguage();
		if(prefsLanguage == string.Empty)
		{
			language = Application.systemLanguage.ToString();
		}
		else
		{
			language = prefsLanguage;
		}

		// The ID_TOUCH_TO_START row is the sample used to see which language columns exist, so
		// that row must be present.
		bool checkLanguage = data["ID_TOUCH_TO_START"].ContainsKey(language);
		
		if(!checkLanguage)
        {
            language = "English";            
        }
				
	}

	public static string GetLocalizedString(string key)
	{
		if (!initialized)
		{
			Init();
		}

		string answer = key;	
	
		if (data.ContainsKey(key))
		{	
			// A key without this language returns the key.
			bool getString = data[key].TryGetValue(language, out answer);
			if(!getString)
			{
				answer = key;
				Debug.LogWarning("could not find string for key : " + key + " for language : " + language);
			}
		}
		else 
		{
			Debug.LogWarning("could not find key : " + key);
        }
        
		return answer;
	}
	
	public static string GetLocalizedString(string key,params object[] parameters)
	{
		if(parameters == null)
		{
			return GetLocalizedString(key);
		}
		if (!initialized)
		{
			Init();
		}
		if (data.ContainsKey(key))
		{
			// As in the single-argument overload, a missing language column gives the key.
			string str = GetLocalizedString(key);
			// Placeholders such as {0} in the translated text are filled from parameters in order.
			str = string.Format(str, parameters);
			return str;
		}
		else
		{
			return key;
		}
	}

	public static string Language
	{
		get	
		{ 
			if(!initialized)
			{
				Init();
			}
			return language;
		}
		set 
		{
			// A name with no column in the sample row is ignored and not saved.
			if(data["ID_TOUCH_TO_START"].ContainsKey(value))
			{
            	language = value;
			
				PlayerPrefsManager.instance.SetLanguage(language);
			}	
		}
	}	

	public static string GetNativeLocale()
	{
		return string.Empty;
	}
}
