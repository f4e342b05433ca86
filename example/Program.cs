// Does the phone's part for the engine: starts it as App's launch does, then plays the location
// device with the fixes given on the command line (lat,lon,accuracy in metres) and prints what the
// engine makes of each.
using System;
using System.Device.Location;
using System.Globalization;
using System.Linq;
using System.Threading;
using Radar;
using Radar.DataObjects;
using Radar.Properties;
using Radar.Utils;

internal static class Program
{
    private static int Main(string[] args)
    {
        // Without any fix argument the program prints its usage to standard error and exits with
        // code 2 before any setting is read or saved.
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: lat,lon,accuracy [lat,lon,accuracy ...]");
            return 2;
        }

        // Every run past the usage check adds one to the stored start count and writes the
        // settings file back at once.
        AppSettings.Current.StartCount += 1;
        AppSettings.Current.Save();
        new LocalizedStrings().SetLanguage(AppSettings.Current.Language);
        BugReporter.CheckForPreviousException();
        LocalDBDataContext.Current.UpdateDataBase();
        // CompassMode comes from the same UseCompassSetting that Start receives as its second
        // argument: Physical when true, Directional otherwise.
        RadarSensors.Current.CompassMode = AppSettings.Current.UseCompassSetting
                                               ? RadarSensors.CompassType.Physical
                                               : RadarSensors.CompassType.Directional;
        RadarSensors.Current.Start(AppSettings.Current.EnableLocationServices, AppSettings.Current.UseCompassSetting);
        var tracker = RadarTracker.Current;
        var sounds = new Sounds();
        RadarSensors.Current.StateChanged += (sender, e) => sounds.Play(Sounds.Notification);
        // Initializing is reported before any fix, so the state printed at start is the one seen
        // before any position arrives.
        GeoCoordinateWatcher.ReportStatus(GeoPositionStatus.Initializing);
        RadarSensors.Current.Update();
        Console.WriteLine("start {0}: {1}", AppSettings.Current.StartCount, RadarSensors.Current.CurrentState);

        GeoCoordinate first = null;
        foreach (var arg in args)
        {
            var parts = arg.Split(',');
            double latitude, longitude, accuracy;
            // An argument counts only if it splits into exactly three parts that all parse in the
            // invariant culture. So 55.75,37.62,20 is used, while 55,75,37,62,20 splits into five
            // parts and is skipped.
            if (parts.Length != 3
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)
                || !double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out accuracy))
            {
                Console.WriteLine("{0}: skipped, expected lat,lon,accuracy", arg);
                continue;
            }

            var fix = new GeoCoordinate(latitude, longitude) { HorizontalAccuracy = accuracy };
            GeoCoordinateWatcher.ReportStatus(GeoPositionStatus.Ready);
            GeoCoordinateWatcher.ReportPosition(new GeoPosition<GeoCoordinate>(DateTimeOffset.Now, fix));
            // first keeps the earliest valid fix, so its own line prints a distance of 0 and later
            // lines measure from it.
            first = first ?? fix;

            // The radar page polls the engine every 60 ms; a fix is fully applied 1.5 s after it came
            for (int tick = 0; tick < 25; tick++)
            {
                // Each tick updates the sensors and reads location and course as a polling page
                // would. Only the values after the 25th tick are printed.
                RadarSensors.Current.Update();
                RadarSensors.Current.GetCurrentLocation();
                double course = RadarSensors.Current.Course;
                Thread.Sleep(60);
            }

            Console.WriteLine("{0}: {1}, at {2}, course {3:F0}, accuracy {4}, track {5} points, {6} from the first fix",
                arg, RadarSensors.Current.CurrentState, RadarSensors.Current.GetCurrentLocation(),
                RadarSensors.Current.Course, UnitsConverter.MetersToUnitsStr(RadarSensors.Current.Accuracy),
                tracker.TrackPoints.Count(), UnitsConverter.MetersToUnitsStr(first.GetDistanceTo(fix)));
        }
        // The exit code is 0 even when every argument was skipped.
        return 0;
    }
}
