/*
 * Checks that values written by Save come back after Launch.RestartSettings clears the cached
 * AppSettings. Clearing the cache makes the next Current read AppSettings.xml again. Also checks
 * that a missing or malformed file yields the defaults.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Radar.Properties;
using Xunit;

namespace Radar.Tests
{
    public class SettingsTests
    {
        private static void WriteSettingsFile(string text)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.CreateFile("AppSettings.xml")))
            {
                writer.Write(text);
            }
        }

        [Fact]
        public void SettingsSurviveRestart()
        {
            var settings = AppSettings.Current;
            settings.UnitsOfMeasurementSetting = UnitsOfMeasurement.Imperial;
            settings.Language = LocalizedStrings.Language.Germany;
            settings.EnableSounds = false;
            settings.StartCount = 7;
            settings.Save();

            Launch.RestartSettings();
            // A different instance proves the values were read back from storage, not kept in
            // memory.
            Assert.NotSame(settings, AppSettings.Current);
            Assert.Equal(UnitsOfMeasurement.Imperial, AppSettings.Current.UnitsOfMeasurementSetting);
            Assert.Equal(LocalizedStrings.Language.Germany, AppSettings.Current.Language);
            Assert.False(AppSettings.Current.EnableSounds);
            Assert.Equal(7, AppSettings.Current.StartCount);
        }

        [Fact]
        public void FirstStartAndBrokenFileGiveDefaults()
        {
            // Null stands for no file at all. The second text is unclosed XML whose StartCount is
            // not a number.
            foreach (var text in new[] { null, "<AppSettings><StartCount>many</StartCount>" })
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    store.DeleteFile("AppSettings.xml");
                }
                // Only the broken case writes a file; the first pass restarts with none.
                if (text != null)
                    WriteSettingsFile(text);

                Launch.RestartSettings();
                var settings = AppSettings.Current;
                // These are the defaults expected from both passes: StartCount 0, location,
                // sounds, track and privacy prompt on, compass off, metric units.
                Assert.Equal(0, settings.StartCount);
                Assert.True(settings.EnableLocationServices);
                Assert.True(settings.EnableSounds);
                Assert.True(settings.ShowTrack);
                Assert.True(settings.NeedShowPrivacyStatement);
                Assert.False(settings.UseCompassSetting);
                Assert.Equal(UnitsOfMeasurement.Metric, settings.UnitsOfMeasurementSetting);
            }
        }
    }
}
