using Microsoft.Win32;
using Xunit;

namespace BelriTix.Tests
{
    public class LanguageRuleTests
    {
        private const string INSTALLER_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PrivacyProtector Scanner";

        [Fact]
        public void AnEmptySavedChoiceFallsBackToTheInstallerThenTheDefault()
        {
            AppData.Install("127.0.0.1:1");
            // A fresh install has no saved choice and no installer key, so the default applies.
            Assert.Equal("English", LanguageManager.InitLanguage());

            using (RegistryKey installer = Registry.LocalMachine.CreateSubKey(INSTALLER_KEY))
                installer.SetValue("Language", "1045");
            try
            {
                Assert.Equal("Polish", LanguageManager.InitLanguage());
            }
            finally
            {
                // Runs in finally so the machine-wide key cannot affect later tests; writing HKLM
                // needs admin rights.
                Registry.LocalMachine.DeleteSubKeyTree(INSTALLER_KEY);
            }
        }

        [Fact]
        public void MissingSectionsAndKeysReadAsEmpty()
        {
            AppData.Install("127.0.0.1:1");
            Assert.Empty(ResourceManager.GetSection("missing"));
            // A missing section yields an empty result, and a missing key yields null.
            Assert.Null(ResourceManager.GetSectionValue("Klingon", ResourceManager.LANGUAGE_SECTION));
        }
    }
}
