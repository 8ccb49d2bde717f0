using System;
using System.IO;
using Xunit;

namespace SELLANEX.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void AddedKeyIsReadBackAndWrittenToTheFile()
        {
            Settings s = TestConfig.Settings;

            s.Add("SettingsTest.Added", 7);

            Assert.Equal(7, s.Item("SettingsTest.Added").iValue);
            Assert.Contains("key=\"SettingsTest.Added\" value=\"7\"", File.ReadAllText(TestConfig.FileName));
        }

        [Fact]
        public void UpdateRewritesAnExistingKeyAndMissingKeysAreReported()
        {
            Settings s = TestConfig.Settings;
            s.Add("SettingsTest.Updated", true);

            s.Update("SettingsTest.Updated", false);

            Assert.False(s.Item("SettingsTest.Updated").bValue);
            Assert.Contains("key=\"SettingsTest.Updated\" value=\"False\"", File.ReadAllText(TestConfig.FileName));
            Assert.Throws<ArgumentOutOfRangeException>(() => s.Update("SettingsTest.Missing", 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => s.Item("SettingsTest.Missing"));
        }
    }
}
