/*
 * Maps a selection flag to a theme brush. Convert unboxes the value as a bool, so null or a
 * non-bool value throws. ConvertBack returns true only for the same accent brush object from the
 * resources.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Radar.Utils
{
    public class IsSelectedToAccentBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var isSelected = (bool) value;
            return isSelected
                       ? Application.Current.Resources["PhoneAccentBrush"]
                       : Application.Current.Resources["PhoneSubtleBrush"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == Application.Current.Resources["PhoneAccentBrush"];
        }
    }
}
