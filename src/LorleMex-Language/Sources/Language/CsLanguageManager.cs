/*
 * Looks up SDK texts in a table that the private constructor builds once and fills only for
 * English, so every other device language finds no table and falls back to English. The single
 * instance is created on first use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex
{
	// The SDK's texts (snippets) by id, in the device language; English when the language has no such text, empty when none has.
	public class CsLanguageManager
	{
		private static CsLanguageManager manager;

		private Dictionary<SystemLanguage, Dictionary<string, string>> snippets = new Dictionary<SystemLanguage, Dictionary<string, string>>();

		public static CsLanguageManager GetManager()
		{
			if (manager == null)
			{
				manager = new CsLanguageManager();
			}
			return manager;
		}

		private CsLanguageManager()
		{
			Dictionary<string, string> english = new Dictionary<string, string>();
			english.Add("on", "On");
			english.Add("off", "Off");
			english.Add("two", "two");
			english.Add("three", "three");
			english.Add("four", "four");
			english.Add("five", "five");
			english.Add("obbdownloading", "Downloading game data...");
			english.Add("obbnoextstorage", "No external storage found.");
			snippets.Add(SystemLanguage.English, english);
		}

		public string GetSnippet(string snippetId, bool upperCase)
		{
			string snippet = FindSnippet(Application.systemLanguage, snippetId);
			if (snippet == null)
			{
				snippet = FindSnippet(SystemLanguage.English, snippetId);
			}
			if (snippet == null)
			{
				snippet = string.Empty;
			}
			// ToUpper follows the current culture's casing rules; an empty result stays empty.
			return upperCase ? snippet.ToUpper() : snippet;
		}

		private string FindSnippet(SystemLanguage language, string snippetId)
		{
			string snippet = null;
			if (snippets.ContainsKey(language))
			{
				// TryGetValue leaves snippet null on a miss, and GetSnippet reads that null as the
				// signal to try English next.
				snippets[language].TryGetValue(snippetId, out snippet);
			}
			return snippet;
		}
	}
}
