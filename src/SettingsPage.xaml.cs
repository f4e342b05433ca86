/*
 * A settings page that loads AppSettings into its controls, lets the user preview a language, and
 * writes the controls back when OK or the hardware Back key is pressed. SettingsInit fills the
 * pickers and toggles from AppSettings. ApplySettings reads them back, saves them, and restarts
 * the sensors with the new compass and location choices. Cancel only restores the saved language
 * before going back. The isListPickerOpened flag, kept by the tap and size handlers, lets a
 * language change take effect only while the user has the picker open.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Radar.Localization;
using Radar.Properties;
using LanguageItem = Radar.LocalizedStrings.LanguageItem;

namespace Radar
{
    public partial class Settings
    {
        /// <summary>
        /// True while a ListPicker is expanded. It gates Language_SelectionChanged, so a selection
        /// set from code does not switch the language.
        /// </summary>
        private bool isListPickerOpened;

        public Settings()
        {
            InitializeComponent();
            foreach (LanguageItem item in LocalizedStrings.Languages)
                Language.Items.Add(item);
            // First throws if the saved language has no entry in Languages.
            Language.SelectedItem = LocalizedStrings.Languages.First(l => l.Language == AppSettings.Current.Language);
            SettingsInit();
        }

        private void CancelButtonOnClick(object sender, EventArgs eventArgs)
        {
            App.LocalizedStrings.SetLanguage(AppSettings.Current.Language);
            NavigationService.GoBack();
        }

        private void OkButtonOnClick(object sender, EventArgs eventArgs)
        {
            ApplySettings();
            NavigationService.GoBack();
        }

        private void ApplySettings()
        {
            // The order of the Units items matches the UnitsOfMeasurement values, as SettingsInit
            // sets SelectedIndex from the same cast: index 0 is meters and index 1 is yards.
            AppSettings.Current.UnitsOfMeasurementSetting = (UnitsOfMeasurement) Units.SelectedIndex;
            // When a toggle is unset, sounds and location services fall back to true and the other
            // options fall back to false.
            AppSettings.Current.EnableSounds = SoundsToggle.IsChecked ?? true;
            // Index 0 is the compass item, and any other index means GPS direction.
            AppSettings.Current.UseCompassSetting = UseCompass.SelectedIndex == 0;
            AppSettings.Current.EnableLocationServices = LocationService.IsChecked ?? true;
            AppSettings.Current.ShowTrack = ShowTrack.IsChecked ?? false;
            AppSettings.Current.Language = ((LanguageItem) (Language.SelectedItem)).Language;
            AppSettings.Current.WokrUnderLockScreen = WorkUnderLock.IsChecked ?? false;
            AppSettings.Current.AREnabled = AR.IsChecked ?? false;
            AppSettings.Current.Save();

            RadarSensors.Current.CompassMode = AppSettings.Current.UseCompassSetting
                                                   ? RadarSensors.CompassType.Physical
                                                   : RadarSensors.CompassType.Directional;


            // When location services are turned off, the sensors are stopped before Start is
            // called again with the new flags.
            if (!AppSettings.Current.EnableLocationServices)
                RadarSensors.Current.Stop(true, false);

            App.LocalizedStrings.SetLanguage(AppSettings.Current.Language);
            RadarSensors.Current.Start(AppSettings.Current.EnableLocationServices,
                                       AppSettings.Current.UseCompassSetting);

            // This only disables idle detection. Clearing the option does not re-enable it here.
            if (AppSettings.Current.WokrUnderLockScreen)
                PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
        }

        private void ListPicker_OnTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (!isListPickerOpened)
            {
                ((ListPicker) sender).Open();
                isListPickerOpened = true;
            }
        }

        private void ListPicker_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The picker counts as open only when it grows from a non-zero height. A change from
            // 70 to 500 is open, while 0 to 70 (the first layout) or 500 to 70 (closing) is not.
            isListPickerOpened = e.NewSize.Height > e.PreviousSize.Height && e.PreviousSize.Height > 0;
        }


        private void SettingsInit()
        {
            Units.Items.Clear();
            Units.Items.Add(StringsResource.UnitsMeters);
            Units.Items.Add(StringsResource.UnitsYards);
            UseCompass.Items.Clear();
            UseCompass.Items.Add(StringsResource.DetectCompass);
            UseCompass.Items.Add(StringsResource.DetectGPS);
            Units.SelectedIndex = (int) AppSettings.Current.UnitsOfMeasurementSetting;
            SoundsToggle.IsChecked = AppSettings.Current.EnableSounds;
            LocationService.IsChecked = AppSettings.Current.EnableLocationServices;
            ShowTrack.IsChecked = AppSettings.Current.ShowTrack;
            WorkUnderLock.IsChecked = AppSettings.Current.WokrUnderLockScreen;
            AR.IsChecked = AppSettings.Current.AREnabled;
            AR.IsEnabled = RadarSensors.IsCompassSupported;
            UseCompass.SelectedIndex = AppSettings.Current.UseCompassSetting ? 0 : 1;
            UseCompass.IsEnabled = RadarSensors.IsCompassSupported;
        }

        private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isListPickerOpened)
            {
                App.LocalizedStrings.SetLanguage(((LanguageItem) (Language.SelectedItem)).Language);
                // Refills the pickers so their item texts appear in the previewed language. It
                // also reloads every other control from AppSettings, which drops any edits on the
                // page that have not been applied.
                SettingsInit();
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Pressing Back saves the settings the same way OK does.
            ApplySettings();
            base.OnBackKeyPress(e);
        }

        private void ClearPathButton_Click(object sender, RoutedEventArgs e)
        {
            RadarTracker.Current.ClearPath();
            ClearButton.Visibility = Visibility.Collapsed;
        }
    }
}
