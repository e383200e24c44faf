/*
 * Chooses the interface language and loads its text table: the code is kept in the "language"
 * pref, taken from the system language on first use, and the table loads lazily on the first
 * lookup. Tables are "key=value" lines under languages/ in Resources, with English used when a
 * code has no table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoadLanguage {

	public static event Action OnLanguageChange;

	private static string _language;
	private static Dictionary<string, string> texts;

	public static string language
	{
		get
		{
			if(_language == null) check_language();
			return _language;
		}
		set
		{
			PlayerPrefs.SetString("language", value);
			// Compared before load_texts overwrites _language; the table reloads even when the
			// code is the same, but listeners hear only real changes.
			bool changed = value != _language;
			load_texts(value);
			if(changed && OnLanguageChange != null) OnLanguageChange();
		}
	}

	public static void check_language()
	{
		if(!PlayerPrefs.HasKey("language")) init_automatic_language();
		load_texts(PlayerPrefs.GetString("language"));
	}

	public static void init_automatic_language()
	{
		string code = "en";
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Spanish: code = "es"; break;
		case SystemLanguage.French: code = "fr"; break;
		case SystemLanguage.German: code = "de"; break;
		case SystemLanguage.Italian: code = "it"; break;
		case SystemLanguage.Portuguese: code = "pt"; break;
		case SystemLanguage.Russian: code = "ru"; break;
		}
		PlayerPrefs.SetString("language", code);
	}

	public static string gettext(string key)
	{
		if(texts == null) check_language();
		string text;
		// A null or unknown key comes back as itself, so an untranslated text shows its key.
		return key != null && texts.TryGetValue(key, out text) ? text : key;
	}

	static void load_texts(string code)
	{
		_language = code;
		texts = new Dictionary<string, string>();
		TextAsset table = (Resources.Load("languages/" + code, typeof(TextAsset)) ?? Resources.Load("languages/en", typeof(TextAsset))) as TextAsset;
		// With no table at all, lookups find an empty dictionary and return their keys.
		if(table == null) return;
		foreach(string line in table.text.Split('\n'))
		{
			int pos = line.IndexOf('=');
			// Splits at the first '=', so "COINS=Monedas" maps COINS to Monedas and values may
			// contain '='; lines without '=' or starting with it are skipped, and a trailing '\r'
			// from CRLF files is removed.
			if(pos > 0) texts[line.Substring(0, pos)] = line.Substring(pos + 1).TrimEnd('\r');
		}
	}
}
