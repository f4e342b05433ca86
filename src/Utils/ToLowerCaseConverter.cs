/*
 * Lowercases bound strings using the current culture's rules and passes null through. ConvertBack
 * returns its input unchanged, so the original casing is not restored.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Radar.Utils
{
    public class ToLowerCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = (string)value;
            return s == null ? null : s.ToLower();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
