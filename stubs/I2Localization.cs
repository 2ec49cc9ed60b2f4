// Stand-in for I2 Localization: the current language and term translations read from Resources/I2Languages.tsv.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string DefaultLanguage = "English (Standard)";
        static string[] languages;
        static Dictionary<string, string[]> terms;

        /// <summary>
        /// Setting the language here only stores the string. In I2 Localization the setter also
        /// re-localizes the Localize components in the scene.
        /// </summary>
        public static string CurrentLanguage { get; set; } = DefaultLanguage;

        internal static void ResetForHost() { CurrentLanguage = DefaultLanguage; languages = null; terms = null; }

        static void Load()
        {
            terms = new Dictionary<string, string[]>();
            var asset = Resources.Load("I2Languages") as TextAsset;
            string[] lines = asset == null ? new string[0] : asset.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] cells = lines[i].TrimEnd('\r').Split('\t');
                if (i == 0) languages = cells;
                else if (cells[0] != "") terms[cells[0]] = cells;
            }
            if (languages == null) languages = new string[0];
        }

        static int Column(string language)
        {
            int col = Array.IndexOf(languages, language, 1);
            if (col > 0) return col;
            string lang = Base(language);
            for (int i = 1; i < languages.Length; i++)
                if (Base(languages[i]) == lang) return i;
            return -1;
        }

        static string Base(string language)
        {
            int p = language.IndexOf(" (");
            return p < 0 ? language : language.Substring(0, p);
        }

        public static string GetTermTranslation(string Term)
        {
            if (terms == null) Load();
            string[] cells;
            int col = Column(CurrentLanguage);
            if (col < 0 || !terms.TryGetValue(Term, out cells) || col >= cells.Length || cells[col] == "") return Term;
            return cells[col];
        }
    }
}
