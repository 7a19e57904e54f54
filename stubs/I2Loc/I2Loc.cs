// Stand-in for I2 Localization (namespace I2.Loc), only the members src/ calls.
// Not I2: the languages and terms come from one plain data file, Resources/I2Languages.json,
// shaped {"languages": [...], "terms": {"<term>": ["<text in language 0>", ...]}}.
// A term the file lacks comes back as the term itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        const string LanguageKey = "I2 Language";

        public static List<string> GetAllLanguages()
        {
            Load();
            return new List<string>(languages);
        }

        // The language stored in PlayerPrefs, else the first one; setting it stores it and re-localizes the Localize components.
        public static string CurrentLanguage
        {
            get
            {
                Load();
                string stored = PlayerPrefs.GetString(LanguageKey);
                if (languages.Contains(stored))
                {
                    return stored;
                }
                return languages.Count > 0 ? languages[0] : null;
            }
            set
            {
                Load();
                if (!languages.Contains(value))
                {
                    return;
                }
                PlayerPrefs.SetString(LanguageKey, value);
                foreach (Localize localize in Object.FindObjectsOfType<Localize>())
                {
                    localize.OnLocalize();
                }
            }
        }

        internal static string GetTranslation(string term)
        {
            Load();
            string[] texts;
            if (term == null || !terms.TryGetValue(term, out texts))
            {
                return term;
            }
            int index = languages.IndexOf(CurrentLanguage);
            if (index < 0 || index >= texts.Length || texts[index] == null)
            {
                return term;
            }
            return texts[index];
        }

        static void Load()
        {
            if (languages != null)
            {
                return;
            }
            var loadedLanguages = new List<string>();
            var loadedTerms = new Dictionary<string, string[]>();
            string json = Resources.ReadText("I2Languages");
            if (json != null)
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    JsonElement root = document.RootElement;
                    JsonElement element;
                    if (root.TryGetProperty("languages", out element))
                    {
                        foreach (JsonElement language in element.EnumerateArray())
                        {
                            loadedLanguages.Add(language.GetString());
                        }
                    }
                    if (root.TryGetProperty("terms", out element))
                    {
                        foreach (JsonProperty term in element.EnumerateObject())
                        {
                            var texts = new List<string>();
                            foreach (JsonElement text in term.Value.EnumerateArray())
                            {
                                texts.Add(text.ValueKind == JsonValueKind.String ? text.GetString() : null);
                            }
                            loadedTerms[term.Name] = texts.ToArray();
                        }
                    }
                }
            }
            terms = loadedTerms;
            languages = loadedLanguages;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term)
        {
            return LocalizationManager.GetTranslation(term);
        }
    }

    // Shows its term's translation in the Text on the same object.
    public class Localize : MonoBehaviour
    {
        string term;

        public string Term
        {
            get { return term; }
            set
            {
                term = value;
                OnLocalize();
            }
        }

        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(term))
            {
                return;
            }
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = ScriptLocalization.Get(term);
            }
        }
    }
}
