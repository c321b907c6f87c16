/*
 * Puts localized text into a legacy UI Text, or into a TextMeshProUGUI when there is no Text, on
 * the same object. The text is looked up in I18NDictionary by section and key, or by the object's
 * name when key is empty. Start does the work, and ExternalStart and the setKey overloads run it
 * again after changing key, prefix or suffix. A null lookup logs a warning and reports the label's
 * current text to the backend. A literal "null" leaves the text as it is. Prefix and suffix are
 * then joined on with single spaces.
 */
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class I18N : MonoBehaviour
{
	public string section;

	public string key;

	private string suffix;

	private string prefix;

	public void ExternalStart()
	{
		Start();
	}

	private void Start()
	{
		string text = null;
		Text label = GetComponent<Text>();
		if (label != null)
		{
			text = ((key == null || key == string.Empty) ? I18NDictionary.Get(section, gameObject.name) : I18NDictionary.Get(section, key));
			if (text != null)
			{
				if (text != "null")
				{
					label.text = text;
				}
			}
			else
			{
				Debug.LogWarning("I18N Error in " + gameObject.name + " Parent: " + transform.parent.name);
				// The label's current text is sent as the fallback, under the key looked up.
				SendTextToBackend(section, (key == null || key == string.Empty) ? gameObject.name : key, label.text);
			}
			if (prefix != null)
			{
				// Example: prefix "Lv", found text "Sword" and suffix "+1" give "Lv Sword +1".
				label.text = prefix + " " + label.text;
			}
			if (suffix != null)
			{
				label.text = label.text + " " + suffix;
			}
		}
		else
		{
			TextMeshProUGUI tmpLabel = GetComponent<TextMeshProUGUI>();
			if (tmpLabel != null)
			{
				text = ((key == null || key == string.Empty) ? I18NDictionary.Get(section, gameObject.name) : I18NDictionary.Get(section, key));
				if (text != null)
				{
					if (text != "null")
					{
						tmpLabel.text = text;
					}
				}
				else
				{
					Debug.LogWarning("I18N Error in " + gameObject.name + " Parent: " + transform.parent.name);
					SendTextToBackend(section, (key == null || key == string.Empty) ? gameObject.name : key, tmpLabel.text);
				}
				if (prefix != null)
				{
					tmpLabel.text = prefix + " " + tmpLabel.text;
				}
				if (suffix != null)
				{
					tmpLabel.text = tmpLabel.text + " " + suffix;
				}
			}
		}
	}

	/// <summary>
	/// This overload sets neither prefix nor suffix, so values left by an earlier two- or
	/// three-argument call stay in effect.
	/// </summary>
	public void setKey(string key)
	{
		this.key = key;
		Start();
	}

	public void setKey(string key, string text)
	{
		this.key = key;
		suffix = text;
		Start();
	}

	public void setKey(string previousText, string key, string text)
	{
		this.key = key;
		prefix = previousText;
		suffix = text;
		Start();
	}

	public static void SendTextToBackend(string section, string key, string fallback = null)
	{
		if (Config.sendNewTextsToBackend && fallback != null && section != null && key != null)
		{
			UtilsServices.SetNewText(section, key, fallback);
		}
	}
}
