/*
 * Tests the shared application settings file set up by ConfigManager, the save check in
 * AppConfigHelper, and ConfigClass. ConfigClass reads a file named after the assembly that
 * declares the derived class, from a conf folder beside that assembly. All tests write to one
 * settings file, so any test that breaks the file must restore it.
 */
using System;
using System.IO;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    /// <summary>
    /// A plug-in's configuration class, as a plug-in derives it.
    /// </summary>
    public class PluginConfig : ConfigManager.ConfigClass { }

    public class ConfigManagerTests
    {
        // The shared settings are set up once per process; every test here uses the same file.
        static readonly string SharedFile = Path.Combine(TestFiles.NewDir(), "app.config");

        [Fact]
        public void SetSetting_IsSavedAndReadBack()
        {
            ConfigManager.SetUpAppSettings(SharedFile);
            Assert.True(File.Exists(SharedFile));

            Assert.True(AppConfigHelper.setSetting("Mesto", "Brno"));

            // Keys match without regard to case, so a value saved under one spelling is read under
            // any other.
            Assert.Equal("Brno", AppConfigHelper.getSetting("MESTO", ""));
            Assert.Equal("Brno", ConfigManager.AppSettings["mesto"]);
            // The key is stored in upper case, whatever case it was set in, so setting it again
            // under another case updates the same entry.
            Assert.Contains("key=\"MESTO\" value=\"Brno\"", File.ReadAllText(SharedFile));
            Assert.True(AppConfigHelper.setSetting("mesTO", "Praha"));
            // A separate ConfigManager on the same file sees the change, so setSetting writes to
            // disk at once.
            Assert.Equal("Praha", new ConfigManager(SharedFile).Settings["Mesto"]);
        }

        [Fact]
        public void CheckSaveUAC_TrueOnlyWhenTheFileCanBeSaved()
        {
            ConfigManager.SetUpAppSettings(SharedFile);
            Assert.True(AppConfigHelper.CheckSaveUAC());

            // A folder in place of the shared file makes every save fail.
            string file = ConfigManager.AppSettings.ConfigFile;
            string saved = File.ReadAllText(file);
            File.Delete(file);
            Directory.CreateDirectory(file);
            try
            {
                Assert.False(AppConfigHelper.CheckSaveUAC());
            }
            finally
            {
                // The folder is removed and the text written back, because later tests in the
                // process use the same file.
                Directory.Delete(file);
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void ConfigClass_ReadsConfBesideAssembly()
        {
            string confDir = Path.Combine(TestFiles.Dir, "conf");
            string file = Path.Combine(confDir, "CYBEREL.Common.Lib.Helpers.Tests.xml");
            if (File.Exists(file))
                File.Delete(file);
            // Without conf/<assembly name>.xml, reading Config throws FileNotFoundException rather
            // than giving empty settings.
            Assert.Throws<FileNotFoundException>(() => new PluginConfig().Config);

            Directory.CreateDirectory(confDir);
            TestFiles.WriteConfig(file, "Port", "8080");
            PluginConfig plugin = new PluginConfig();
            // Lookups in Config ignore case, so the key written as Port is read as port.
            Assert.Equal("8080", plugin.Config["port"]);

            // A refresh reads the plug-in's own file again.
            TestFiles.WriteConfig(file, "Port", "9090");
            plugin.Config.RefreshSettings();
            Assert.Equal("9090", plugin.Config["port"]);
        }
    }
}
