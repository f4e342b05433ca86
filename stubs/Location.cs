// Stand-in for the phone's location device (System.Device.Location on Windows Phone 8).
// The host (the example, a test) plays the device: it reports a status and fixes through
// GeoCoordinateWatcher.ReportStatus and ReportPosition, and every started watcher passes them on.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace System.Device.Location
{
    public enum GeoPositionStatus { Ready, Initializing, NoData, Disabled }

    public enum GeoPositionAccuracy { Default, High }

    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        /// <summary>
        /// Takes any numbers here. System.Device.Location throws ArgumentOutOfRangeException for a
        /// latitude outside -90..90, a longitude outside -180..180 or a negative
        /// HorizontalAccuracy.
        /// </summary>
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double HorizontalAccuracy { get; set; } = double.NaN;
        public double Course { get; set; } = double.NaN;

        // Great-circle (haversine) distance in metres
        public double GetDistanceTo(GeoCoordinate other)
        {
            // An unknown (NaN) coordinate gives NaN here, where System.Device.Location throws
            // ArgumentException.
            double lat1 = Latitude * Math.PI / 180, lat2 = other.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (other.Longitude - Longitude) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371000.0 * Math.Asin(Math.Min(1.0, Math.Sqrt(a)));
        }

        public override string ToString() => String.Format(CultureInfo.InvariantCulture, "{0:F6}, {1:F6}", Latitude, Longitude);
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
        public GeoPositionChangedEventArgs(GeoPosition<T> position) => Position = position;

        public GeoPosition<T> Position { get; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus status) => Status = status;

        public GeoPositionStatus Status { get; }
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

        /// <summary>
        /// desiredAccuracy is ignored; every reported fix is passed on unchanged.
        /// </summary>
        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
        }

        public GeoPosition<GeoCoordinate> Position { get; private set; } = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);
        public GeoPositionStatus Status { get; private set; } = GeoPositionStatus.NoData;
        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;
        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public void Start()
        {
            lock (started)
                if (!started.Contains(this))
                    started.Add(this);
            SetStatus(deviceStatus);
        }

        public void Stop()
        {
            lock (started)
                started.Remove(this);
            SetStatus(GeoPositionStatus.Disabled);
        }

        // The device reports a new status to every started watcher
        public static void ReportStatus(GeoPositionStatus status)
        {
            deviceStatus = status;
            foreach (var watcher in Started())
                watcher.SetStatus(status);
        }

        // The device reports a fix to every started watcher
        public static void ReportPosition(GeoPosition<GeoCoordinate> position)
        {
            foreach (var watcher in Started())
            {
                watcher.Position = position;
                watcher.PositionChanged?.Invoke(watcher, new GeoPositionChangedEventArgs<GeoCoordinate>(position));
            }
        }

        private static List<GeoCoordinateWatcher> Started()
        {
            lock (started)
                return new List<GeoCoordinateWatcher>(started);
        }

        private void SetStatus(GeoPositionStatus status)
        {
            if (Status == status)
                return;
            Status = status;
            StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(status));
        }
    }
}
