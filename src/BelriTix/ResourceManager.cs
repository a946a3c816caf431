using System;
using System.Collections;
using System.Configuration;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using NLog;
using Nini.Config;
using Microsoft.Win32;

namespace BelriTix
{
    /// <summary>
    /// Reads settings from the app config in the roaming application data folder and from INI files
    /// cached per file name.
    /// </summary>
    class ResourceManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// INI sources are loaded once per file name and kept for the process lifetime; later edits
        /// to a file are not reread.
        /// </summary>
        private static IDictionary<string, IniConfigSource> iniSources = new Dictionary<string, IniConfigSource>();
        public const string SERVERS_SECTION = "serversIP";
        public const string TIMEOUT_KEY = "timeout";
        public const string LANGUAGE_SECTION = "languages";

        public const string APPLICATION_DIRECTORY = "PrivacyProtector Scanner";
        public const string APP_CONFIG_NAME = "PrivacyScanner.exe.config";

        /// <summary>
        /// Relative file names resolve against the application data directory, not the executable's
        /// directory.
        /// </summary>
        private static void TryAdd(string resourceFile)
        {
            if (!iniSources.ContainsKey(resourceFile)) 
            { 
                iniSources.Add(resourceFile, new IniConfigSource(Path.Combine(GetApplicationDirectory(), resourceFile))); 
            }
        }
        private static Configuration GetConfiguration()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap() { ExeConfigFilename = GetPathToConfig() };
            Configuration cfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            return cfg;
        }
        private static string GetApplicationDirectory()
        {
            string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            return Path.Combine(applicationData, APPLICATION_DIRECTORY);
        }
        private static string GetPathToConfig()
        {
            string pathToConfig = Path.Combine(GetApplicationDirectory(), APP_CONFIG_NAME);

            return pathToConfig;
        }

        public static string GetAppSettingsValue(string key)
        {
            Configuration cfg = GetConfiguration();
            // Throws if the key is absent, because the indexer returns null for a missing setting.
            string result = cfg.AppSettings.Settings[key].Value;
            
            return result;
        }
        /// <summary>
        /// Collects key/value attributes of every element from the section element up to its
        /// closing tag, including the section element itself if it has attributes.
        /// </summary>
        public static IDictionary GetSection(string section)
        {
            Hashtable result = new Hashtable();
            XmlTextReader xmlTextReader = new XmlTextReader(GetPathToConfig());
            // Turns off external entity and DTD resolution while parsing the config file.
            xmlTextReader.XmlResolver = null;
            bool inSection = false;

            while (xmlTextReader.Read())
            {
                switch (xmlTextReader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (xmlTextReader.Name.Equals(section))
                            inSection = true;
                        if (inSection && xmlTextReader.HasAttributes)
                        {
                            // Hashtable.Add throws on a duplicate key, so two entries with the
                            // same key in one section fail the whole read.
                            result.Add(xmlTextReader.GetAttribute("key"), xmlTextReader.GetAttribute("value"));
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (xmlTextReader.Name.Equals(section))
                        {
                            inSection = false;
                            // Returns at the first matching end tag; a later element of the same
                            // name is never read.
                            xmlTextReader.Close();
                            return result;
                        }
                        break;
                    default:
                        break;
                }
            }

            // A missing section yields an empty table rather than an error.
            xmlTextReader.Close();
            return result;
        }

        public static string GetSectionValue(string key, string section)
        {
            // Gives null when the key is not in the section.
            string result = (string)GetSection(section)[key];

            return result;
        }

        public static string GetLanguageSectionValue(string key)
        {
            string result = GetSectionValue(key, LANGUAGE_SECTION);

            return result;
        }

        /// <summary>
        /// Despite the name, this writes to appSettings, not the languages section; remove-then-add
        /// replaces an existing value without a duplicate-key error.
        /// </summary>
        public static void SetLanguageSectionValue(string key, string value)
        {
            Configuration cfg = GetConfiguration();
            cfg.AppSettings.Settings.Remove(key);
            cfg.AppSettings.Settings.Add(key, value);

            try
            {
                cfg.Save();
                // Without the refresh, later ConfigurationManager reads in this process would keep
                // returning the cached section.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                // Save failures are only logged; the caller is not told the value was not stored.
                logger.DebugException("Problem z zapisem: ", ex);
            }
        }

        /// <summary>
        /// Returns null when the key is missing, the value is not a string, or access fails; the
        /// missing-key case surfaces as an exception from rk being null.
        /// </summary>
        public static string GetFromLocalMachine(string key, string value)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(key);
                string result = rk.GetValue(value) as string;
                rk.Close();
                logger.Debug("w resource" + result);
                return result;
            }
            catch (Exception ex)
            {
                logger.DebugException("Blad podczas odwolania do rejestru " + key + " " + value, ex);
            }
            return null;
        }

        public static bool IsINIContain(string key, string section, string resourceFile)
        {
            TryAdd(resourceFile);

            // Throws if the section is absent, since Configs returns null for an unknown section.
            return iniSources[resourceFile].Configs[section].Contains(key);
        } 
        
        public static string GetFromINIFile(string key, string section, string resourceFile)
        {
            TryAdd(resourceFile);

            return iniSources[resourceFile].Configs[section].Get(key);
        }
    }
}
