/*
 * Drives RadarSensors through device status reports, fixes and compass headings, and checks its
 * state, location and course. Launch.Start turns location on, selects directional compass mode and
 * starts the sensors. Launch.Fix reports a Ready status and a fix, then calls Update.
 */
using System;
using System.Device.Location;
using Microsoft.Devices.Sensors;
using Radar.Properties;
using Xunit;

namespace Radar.Tests
{
    public class SensorsTests
    {
        private static readonly GeoCoordinate Home = new GeoCoordinate(55.7558, 37.6173);

        [Fact]
        public void StateFollowsDeviceStatusAndAccuracy()
        {
            Launch.Start();
            var sensors = RadarSensors.Current;

            GeoCoordinateWatcher.ReportStatus(GeoPositionStatus.Initializing);
            sensors.Update();
            Assert.Equal(RadarSensors.State.Initializing, sensors.CurrentState);

            GeoCoordinateWatcher.ReportStatus(GeoPositionStatus.NoData);
            sensors.Update();
            // NoData keeps the state at Initializing rather than Disabled.
            Assert.Equal(RadarSensors.State.Initializing, sensors.CurrentState);

            GeoCoordinateWatcher.ReportStatus(GeoPositionStatus.Disabled);
            sensors.Update();
            Assert.Equal(RadarSensors.State.Disabled, sensors.CurrentState);
            // While disabled, the location comes back with zero coordinates.
            Assert.Equal(0, sensors.GetCurrentLocation().Latitude);

            Launch.Fix(Home, 150);
            // A 150 m fix counts as LowAccuracy, while the 10 m fix below gives Normal.
            Assert.Equal(RadarSensors.State.LowAccuracy, sensors.CurrentState);
            Assert.Equal(76, sensors.Accuracy);

            var place = Launch.Offset(Home, 500, 0);
            Launch.Fix(place, 10);
            Assert.Equal(RadarSensors.State.Normal, sensors.CurrentState);
            Assert.InRange(sensors.GetCurrentLocation().GetDistanceTo(place), 0, 1);

            // The setting overrides a Ready device. It is turned back on so later tests have
            // location.
            AppSettings.Current.EnableLocationServices = false;
            sensors.Update();
            Assert.Equal(RadarSensors.State.Disabled, sensors.CurrentState);
            Assert.Equal(0, sensors.GetCurrentLocation().Longitude);
            AppSettings.Current.EnableLocationServices = true;
        }

        [Fact]
        public void CourseFollowsMovementWithoutCompass()
        {
            Launch.Start();
            // Starts 1 km south of Home; the short poll lets the first fix be taken in.
            var start = Launch.Offset(Home, -1000, 0);
            Launch.Fix(start, 5);
            Launch.Poll(TimeSpan.FromMilliseconds(300));

            double course = 0;
            for (int step = 1; step <= 3; step++)
            {
                // Each step moves 20 m further east, and 1.5 s of polling lets the course settle.
                // East is 90°, hence the range 80 to 100.
                Launch.Fix(Launch.Offset(start, 0, 20 * step), 5);
                course = Launch.Poll(TimeSpan.FromMilliseconds(1500));
            }

            Assert.InRange(course, 80, 100);
        }

        [Fact]
        public void CourseFollowsCompass()
        {
            Launch.Start();
            RadarSensors.Current.CompassMode = RadarSensors.CompassType.Physical;
            RadarSensors.Current.Start(false, true);

            double course = 0;
            // The same 200° heading is sent many times so the course has time to reach it; only
            // the last value is checked.
            for (int i = 0; i < 200; i++)
            {
                Compass.ReportHeading(200);
                course = RadarSensors.Current.Course;
            }

            // Physical mode is stopped and directional mode restored so other tests get the usual
            // setup.
            RadarSensors.Current.Stop(false, true);
            RadarSensors.Current.CompassMode = RadarSensors.CompassType.Directional;
            Assert.InRange(course, 195, 205);
        }
    }
}
