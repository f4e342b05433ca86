/*
 * Builds a Google Maps query link for a coordinate with six decimals in the invariant culture, so
 * the separator is always a dot whatever the phone's locale.
 */
using System;
using System.Device.Location;
using System.Globalization;

namespace Radar.Utils
{
    public static class GoogleUtils
    {
        /// <summary>
        /// Ссылка на точку на карте Google.
        /// </summary>
        public static string GenerateLink(GeoCoordinate location)
        {
            return String.Format(CultureInfo.InvariantCulture, "http://maps.google.com/maps?q={0:F6},{1:F6}",
                                 location.Latitude, location.Longitude);
        }
    }
}
