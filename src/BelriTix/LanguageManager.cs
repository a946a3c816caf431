using System;
using System.Collections;
using System.IO;
using System.Windows;
using NLog;

namespace BelriTix
{
    class LanguageManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private String langFileName;
        /// <summary>
        /// Reads the installer's language code, trying the 64-bit view path first and then the
        /// Wow6432Node path.
        /// </summary>
        private static String getLanguageFromRegister()
        {
            String valueName = "Language";
            string registryKeyRoot = "\\Microsoft\\Windows" + "\\CurrentVersion\\Uninstall\\PrivacyProtector Scanner";
            String key1 = "SOFTWARE\\Wow6432Node" + registryKeyRoot;
            String key2 = "SOFTWARE" + registryKeyRoot;
            String lang = ResourceManager.GetFromLocalMachine(key2, valueName);
            if ( lang == null)
            {
                lang = ResourceManager.GetFromLocalMachine(key1, valueName);
            }
            // Unknown or missing codes give an empty string, which makes InitLanguage fall back to
            // the default language.
            if (lang == FRENCH_CODE)
            {
                lang = FRENCH;
            }
            else if (lang == ENGLISH_CODE)
            {
                lang = ENGLISH;
            }
            else if (lang == POLISH_CODE)
            {
                lang = POLISH;
            }
            else
            {
                lang = "";
            }
            return lang;
        }

        /// <summary>
        /// Priority is saved choice, then installer registry value, then defaultLanguage.
        /// </summary>
        public static String InitLanguage()
        {
            String currLang = ResourceManager.GetAppSettingsValue("currentLanguage");
            // Only an empty setting triggers the fallback; a missing key throws in
            // GetAppSettingsValue instead.
            if (String.Equals(currLang,""))
            {
                currLang = getLanguageFromRegister();
            }
            if (String.Equals(currLang, ""))
            {
                currLang = ResourceManager.GetAppSettingsValue("defaultLanguage");
            }
            logger.Debug("Wybrano jezyk: " + currLang);
            return currLang;
        }
        /// <summary>
        /// Language names are the keys of the languages section; the values are the INI file names.
        /// </summary>
        public static ICollection GetAvaible()
        {
            return ResourceManager.GetSection(ResourceManager.LANGUAGE_SECTION).Keys;
        }

        /// <summary>
        /// Requires SetLangFileName to have been called first, otherwise the INI lookup uses a null
        /// file name.
        /// </summary>
        public String GetString(String key, String section)
        {
            return ResourceManager.GetFromINIFile(key, section, langFileName);
        }
        private const String NAVIGATION = "Navigation";
        private const String SCANNER_REPORT = "Scanner Report";
        private const String TREE_VIEW = "Tree View";
        private const String WELCOME_PAGE = "Welcome Page";
        private const String SCAN_PAGE = "Scan Page";
        private const String BASIC_PROTECTION = "Basic Protection";
        private const String ADVANCED_PROTECTION = "Advanced Protection";
        private const String FRENCH = "French";
        private const String ENGLISH = "English";
        private const String POLISH = "Polish";
        private const String FRENCH_CODE = "1036";
        private const String ENGLISH_CODE = "1033";
        private const String POLISH_CODE = "1045";

        public String GetNavigation(String key)
        {
            return GetString(key, NAVIGATION);
        }        
        public String GetWelcomePage(String key)
        {
            return GetString(key, WELCOME_PAGE);
        }
        public String GetScanPage(String key)
        {
            return GetString(key, SCAN_PAGE);
        }
        public String GetScannerReport(String key)
        {
            return GetString(key, SCANNER_REPORT);
        }

        public String GetTreeView(String key)
        {
            return GetString(key, TREE_VIEW);
        }

        public bool IsTreeViewContain(String key)
        {
            return ResourceManager.IsINIContain(key, TREE_VIEW, langFileName);
        }

        public String GetBasicProtection(String key)
        {
            return GetString(key, BASIC_PROTECTION);
        }
        public String GetAdvancedProtection(String key)
        {
            return GetString(key, ADVANCED_PROTECTION);
        }

        public void SetLangFileName(String _langName)
        {
            // The file path is the dir setting joined with the file listed for the language; an
            // unknown language gives a null file name.
            langFileName = Path.Combine(ResourceManager.GetAppSettingsValue("dir"), ResourceManager.GetLanguageSectionValue(_langName));
        }
    }
}
