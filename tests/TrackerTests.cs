/*
 * Checks how RadarTracker turns fixes into track points. Small moves add nothing, and a point near
 * an older one replaces it. ClearPath empties the track, and a very long track loses its oldest
 * points. Launch.Fix feeds each fix through RadarSensors.
 */
using System;
using System.Device.Location;
using System.Linq;
using Radar.DataObjects;
using Xunit;

namespace Radar.Tests
{
    public class TrackerTests
    {
        private static readonly GeoCoordinate Park = new GeoCoordinate(48.8566, 2.3522);

        [Fact]
        public void TrackRecordedWhenMovingNotWhenStandingAndCleared()
        {
            Launch.Start();
            var tracker = RadarTracker.Current;
            Launch.Fix(Park, 10);
            Launch.Fix(Launch.Offset(Park, 20, 0), 10);
            // After the 20 m move the track is cleared, so the tracker starts empty but already
            // has a position.
            tracker.ClearPath();
            Assert.Empty(tracker.TrackPoints);

            // A 5 m move adds no point.
            Launch.Fix(Launch.Offset(Park, 25, 0), 10);
            Assert.Empty(tracker.TrackPoints);

            var a = Launch.Offset(Park, 45, 0);
            Launch.Fix(a, 10);
            Launch.Fix(Launch.Offset(Park, 70, 0), 10);
            // The moves to 45 m and 70 m each add a point, the first at a.
            Assert.Equal(2, tracker.TrackPoints.Count());
            Assert.Equal(a.Latitude, tracker.TrackPoints.First().Latitude, 9);

            // Back beside the first point: it gives way to the new one
            Launch.Fix(Launch.Offset(Park, 47, 0), 10);
            // 47 m is 2 m from a, so the count stays two and a is gone.
            Assert.Equal(2, tracker.TrackPoints.Count());
            Assert.DoesNotContain(tracker.TrackPoints, p => Math.Abs(p.Latitude - a.Latitude) < 1e-9);

            tracker.ClearPath();
            Assert.Empty(tracker.TrackPoints);
        }

        [Fact]
        public void LongTrackLosesItsOldestPoints()
        {
            Launch.Start();
            var tracker = RadarTracker.Current;
            tracker.ClearPath();
            var database = LocalDBDataContext.Current;
            var start = DateTime.Now.AddDays(-1);
            // 10001 points a second apart, starting a day ago.
            for (int i = 0; i < 10001; i++)
            {
                database.RadarTrackPoints.InsertOnSubmit(new RadarTrackPoint { Latitude = 1, Longitude = 1, SetTime = start.AddSeconds(i) });
            }
            database.SubmitChanges();

            var here = Launch.Offset(Park, -500, 0);
            Launch.Fix(here, 10);
            Launch.Fix(Launch.Offset(here, 3, 0), 10);

            var points = tracker.TrackPoints.ToList();
            // 10001 old points minus the oldest 1000 leaves 9001, plus the new point at here gives
            // 9002; the 3 m move adds none.
            Assert.Equal(9002, points.Count);
            Assert.Equal(start.AddSeconds(1000), points.Min(p => p.SetTime));
            Assert.Contains(points, p => Math.Abs(p.Latitude - here.Latitude) < 1e-9);
            tracker.ClearPath();
        }
    }
}
