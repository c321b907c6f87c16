/*
 * Holds translation tables and answers lookups by section and key. InitXML fills two flat maps
 * from XML in Resources, one for the chosen language and one for English. InitServer fills the
 * nested section-to-key map from JSON, and Get reads only that nested map. Until InitServer runs,
 * Get returns the caller's fallback. A missing section or key logs a warning and may report the
 * fallback to the backend.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using SimpleJSON;
using UnityEngine;

public static class I18NDictionary
{
	private static Dictionary<string, string> dicTranslator;

	private static Dictionary<string, string> dicTranslatorEng;

	private static Dictionary<string, Dictionary<string, string>> dict;

	private static string GetSysLanguaje()
	{
		// An empty stored value counts as unset. The system language name is saved the first time,
		// so later calls keep it even if the device language changes.
		if (PlayerPrefs.GetString("Language") == string.Empty)
		{
			PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
			return Application.systemLanguage.ToString();
		}
		return PlayerPrefs.GetString("Language");
	}

	private static void FillDictionary(XmlDocument doc)
	{
		foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
		{
			// Comment nodes are skipped, and when an element name repeats only its first text is
			// kept.
			if (!(childNode is XmlComment) && !dicTranslator.ContainsKey(childNode.Name))
			{
				dicTranslator.Add(childNode.Name, childNode.InnerText);
			}
		}
	}

	private static void FillDictionaryEng(XmlDocument doc)
	{
		foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
		{
			if (!(childNode is XmlComment) && !dicTranslatorEng.ContainsKey(childNode.Name))
			{
				dicTranslatorEng.Add(childNode.Name, childNode.InnerText);
			}
		}
	}

	private static void FillDictionary(JSONNode texts)
	{
		foreach (string section in texts.Keys)
		{
			if (!dict.ContainsKey(section))
			{
				dict.Add(section, new Dictionary<string, string>());
			}
			foreach (string key in texts[section].Keys)
			{
				// Sections already present are reused, but keys go in with Add, which throws if
				// that section already holds the key.
				dict[section].Add(key, texts[section][key]);
			}
		}
	}

	public static void InitXML()
	{
		dicTranslator = new Dictionary<string, string>();
		Debug.Log("Trying to load: XMLTranslations/" + GetSysLanguaje());
		TextAsset textAsset = (TextAsset)Resources.Load("XMLTranslations/" + GetSysLanguaje());
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver leaves external references in the XML unresolved instead of loading
		// them.
		xmlDocument.XmlResolver = null;
		if (textAsset != null)
		{
			xmlDocument.LoadXml(textAsset.text);
			FillDictionary(xmlDocument);
			Debug.Log("Load succeed");
			// The English map is rebuilt only on this branch. When the chosen file is missing,
			// English becomes the primary map and this map keeps its earlier contents.
			dicTranslatorEng = new Dictionary<string, string>();
			TextAsset englishAsset = (TextAsset)Resources.Load("XMLTranslations/English");
			XmlDocument englishDocument = new XmlDocument();
			englishDocument.XmlResolver = null;
			if (englishAsset != null)
			{
				englishDocument.LoadXml(englishAsset.text);
				FillDictionaryEng(englishDocument);
				Debug.Log("Load succeed english saveguard");
			}
			else
			{
				Debug.LogError("Can't load translation XML file english");
			}
		}
		else
		{
			Debug.Log("Can't load file\nTrying to load: XMLTranslations/English");
			textAsset = (TextAsset)Resources.Load("XMLTranslations/English");
			if (textAsset != null)
			{
				xmlDocument.LoadXml(textAsset.text);
				FillDictionary(xmlDocument);
				Debug.Log("Load succeed");
			}
			else
			{
				Debug.LogError("Can't load translation XML file english");
			}
		}
	}

	public static void InitServer(JSONNode jsonNode)
	{
		dict = new Dictionary<string, Dictionary<string, string>>();
		FillDictionary(jsonNode);
	}

	public static string Get(string section, string key = null, string fallback = null)
	{
		if (dict == null)
		{
			return fallback;
		}
		string value = string.Empty;
		if (dict.ContainsKey(section))
		{
			// Neither section nor key may be null here, because Dictionary lookups throw
			// ArgumentNullException on a null key, and key defaults to null.
			if (dict[section].TryGetValue(key, out value))
			{
				return Translater.Translate(value);
			}
			Debug.LogWarning("The key [" + key + "] does not exist in section [" + section + "]");
			SendTextToBackend(section, key, fallback);
			return fallback;
		}
		Debug.LogWarning("The key [" + key + "] does not exist in section [" + section + "]");
		SendTextToBackend(section, key, fallback);
		return fallback;
	}

	public static void SendTextToBackend(string section, string key, string fallback = null)
	{
		if (Config.sendNewTextsToBackend && fallback != null && section != null && key != null)
		{
			UtilsServices.SetNewText(section, key, fallback);
		}
	}

	public static string GetLanguageISO(string language)
	{
		// Takes SystemLanguage-style names. Unlisted ones such as "French" give "en", the same as
		// "English".
		switch (language)
		{
		case "Spanish":
			return "es";
		case "English":
			return "en";
		case "Portuguese":
			return "pt";
		case "German":
			return "de";
		case "Turkish":
			return "tr";
		case "Italian":
			return "it";
		default:
			return "en";
		}
	}
}
