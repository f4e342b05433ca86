using System;
using System.Device.Location;
using System.Reflection;
using System.Threading;
using Radar.DataObjects;
using Radar.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Radar.Tests
{
    // Does the phone's part for the engine, as App and the radar page do.
    internal static class Launch
    {
        public static void Start()
        {
            AppSettings.Current.EnableLocationServices = true;
            LocalDBDataContext.Current.UpdateDataBase();
            RadarSensors.Current.CompassMode = RadarSensors.CompassType.Directional;
            RadarSensors.Current.Start(true, false);
            // Reads Current only so the tracker instance exists before tests run; the string is
            // discarded.
            RadarTracker.Current.ToString();
        }

        // The location device reports a fix; the radar page then asks the engine for its state.
        public static void Fix(GeoCoordinate location, double accuracy)
        {
            GeoCoordinateWatcher.ReportStatus(GeoPositionStatus.Ready);
            GeoCoordinateWatcher.ReportPosition(new GeoPosition<GeoCoordinate>(DateTimeOffset.Now,
                new GeoCoordinate(location.Latitude, location.Longitude) { HorizontalAccuracy = accuracy }));
            RadarSensors.Current.Update();
        }

        // The radar page's timer reading location and course.
        public static double Poll(TimeSpan time)
        {
            double course = 0;
            var end = DateTime.Now + time;
            while (DateTime.Now < end)
            {
                RadarSensors.Current.GetCurrentLocation();
                course = RadarSensors.Current.Course;
                // About 50 reads a second; only the course from the last read is returned.
                Thread.Sleep(20);
            }
            return course;
        }

        // A point the given metres north and east of another.
        public static GeoCoordinate Offset(GeoCoordinate from, double north, double east)
        {
            // Metres in one degree of latitude. East is scaled by cos(latitude): at 55.7558° cos
            // is about 0.563, so one degree of longitude is about 62.6 km.
            const double metresPerDegree = 111195.0;
            return new GeoCoordinate(from.Latitude + north / metresPerDegree,
                from.Longitude + east / (metresPerDegree * Math.Cos(from.Latitude * Math.PI / 180)));
        }

        // Forgets the loaded settings, as a new start of the app does.
        public static void RestartSettings()
        {
            // Depends on the private field name "current"; if it is renamed, GetField returns null
            // and SetValue throws NullReferenceException.
            typeof(AppSettings).GetField("current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
