/*
 * Each call reloads the stringBag XML resource and rebuilds a key-to-text dictionary from its
 * string elements. The language code is chosen from Application.systemLanguage, with cn, jp or kr
 * for Chinese, Japanese or Korean and en otherwise. Only then is the one requested key looked up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 문자열을 관리하는 유틸입니다. 추가문자열은 stringBag.xml 에 추가하시면 됩니다.
/// 시스템 언어에 맞는 문자열을 출력해 줍니다.
/// </summary>
public static class StringBag
{
	private static Dictionary<string, string> key2string;

	public static string GetString(string key)
	{
		string language = "en";
		
		if(Application.systemLanguage == SystemLanguage.Chinese)
		{
			language = "cn";
		}
		else if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			language = "jp";
		}
		else if(Application.systemLanguage == SystemLanguage.Korean)
		{
			language = "kr";
		}

		key2string = new Dictionary<string, string>();

		TextAsset textAsset = Resources.Load("stringBag") as TextAsset;

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);

		string mlanguage;
		XmlNodeList bagNodes = xmlDoc.GetElementsByTagName("string");
		foreach (XmlElement node in bagNodes)
		{
			// An element without the chosen language attribute falls back to its en text, and a
			// key repeated across elements makes Add throw.
			mlanguage = node.HasAttribute(language) ? language : "en";
			key2string.Add(node.GetAttribute("key"), node.GetAttribute(mlanguage));
		}

		if (!key2string.ContainsKey(key)) return string.Empty;

		return key2string[key];
	}
}
