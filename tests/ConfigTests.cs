using System.IO;
using ConfigLib;
using Xunit;

namespace Tests
{
    public class ConfigTests : TestFolder
    {
        private readonly string _folder;
        private readonly string _settingPath;

        /// <summary>
        /// One load here only learns where the setting file lives under the folder; each test loads
        /// again.
        /// </summary>
        public ConfigTests()
        {
            _folder = this["appdata"];
            Config config = new Config();
            config.LoadFromFile(_folder);
            _settingPath = config._settingPath;
        }

        private Config LoadWith(string settingXml)
        {
            Config config = new Config();
            // The setting path is joined with backslashes, so its slash form is linked before
            // writing and the next load finds the text.
            File.WriteAllText(LinkBackslashPath(_settingPath), settingXml);
            config.LoadFromFile(_folder);
            return config;
        }

        [Fact]
        public void TurningShowToastOffIsSavedAndLoadedAgain()
        {
            Config config = new Config();
            config.LoadFromFile(_folder);
            config.ShowToast = false;
            // Linked before the save, so the save and the next load reach the same file.
            LinkBackslashPath(_settingPath);
            config.SaveToFile();

            Config again = new Config();
            again.LoadFromFile(_folder);
            Assert.False(again.ShowToast);
        }

        [Fact]
        public void MissingFileKeepsShowToastOn()
        {
            // ShowToast starts off so the assertion proves a missing file turns it on. Loading
            // must not create the file either.
            Config config = new Config { ShowToast = false };
            config.LoadFromFile(_folder);
            Assert.True(config.ShowToast);
            Assert.False(File.Exists(config._settingPath));
        }

        [Fact]
        public void UnparsableShowToastFallsBackToOn()
        {
            // The earlier False is dropped because only the last UserSetting counts. Its "yes"
            // does not parse, so the value falls back to on.
            Config config = LoadWith("<FlipSetting version=\"0.0.0\"><UserSetting><ShowToast>False</ShowToast></UserSetting>"
                + "<UserSetting><ShowToast>yes</ShowToast></UserSetting></FlipSetting>");
            Assert.True(config.ShowToast);
        }

        [Fact]
        public void LastUserSettingWins()
        {
            // The lowercase "false" still parses and overrides the earlier True.
            Config config = LoadWith("<FlipSetting version=\"0.0.0\"><UserSetting><ShowToast>True</ShowToast></UserSetting>"
                + "<UserSetting><ShowToast>false</ShowToast></UserSetting></FlipSetting>");
            Assert.False(config.ShowToast);
        }
    }
}
