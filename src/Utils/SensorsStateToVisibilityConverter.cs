/*
 * A one-way binding converter that shows an element for any sensor state other than Normal and
 * collapses it for Normal. A value that is not a RadarSensors.State makes the cast throw.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Radar.Utils
{
    public class SensorsStateToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = (RadarSensors.State) value;
            return state != RadarSensors.State.Normal ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
