/*
 * Localized texts. Each line of Resources/Lang/<language>.txt is key=value; GetTextLang returns
 * the text of a key, or the caller's default when the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class H_Localization : MonoBehaviour {

public static string Language = "en";
private static Dictionary<string, string> Texts;

	public static string GetTextLang (string key, string def) {
		if(Texts == null) {
			Texts = new Dictionary<string, string>();
			TextAsset file = Resources.Load<TextAsset>("Lang/" + Language);
			if(file != null)
				foreach(string line in file.text.Split('\n')) {
					int eq = line.IndexOf('=');
					if(eq > 0) Texts[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r');
				}
		}
		string text;
		return Texts.TryGetValue(key, out text) ? text : def;
	}
}
