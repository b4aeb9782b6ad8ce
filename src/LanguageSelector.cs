/*
 * Saves a language code to PlayerPrefs under "language", then loads levelName; nothing happens if
 * levelName is empty.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour 
{
	public string levelName;

	public void SetEnglish()
	{
		if(!string.IsNullOrEmpty(levelName))
		{

			string currentLanguage = PlayerPrefs.GetString("language");
			
			PlayerPrefs.SetString("language", "en");
			
			// Logs the language saved before this call, not the new one.
			Debug.Log("language: "+currentLanguage);
			Application.LoadLevel(levelName);
		}
	}

	public void SetFrench()
	{
		if(!string.IsNullOrEmpty(levelName))
		{

			string currentLanguage = PlayerPrefs.GetString("language");
			
			PlayerPrefs.SetString("language", "fr");
			
			Debug.Log("language: "+currentLanguage);
			Application.LoadLevel(levelName);
		}
	}
}
