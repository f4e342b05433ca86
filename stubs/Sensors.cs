// Stand-in for the phone's compass (Microsoft.Devices.Sensors on Windows Phone 8).
// The host plays the device: IsSupported says whether the phone has one, and
// Compass.ReportHeading hands a reading to every started compass.
using System;
using System.Collections.Generic;

namespace Microsoft.Devices.Sensors
{
    public struct CompassReading
    {
        public double TrueHeading { get; internal set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public SensorReadingEventArgs(T sensorReading) => SensorReading = sensorReading;

        public T SensorReading { get; }
    }

    public class Compass
    {
        private static readonly List<Compass> started = new List<Compass>();

        public static bool IsSupported { get; set; }
        public bool IsDataValid { get; private set; }
        public CompassReading CurrentValue { get; private set; }
        public event EventHandler<SensorReadingEventArgs<CompassReading>> CurrentValueChanged;

        public void Start()
        {
            lock (started)
                if (!started.Contains(this))
                    started.Add(this);
        }

        public void Stop()
        {
            lock (started)
                started.Remove(this);
        }

        // The device reports a heading, in degrees clockwise from true north, to every started compass
        public static void ReportHeading(double trueHeading)
        {
            List<Compass> compasses;
            lock (started)
                compasses = new List<Compass>(started);
            foreach (var compass in compasses)
            {
                compass.CurrentValue = new CompassReading { TrueHeading = trueHeading };
                compass.IsDataValid = true;
                compass.CurrentValueChanged?.Invoke(compass, new SensorReadingEventArgs<CompassReading>(compass.CurrentValue));
            }
        }
    }
}
