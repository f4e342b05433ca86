/*
 * Converts a sensor state to a theme brush for bindings: Normal gives PhoneAccentBrush and any
 * other state gives PhoneSubtleBrush. The conversion is one-way, since ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Radar.Utils
{
    public class SensorsStateToBrushConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a RadarSensors.State makes this cast throw.
            var state = (RadarSensors.State)value;

            return state == RadarSensors.State.Normal ? Application.Current.Resources["PhoneAccentBrush"] : Application.Current.Resources["PhoneSubtleBrush"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
