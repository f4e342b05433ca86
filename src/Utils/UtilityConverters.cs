/*
 * Provides binding converters: one turns a RadarSensors.State into a flag that is true for any
 * state but Normal, the other picks the phone's accent or foreground color from a selection flag.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Radar.DataObjects;
using Radar.Localization.Resources;
using State = Radar.RadarSensors.State;

namespace Radar.Utils
{
    public class SensorsStateToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = (State)value;
            return !(state == State.Normal);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = (bool)value;
            // Converting back loses detail: true always becomes Unknown, not whichever non-Normal
            // state produced it.
            return state ? State.Unknown : State.Normal;
        }
    }

    public class IsSelectedToAccentColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selected = (bool)value;
            if (!selected)
            {
                return Application.Current.Resources["PhoneForegroundColor"];
            }
            else
            {
                return Application.Current.Resources["PhoneAccentColor"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a value equal to the accent color converts back to true; the foreground color
            // or anything else gives false.
            return Equals(value, Application.Current.Resources["PhoneAccentColor"]);
        }
    }
}
