// Stand-in for Lean Localization (Lean.Localization): phrases of the current language read from
// Resources/Localization/<Language>.csv (`key,text` per line, CSV-quoted where needed). Not Lean's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanTranslation
    {
        public string Name;
        public object Data;

        public LeanTranslation(string name, object data) { Name = name; Data = data; }
    }

    // The current language is one for the whole game, whichever LeanLocalization sets it.
    public class LeanLocalization : MonoBehaviour
    {
        static string currentLanguage;

        public static Dictionary<string, LeanTranslation> CurrentTranslations { get; } = new Dictionary<string, LeanTranslation>();

        public static event Action OnLocalizationChanged;

        public string CurrentLanguage { get => currentLanguage; set => SetCurrentLanguageAll(value); }

        public void SetCurrentLanguage(string languageName) => SetCurrentLanguageAll(languageName);

        public static void SetCurrentLanguageAll(string languageName)
        {
            currentLanguage = languageName;
            CurrentTranslations.Clear();
            TextAsset csv = string.IsNullOrEmpty(languageName) ? null : Resources.Load<TextAsset>("Localization/" + languageName);
            if (csv != null)
                foreach (List<string> row in ReadCsv(csv.text))
                    if (row.Count > 1 && row[0].Length > 0)
                        CurrentTranslations[row[0]] = new LeanTranslation(row[0], string.Join(",", row.Skip(1)));
            OnLocalizationChanged?.Invoke();
        }

        // The phrase of the current language, else the fallback, else the name itself.
        public static string GetTranslationText(string name, string fallback = null, bool replaceTokens = true)
        {
            // The replaceTokens argument is ignored, so the text comes back exactly as stored.
            // Lean Localization replaces the tokens in the phrase when it is true.
            if (name != null && CurrentTranslations.TryGetValue(name, out LeanTranslation translation))
                return translation.Data as string;
            return fallback ?? name;
        }

        static List<List<string>> ReadCsv(string csv)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i <= csv.Length; i++)
            {
                char c = i < csv.Length ? csv[i] : '\n';
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < csv.Length && csv[i + 1] == '"')
                        field.Append(csv[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',' || c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    if (c == '\n')
                    {
                        rows.Add(row);
                        row = new List<string>();
                    }
                }
                else if (c != '\r')
                    field.Append(c);
            }
            return rows;
        }
    }

    // A language of a LeanLocalization: a child object named after the language.
    public class LeanLanguage : MonoBehaviour { }
}
