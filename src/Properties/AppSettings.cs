/*
 * Keeps the app's settings as one lazily loaded shared instance that round-trips through
 * XmlSerializer to a file in isolated storage. Current loads it on first access. A missing or
 * corrupt file yields defaults: location services, sounds, track and the privacy statement are on,
 * and everything else is false or zero. Changes stay in memory until Save rewrites the file with
 * every public property.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace Radar.Properties
{
    /// <summary>
    /// Настройки приложения, хранятся в изолированном хранилище.
    /// </summary>
    public class AppSettings
    {
        private const string FileName = "AppSettings.xml";

        private static AppSettings current;

        /// <summary>
        /// XmlSerializer also builds objects through this constructor, so a property absent from an
        /// older file keeps these defaults.
        /// </summary>
        public AppSettings()
        {
            EnableLocationServices = true;
            EnableSounds = true;
            ShowTrack = true;
            NeedShowPrivacyStatement = true;
        }

        public static AppSettings Current
        {
            get
            {
                if (current == null)
                {
                    current = Load();
                }
                return current;
            }
        }

        /// <summary>
        /// Each property name is also its XML element name, so renaming one makes an existing file
        /// lose that value.
        /// </summary>
        public int StartCount { get; set; }

        public LocalizedStrings.Language Language { get; set; }

        public bool UseCompassSetting { get; set; }

        public bool EnableLocationServices { get; set; }

        public bool WokrUnderLockScreen { get; set; }

        public bool EnableSounds { get; set; }

        public UnitsOfMeasurement UnitsOfMeasurementSetting { get; set; }

        public bool ShowTrack { get; set; }

        public bool AREnabled { get; set; }

        public bool NeedShowPrivacyStatement { get; set; }

        public void Save()
        {
            // CreateFile replaces any existing file, so each Save writes the full set of settings
            // anew.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(FileName))
            {
                new XmlSerializer(typeof (AppSettings)).Serialize(stream, this);
            }
        }

        private static AppSettings Load()
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (store.FileExists(FileName))
                    {
                        using (var stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                        {
                            return (AppSettings) new XmlSerializer(typeof (AppSettings)).Deserialize(stream);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Испорченный файл настроек: начинаем с настроек по умолчанию
            }
            // Reached both when no file exists yet and when reading or deserializing threw.
            return new AppSettings();
        }
    }
}
