/*
 * Maps a has-photo flag to opacity: true gives full 1 and false gives 0.5. ConvertBack yields true
 * only for exactly 1.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Radar.Utils
{
    public class HasPhotoToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? 1d : 0.5;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value == 1;
        }
    }
}
