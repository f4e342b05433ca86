/*
 * Inverts a boolean into visibility: false shows the element and true collapses it. ConvertBack
 * maps Visible to false and any other value to true. Non-bool input throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Radar.Utils
{
    public class ReverceVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var boolValue = !((bool)value);
            return boolValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = (Visibility)value;
            return !(visibility == Visibility.Visible);
        }
    }
}
