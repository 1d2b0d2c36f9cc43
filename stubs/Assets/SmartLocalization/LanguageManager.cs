// Stand-in for Smart Localization (SmartLocalization.LanguageManager, SmartCultureInfo): reads the
// language files that ship with the game, embedded in Assembly-CSharp from
// Resources/Localization/<code>.txt, one "key=value" line each ("\n" in a value is a line break).
// English is loaded on first access. A key missing from the file reads as the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class SmartCultureInfo
    {
        public string languageCode;

        /// <summary>
        /// englishName and nativeName are dropped in this stub, unlike Smart Localization's
        /// SmartCultureInfo, which keeps both as fields.
        /// </summary>
        public SmartCultureInfo(string languageCode, string englishName, string nativeName)
        {
            this.languageCode = languageCode;
        }
    }

    public class LanguageManager
    {
        public const string DefaultLanguage = "en";

        private static LanguageManager instance;

        private static readonly SmartCultureInfo[] cultures =
        {
            new SmartCultureInfo("en", "English", "English"),
            new SmartCultureInfo("ru", "Russian", "Русский")
        };

        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Raised after every language change, with this manager.
        /// </summary>
        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.Load(DefaultLanguage);
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
            {
                return value;
            }
            // A key that is missing (or null) gives the key itself in this stub, while Smart
            // Localization's GetTextValue gives null.
            return key;
        }

        public bool IsLanguageSupported(string languageCode)
        {
            return FindCulture(languageCode) != null;
        }

        /// <summary>
        /// Loads the language and raises OnChangeLanguage; an unsupported code keeps the current
        /// language.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            if (!IsLanguageSupported(languageCode))
            {
                Debug.LogWarning("Language " + languageCode + " is not supported");
                return;
            }
            Load(languageCode);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        private static SmartCultureInfo FindCulture(string languageCode)
        {
            foreach (SmartCultureInfo culture in cultures)
            {
                if (culture.languageCode == languageCode)
                {
                    return culture;
                }
            }
            return null;
        }

        private void Load(string languageCode)
        {
            texts.Clear();
            CurrentlyLoadedCulture = FindCulture(languageCode);
            Assembly assembly = typeof(LanguageManager).Assembly;
            string ending = "Localization." + languageCode + ".txt";
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                if (!resource.EndsWith(ending, StringComparison.Ordinal))
                {
                    continue;
                }
                using (Stream stream = assembly.GetManifestResourceStream(resource))
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int split = line.IndexOf('=');
                        if (split <= 0 || line.StartsWith("#", StringComparison.Ordinal))
                        {
                            continue;
                        }
                        texts[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
                    }
                }
                return;
            }
            Debug.LogError("Language file " + languageCode + ".txt is missing");
        }
    }
}
