/*
 * Holds the list of selectable UI languages and one string-resource object shared by all
 * instances, and switches that object's culture when SetLanguage is called. Each LocalizedStrings
 * instance subscribes to the shared resource and re-raises its change notifications as its own, so
 * bindings through Localizedresources refresh after a language switch.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using Radar.Localization;

namespace Radar
{
    public class LocalizedStrings : INotifyPropertyChanged
    {
        public static readonly List<LanguageItem> Languages = new List<LanguageItem>();
        
        /// <summary>
        /// Static and shared by every instance, so each constructor call adds one more subscription
        /// to the same object.
        /// </summary>
        private static StringsResource localizedresources = new StringsResource();

        static LocalizedStrings()
        {
            // The Auto label is read once, when the type is first used, in whatever culture is
            // current then. Its locale name is never read, because SetLanguage skips the lookup
            // for Auto.
            Languages.Add(new LanguageItem(StringsResource.LenguageAuto, Language.Auto," "));
            Languages.Add(new LanguageItem("English", Language.English, "en-US"));
            Languages.Add(new LanguageItem("Русский", Language.Russian,"ru-Ru"));
            Languages.Add(new LanguageItem("Deutsch", Language.Germany, "de-DE"));
            Languages.Add(new LanguageItem("Française",Language.French,"fr-FR"));
            Languages.Add(new LanguageItem("中国",Language.ChineseSimplified,"zh-CN"));
        }

        public LocalizedStrings()
        {
            localizedresources.PropertyChanged += LocalizedresourcesOnPropertyChanged;
        }

        private void LocalizedresourcesOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Forwards the resource's property name unchanged, with this instance as the sender.
            NotifyPropertyChanged(propertyChangedEventArgs.PropertyName);
        }

        public void SetLanguage(Language lang)
        {
            var cultureInfo = CultureInfo.CurrentCulture;
            // Auto keeps the current culture. Any other value looks up its locale, so French gives
            // "fr-FR". First throws if the value has no entry in Languages.
            if (lang != Language.Auto)
                cultureInfo = new CultureInfo(Languages.First(l => l.Language == lang).LocaleName);
            StringsResource.Culture = cultureInfo;
            localizedresources.ApplyLanguage();  
        }

        public StringsResource Localizedresources
        {
            get { return localizedresources; }
        }

        public class LanguageItem
        {
            public LanguageItem(string name, Language language,string localeName)
            {
                Name = name;
                Language = language;
                LocaleName = localeName;
            }

            public string Name { get; set; }
            public Language Language { get; set; }
            public string LocaleName { get; set; }
        }

        public enum Language
        {
            Auto = 0,
            English = 1,
            Russian = 2,
            French = 3,
            ChineseSimplified =4,
            Germany =6
        }
        

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
