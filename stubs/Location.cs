// Stand-in for the phone's location device (System.Device.Location on Windows Phone 8).
// The host (the example, a test) plays the device: it reports a status and fixes through
// GeoCoordinateWatcher.ReportStatus and ReportPosition, and every started watcher passes them on.
using System;
using System.Collections.Generic;

namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        Ready,
        Initializing,
        NoData,
        Disabled
    }

    public enum GeoPositionAccuracy
    {
        Default,
        High
    }

    public class GeoCoordinate
    {
        private const double EarthRadius = 6371000.0;

        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            HorizontalAccuracy = double.NaN;
            Course = double.NaN;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double HorizontalAccuracy { get; set; }

        public double Course { get; set; }

        /// <summary>
        /// Great-circle (haversine) distance in metres.
        /// </summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            double lat1 = ToRadians(Latitude);
            double lat2 = ToRadians(other.Latitude);
            double dLat = lat2 - lat1;
            double dLon = ToRadians(other.Longitude - Longitude);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadius * Math.Asin(Math.Min(1.0, Math.Sqrt(a)));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        public override string ToString()
        {
            return String.Format(Globalization.CultureInfo.InvariantCulture, "{0:F6}, {1:F6}", Latitude, Longitude);
        }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T location)
        {
            Timestamp = timestamp;
            Location = location;
        }

        public DateTimeOffset Timestamp { get; set; }

        public T Location { get; set; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position)
        {
            Position = position;
        }

        public GeoPosition<T> Position { get; private set; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus status)
        {
            Status = status;
        }

        public GeoPositionStatus Status { get; private set; }
    }

    public interface IGeoPositionWatcher<T>
    {
        GeoPosition<T> Position { get; }

        GeoPositionStatus Status { get; }

        event EventHandler<GeoPositionChangedEventArgs<T>> PositionChanged;

        event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        void Start();

        void Stop();
    }

    public class GeoCoordinateWatcher : IGeoPositionWatcher<GeoCoordinate>
    {
        private static readonly List<GeoCoordinateWatcher> started = new List<GeoCoordinateWatcher>();
        private static GeoPositionStatus deviceStatus = GeoPositionStatus.NoData;

        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
            Status = GeoPositionStatus.NoData;
            Position = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);
        }

        public GeoPosition<GeoCoordinate> Position { get; private set; }

        public GeoPositionStatus Status { get; private set; }

        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public void Start()
        {
            lock (started)
            {
                if (!started.Contains(this))
                    started.Add(this);
            }
            SetStatus(deviceStatus);
        }

        public void Stop()
        {
            lock (started)
            {
                started.Remove(this);
            }
            SetStatus(GeoPositionStatus.Disabled);
        }

        /// <summary>
        /// The device reports a new status to every started watcher.
        /// </summary>
        public static void ReportStatus(GeoPositionStatus status)
        {
            deviceStatus = status;
            foreach (var watcher in Started())
                watcher.SetStatus(status);
        }

        /// <summary>
        /// The device reports a fix to every started watcher.
        /// </summary>
        public static void ReportPosition(GeoPosition<GeoCoordinate> position)
        {
            foreach (var watcher in Started())
            {
                watcher.Position = position;
                var handler = watcher.PositionChanged;
                if (handler != null)
                    handler(watcher, new GeoPositionChangedEventArgs<GeoCoordinate>(position));
            }
        }

        private static List<GeoCoordinateWatcher> Started()
        {
            lock (started)
            {
                return new List<GeoCoordinateWatcher>(started);
            }
        }

        private void SetStatus(GeoPositionStatus status)
        {
            if (Status == status)
                return;
            Status = status;
            var handler = StatusChanged;
            if (handler != null)
                handler(this, new GeoPositionStatusChangedEventArgs(status));
        }
    }
}
