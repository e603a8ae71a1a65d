// Stand-in for I2 Localization's LocalizationManager (working lookup): terms and languages from ProjectSettings/I2Terms.csv.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly List<string> Languages = new List<string>();
        static readonly Dictionary<string, string[]> Terms = new Dictionary<string, string[]>();
        static string _language;

        static LocalizationManager()
        {
            // Languages come from the first non-blank CSV row after its first cell, and each later
            // row maps a term in its first cell to one translation per language. The real manager
            // reads terms and languages from its language sources, not from this file.
            var lines = File.ReadAllLines(FindTermsFile(), Encoding.UTF8).Where(l => l.Trim().Length > 0).Select(SplitCsv).ToList();
            Languages.AddRange(lines[0].Skip(1));
            foreach (var row in lines.Skip(1)) Terms[row[0]] = row.Skip(1).ToArray();
            CurrentLanguage = Languages[0];
            EngineLoop.Resetting += () => CurrentLanguage = Languages[0];
        }

        public static string CurrentLanguage
        {
            get => _language;
            set
            {
                _language = value;
                CurrentLanguageCode = GetLanguageCode(value);
            }
        }

        public static string CurrentLanguageCode { get; private set; }

        public static string GetTranslation(string term)
        {
            var column = Languages.IndexOf(_language);
            if (term == null || column < 0 || !Terms.TryGetValue(term, out var row) || column >= row.Length || row[column].Length == 0)
                return null;
            return row[column];
        }

        /// <summary>
        /// SkipDisabled is ignored and every language from the header row is listed, whereas I2
        /// leaves out disabled languages when it is true.
        /// </summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true) => Languages.ToList();

        public static string GetLanguageFromCode(string code) =>
            Languages.FirstOrDefault(l => string.Equals(GetLanguageCode(l), code, StringComparison.OrdinalIgnoreCase));

        // RememberLanguage and Force are accepted as I2 takes them; the change always applies at once.
        public static void SetLanguageAndCode(string LanguageName, string LanguageCode, bool RememberLanguage = true, bool Force = false)
        {
            _language = LanguageName;
            CurrentLanguageCode = LanguageCode;
        }

        public static bool IsPlaying() => Application.isPlaying;

        static string GetLanguageCode(string language)
        {
            if (string.IsNullOrEmpty(language)) return null;
            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == language);
            return culture != null ? culture.TwoLetterISOLanguageName : language.Substring(0, 2).ToLowerInvariant();
        }

        static string FindTermsFile()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "I2Terms.csv");
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); !File.Exists(path) && dir != null; dir = dir.Parent)
                path = Path.Combine(dir.FullName, "ProjectSettings", "I2Terms.csv");
            return path;
        }

        static string[] SplitCsv(string line)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') cell.Append(line[++i]);
                else if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else cell.Append(c);
            }
            cells.Add(cell.ToString());
            return cells.ToArray();
        }
    }
}
