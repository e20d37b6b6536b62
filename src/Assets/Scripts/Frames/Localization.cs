/*
 * Holds a static table from keys to texts, loaded from the "Texts_<language>" text resource. Awake
 * stores the default language, then asks Android's java.util.Locale for the device language. It
 * picks one of six supported codes or the default. Setting Language reloads the table and calls
 * UpdateText on every registered ILocalizable.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Localization : MonoBehaviour
{
	protected static Hashtable Texts = new Hashtable();
	protected static List<ILocalizable> LocalizableStuff = new List<ILocalizable>();
	protected static string m_sLanguage = string.Empty;
	
	public string LanguageDefault = "default";
	protected static string m_sDefault;

	void Awake()
	{
		// Stored first because the Language setter below uses it as the fallback.
		m_sDefault = LanguageDefault;

		// This lookup goes through Android Java interop, so the device language is read from the
		// Android runtime.
		AndroidJavaClass locale = new AndroidJavaClass("java/util/Locale");
		AndroidJavaObject defObj = locale.CallStatic<AndroidJavaObject>("getDefault");
		string l = defObj.Call<string>("getLanguage");


		if(l.CompareTo("it") == 0)
		{
			Language = "it";
		}
		else if(l.CompareTo("en") == 0)
		{
			Language = "en";
		}
		else if(l.CompareTo("de") == 0)
		{
			Language = "de";
		}		
		else if(l.CompareTo("pt") == 0)
		{
			Language = "pt";			
		}
		else if(l.CompareTo("fr") == 0)
		{
			Language = "fr";			
		}
		else if(l.CompareTo("es") == 0)
		{
			Language = "es";			
		}
		else
		{
			Language = LanguageDefault;			
		}		
		Debug.Log("AppLang = <" + l + ">");
	}
	
	public static string Language
	{
		get
		{
			return m_sLanguage;
		}
		set
		{
			// Setting the same language again does nothing. The initial value is empty, so the
			// first assignment always loads.
			if(value == m_sLanguage)
				return;
			
			m_sLanguage = value;
			TextAsset asset = (TextAsset)Resources.Load("Texts_" + m_sLanguage);
	        if (asset == null) 
			{
				asset = (TextAsset)Resources.Load("Texts_" + m_sDefault);
				// After falling back, Language reports the default, so texture paths built from it
				// use the default folder.
				m_sLanguage = m_sDefault;
			}
	
			if(asset == null) 
			{
				Debug.LogError("Non trovato file lingua default \"" + m_sDefault + "\"");
			}
			Texts.Clear();
			
			// Both Unix and Windows line ends are split, and empty lines are dropped.
			string[] lines = asset.text.Split(new string[]{"\n", "\r\n"}, System.StringSplitOptions.RemoveEmptyEntries);

			// testo[0] = la chiave, testo[1] = il testo associato
	        foreach (string l in lines)
	        {
	        	string[] testo = l.Split('\t');
				// A line without a tab is logged and skipped. Only the first two fields are used,
				// and a repeated key makes Add throw.
				if(testo.Length < 2)
				{
					Debug.LogError("Stringa localizzata formato non corretto");
					Debug.LogError(l);
					
				}
				else
				{
					// A literal backslash-n in the file becomes a real line break.
					Texts.Add(testo[0], testo[1].Replace(@"\n", "\n")); 
				}
			}
			
			// Registered objects are refreshed only after the whole table is filled.
			foreach(ILocalizable l in LocalizableStuff)
				l.UpdateText();
		}
	}

	public static void Register(ILocalizable p_L)
	{
		LocalizableStuff.Add(p_L);
	}

	public static void Unregister(ILocalizable p_L)
	{
		LocalizableStuff.Remove(p_L);
	}
	
	public static string Text(string p_sKey)
	{
		// An empty key or a missing key returns an empty string; a missing key also logs an error.
		if(p_sKey == string.Empty)
			return string.Empty;
		
		if(!Texts.ContainsKey(p_sKey))
		{
			Debug.LogError("Stringa localizzata non trovata: " + p_sKey);

			return string.Empty;
		}
		return (string)Texts[p_sKey];
	}
}
