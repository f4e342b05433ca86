/*
 * Records the user's path as track points in the shared database, driven by coordinate changes
 * from RadarSensors while their state is Normal. A point is added once the position is more than
 * DistanceToTrack metres from the last one, after deleting stored points closer than 90% of that
 * distance. The table is trimmed when it grows past MaxTrackCount. Every table change holds a lock
 * on the table object.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using Radar.DataObjects;

namespace Radar
{
    public class RadarTracker
    {
        public const int DistanceToTrack = 15;
        private const int MaxTrackCount = 10000;
        public static readonly RadarTracker Current = new RadarTracker();
        private readonly LocalDBDataContext database;
        private readonly IGeoPositionWatcher<GeoCoordinate> geoWatcher;
        /// <summary>
        /// Kept in memory only, so after a restart the first Normal coordinate always starts with a
        /// new point.
        /// </summary>
        private RadarTrackPoint lastTrackPoint;

        public RadarTracker()
        {
            database = LocalDBDataContext.Current;

            RadarSensors.Current.CoordinateChanged += CurrentOnCoordinateChanged;
        }

        public IEnumerable<RadarTrackPoint> TrackPoints
        {
            // Returns a list copy, so the handler can queue deletions while iterating it.
            get { return database.RadarTrackPoints.ToList(); }
        }

        public void ClearPath()
        {
            lock (database.RadarTrackPoints)
            {
                database.RadarTrackPoints.DeleteAllOnSubmit(database.RadarTrackPoints);
                database.SubmitChanges();
            }
        }

        private void CurrentOnCoordinateChanged(object sender, EventArgs eventArgs)
        {
            lock (database.RadarTrackPoints)
            {
                if (RadarSensors.Current.CurrentState != RadarSensors.State.Normal)
                {
                    return;
                }

                var current = RadarSensors.Current.CurrentPosition.Location;

                if (lastTrackPoint == null)
                {
                    // Создаём первый путевой пункт

                    AddTrackPoint(current);
                }
                // Example: the last point is 20 m away and 20 > 15, so a stored point 10 m away (0
                // < 10 < 13.5) is deleted and a new point is added. Right after the first point is
                // created the distance is 0, so the else branch runs.
                if (lastTrackPoint != null &&
                    (current.GetDistanceTo(new GeoCoordinate(lastTrackPoint.Latitude, lastTrackPoint.Longitude)) >
                     DistanceToTrack))
                {
                    // Сдвинулись для того чтобы добавлить новый путевой пункт
                    // Проверяем на смежность с другими пунктами
                    foreach (RadarTrackPoint point in TrackPoints)
                    {
                        double distance = current.GetDistanceTo(new GeoCoordinate(point.Latitude, point.Longitude));

                        const double minDistance = DistanceToTrack*0.9;

                        if ((distance > 0) && (distance < minDistance))
                        {
                            database.RadarTrackPoints.DeleteOnSubmit(point);
                        }
                    }
                    database.SubmitChanges();

                    AddTrackPoint(current);
                }
                else
                    if (database.RadarTrackPoints.Count() > MaxTrackCount)
                    {
                        // Runs only on calls that add no point, and removes the 1000 earliest
                        // points by SetTime.
                        database.RadarTrackPoints.DeleteAllOnSubmit(database.RadarTrackPoints.OrderBy(t => t.SetTime).Take(1000));
                        database.SubmitChanges();
                    }
            }
        }

        private void AddTrackPoint(GeoCoordinate currentLocation)
        {
            // Monitor locks are re-entrant, so this succeeds when called from inside the handler's
            // lock.
            lock (database.RadarTrackPoints)
            {
                lastTrackPoint = new RadarTrackPoint
                                     {
                                         Latitude = currentLocation.Latitude,
                                         Longitude = currentLocation.Longitude,
                                         SetTime = DateTime.Now
                                     };

                database.RadarTrackPoints.InsertOnSubmit(lastTrackPoint);

                database.SubmitChanges();
            }
        }
    }
}
