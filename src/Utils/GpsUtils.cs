/*
 * Computes the initial great-circle bearing between two coordinates using atan2, working in
 * radians and converting the result back to degrees.
 */
using System;
using System.Device.Location;

namespace Radar.Utils
{
    public static class GpsUtils
    {
        /// <summary>
        /// Курс от одной точки на другую: градусы по часовой стрелке от севера.
        /// </summary>
        public static double VectorToCourse(GeoCoordinate from, GeoCoordinate to)
        {
            double lat1 = from.Latitude*Math.PI/180;
            double lat2 = to.Latitude*Math.PI/180;
            double deltaLon = (to.Longitude - from.Longitude)*Math.PI/180;

            double y = Math.Sin(deltaLon)*Math.Cos(lat2);
            double x = Math.Cos(lat1)*Math.Sin(lat2) - Math.Sin(lat1)*Math.Cos(lat2)*Math.Cos(deltaLon);

            double course = Math.Atan2(y, x)*180/Math.PI;
            // atan2 gives -180..180; negatives are folded into 0..360, so a course due west comes
            // out as -90 and is returned as 270.
            return course < 0 ? course + 360 : course;
        }
    }
}
