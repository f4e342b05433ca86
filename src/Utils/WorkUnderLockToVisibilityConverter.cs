/*
 * Shows the bound element only when the bound value equals the string "Off" and the
 * WokrUnderLockScreen setting is on; otherwise it is collapsed. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Radar.Utils
{
    public class WorkUnderLockToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here, since Equals is called on it.
            var mode = value.Equals("Off");
            return mode && Properties.AppSettings.Current.WokrUnderLockScreen ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("WorkUnderLockToVisibilityConverter.ConvertBack");
        }
    }
}
