/*
 * Formats a distance given in meters as text in the unit system chosen in the app settings; any
 * other setting throws.
 */
using System;
using Radar.Localization;
using Radar.Properties;

namespace Radar.Utils
{
    public static class UnitsConverter
    {
        public static string MetersToUnitsStr(double distance)
        {
            switch (AppSettings.Current.UnitsOfMeasurementSetting)
            {
                case UnitsOfMeasurement.Metric:
                    // Metric: below 1000 m it shows whole meters, so 742.6 gives 743. Otherwise it
                    // shows kilometers to one decimal, so 1530 gives 1.5.
                    return distance < 1000
                        ? String.Format("{0}{1}", Math.Round(distance),
                            StringsResource.DistanceMeter)
                        : String.Format("{0}{1}", Math.Round(distance/1000, 1),
                            StringsResource.DistanceKilometer);
                case UnitsOfMeasurement.Imperial:
                    // Imperial: below 1609 m it shows yards using the 1.09 factor, so 100 gives
                    // 109. Otherwise it shows miles to one decimal, so 3218 gives 2.
                    return distance < 1609
                        ? String.Format("{0}{1}", Math.Round(distance*1.09),
                            StringsResource.DistanceYard)
                        : String.Format("{0}{1}", Math.Round(distance/1609, 1),
                            StringsResource.DistanceMile);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
