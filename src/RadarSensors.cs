/*
 * Turns GPS fixes and optional compass readings into a smoothly moving position and heading. Fixes
 * from a high-accuracy GeoCoordinateWatcher feed a three-point timestamped buffer.
 * GetCurrentLocation evaluates a quadratic interpolation of that buffer at the current time, so
 * the reported location glides toward each new fix over 1.5 seconds and extrapolates between
 * fixes. In Physical mode the raw heading comes from compass events; in Directional mode it comes
 * from the direction of travel, recomputed whenever Course is read, and it passes two exponential
 * smoothing stages and a 2 degree hysteresis. Watcher status and an app setting set CurrentState,
 * which gates both paths, and the buffer and heading state are guarded by locking _points.
 */
namespace Radar
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Device.Location;
    using System.Linq;
    using Microsoft.Devices.Sensors;

    #endregion

    /// <summary>
    /// Current holds a shared instance, but the constructor is public, so other instances with
    /// their own watcher can be created.
    /// </summary>
    public class RadarSensors : INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Used in two ways: as the largest HorizontalAccuracy in meters that still counts as
        /// State.Normal, and as the distance in meters from the newest buffered point beyond which
        /// UpdateLocation discards the buffer.
        /// </summary>
        private const double RequiredAccuracy = 80.0;

        /// <summary>
        /// Buffer size for the position interpolation; three points give a quadratic in time.
        /// </summary>
        private const int PolyPoints = 3;

        #endregion

        /// <summary>
        /// Instance of the class.
        /// </summary>
        public static readonly RadarSensors Current = new RadarSensors();

        private readonly IGeoPositionWatcher<GeoCoordinate> _geoWatcher;
        /// <summary>
        /// Ordered oldest to newest with increasing timestamps, and UpdateLocation always leaves
        /// exactly PolyPoints entries. It is also the lock object for the position and heading
        /// state, so handlers and getters that may run concurrently see consistent values.
        /// </summary>
        private readonly LinkedList<GeoPosition<GeoCoordinate>> _points = new LinkedList<GeoPosition<GeoCoordinate>>();

        private Compass _compass;

        /// <summary>
        /// _cource is the smoothed raw heading; _appliedCource follows it only in steps larger than
        /// 2 degrees. CoerceCource keeps both unwrapped, so they can lie outside 0 to 360.
        /// </summary>
        private double _appliedCource, _cource;

        private State _currentState;

        /// <summary>
        /// Heading last returned by Course, eased toward _appliedCource on each read.
        /// </summary>
        private double _displayedCource;

        /// <summary>
        /// Set while the buffer is being rebuilt to glide from a drifted extrapolation back to the
        /// last fix. While set, the drift check and Directional heading updates are suppressed
        /// until the glide ends.
        /// </summary>
        private bool _isReturning;

        /// <summary>
        /// _collectedPoint is a slow running average of the location and forms the tail of the
        /// travel vector in Directional mode. _previousPoint is its copy from the previous
        /// UpdateCource and shows whether the average is moving.
        /// </summary>
        private GeoCoordinate _collectedPoint, _previousPoint;

        #region Constructor

        public RadarSensors()
        {
            // High accuracy matters because fixes with HorizontalAccuracy above RequiredAccuracy
            // only reach State.LowAccuracy.
            _geoWatcher = new GeoCoordinateWatcher(GeoPositionAccuracy.High);

            _geoWatcher.StatusChanged += (sender, e) => UpdateStatus();
            _geoWatcher.PositionChanged += GeoWatcherPositionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value determating compass sensor availability.
        /// </summary>
        public static bool IsCompassSupported
        {
            get
            {
                // Any exception from the platform check is treated as no compass.
                try
                {
                    return Compass.IsSupported;
                }
                catch
                {
                    return false;
                }
            }
        }

        private Compass Compass
        {
            get
            {
                if (CompassMode == CompassType.Physical && _compass == null)
                {
                    _compass = new Compass();
                    _compass.CurrentValueChanged += CompassCurrentValueChanged;
                }
                else if (CompassMode == CompassType.Directional && _compass != null)
                {
                    _compass.CurrentValueChanged -= CompassCurrentValueChanged;
                    _compass = null;
                }

                return _compass;
            }
        }

        /// <summary>
        /// The mode is derived from whether a compass instance exists. Setting Physical creates one
        /// and subscribes to its readings without starting it, since Start does that; setting
        /// Directional unsubscribes, stops and drops it.
        /// </summary>
        public CompassType CompassMode
        {
            get
            {
                return _compass == null ? CompassType.Directional : CompassType.Physical;
            }
            set
            {
                switch (value)
                {
                    case CompassType.Physical:
                        if (_compass == null)
                        {
                            _compass = new Compass();
                            _compass.CurrentValueChanged += CompassCurrentValueChanged;
                        }
                        break;
                    case CompassType.Directional:
                        if (_compass != null)
                        {
                            _compass.CurrentValueChanged -= CompassCurrentValueChanged;
                            _compass.Stop();
                            _compass = null;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// Gets the current compass reading.
        /// </summary>
        public CompassReading CurrentCompassReading { get; private set; }

        /// <summary>
        /// Gets the current position.
        /// </summary>
        public GeoPosition<GeoCoordinate> CurrentPosition { get; private set; }

        #endregion

        #region Public Methods and Operators

        public event EventHandler StateChanged;
        public event EventHandler CoordinateChanged;

        /// <summary>
        /// Returns the buffer's value at the current time, or (0, 0) when disabled or empty, and
        /// drives the return glide on the way.
        /// </summary>
        public GeoCoordinate GetCurrentLocation()
        {
            lock (_points)
            {
                if (CurrentState == State.Disabled || _points.Count == 0)
                {
                    return new GeoCoordinate(0, 0);
                }


                var currentTime = DateTime.Now;
                // Drift check: more than 2 seconds past the newest fix and the extrapolation more
                // than 0.1 m away from it. The rebuild passes now as the time, so the glide starts
                // from the currently shown point and reaches the fix 1.5 s later.
                if (!_isReturning && currentTime - _points.Last().Timestamp > TimeSpan.FromSeconds(2)
                    && GetCurrentGeoCoordinate(currentTime).GetDistanceTo(_points.Last().Location) > .1)
                {
                    _isReturning = true;
                    CorrectPointBuffer(_points.Last(), currentTime);
                }
                else if (_isReturning && currentTime >= _points.Last().Timestamp)
                {
                    _isReturning = false;
                    var curPos = _points.Last();
                    // Restamping the fix to now makes the rebuilt flat buffer end at the current
                    // time, so IsPredicting comes out false right after.
                    curPos.Timestamp = currentTime;
                    _points.Clear();
                    FillPoints(curPos);
                }
                this.IsPredicting = currentTime > _points.Last().Timestamp;

                return GetCurrentGeoCoordinate(currentTime);
            }
        }

        #region Course

        /// <summary>
        /// Gets the accuracy of the current position.
        /// </summary>
        public double Accuracy
        {
            get
            {
                // Half the reported horizontal accuracy plus one; an accuracy of 20 m gives 11.
                return _geoWatcher.Position.Location.HorizontalAccuracy/2.0 + 1.0;
            }
        }

        /// <summary>
        /// No sensor events drive the heading in Directional mode, so each read recomputes it
        /// first. The displayed value then eases toward _appliedCource with weight 0.25*(gap/4)^2,
        /// clamped to 0.05..1. A gap of 8 degrees or more jumps at once, 4 degrees moves a quarter
        /// of the way and 1 degree moves 5 percent.
        /// </summary>
        public double Course
        {
            get
            {
                lock (_points)
                {
                    if (CompassMode == CompassType.Directional)
                        UpdateCource();


                    // Shift by a full turn when needed so the blend goes the short way; 350
                    // heading toward 10 becomes -10 toward 10.
                    _displayedCource = CoerceCource(_displayedCource, _appliedCource);
                    double valueWeight = 0.25 * Math.Pow(Math.Abs(_displayedCource - _appliedCource) / 4.0, 2);

                    if (valueWeight > 1)
                        valueWeight = 1;
                    else if (valueWeight < .05)
                        valueWeight = .05;

                    _displayedCource = WeightedAdd(_displayedCource, _appliedCource, valueWeight);

                    var result = _displayedCource;

                    // Only the returned copy is wrapped into 0 to 360; _displayedCource itself
                    // stays unwrapped.
                    if (result >= 360)
                        result -= 360;
                    else if (result < 0)
                        result += 360;

                    return result;
                }
            }
        }

        /// <summary>
        /// Linear blend where weight 0 keeps srcValue and weight 1 returns value; 10 toward 20 at
        /// 0.25 gives 12.5.
        /// </summary>
        private static double WeightedAdd(double srcValue, double value, double valueWeight)
        {
            if (valueWeight < 0 || valueWeight > 1)
                throw new ArgumentOutOfRangeException("valueWeight");

            return srcValue * (1.0 - valueWeight) + value * valueWeight;
        }

        /// <summary>
        /// Moves cource by one full turn when it is more than 180 degrees from hostCource, so the
        /// two can be blended the short way. A single shift is enough only when they are less than
        /// 540 degrees apart.
        /// </summary>
        private static double CoerceCource(double cource, double hostCource)
        {
            if (hostCource - cource > 180)
                cource += 360;
            else if (cource - hostCource > 180)
                cource -= 360;
            return cource;
        }

        /// <summary>
        /// Evaluates a natural cubic spline through the samples at z, with Key as x in ascending
        /// order and Value as y. Second derivatives at the interior knots are solved in place into
        /// b, and b[0] and the last b stay 0 as the natural end condition. With two samples no
        /// system is built and the result is straight-line interpolation; with fewer samples it
        /// returns 0.
        /// </summary>
        private double SpLine(List<KeyValuePair<double, double>> knownSamples, double z)
        {
            if (knownSamples.Count > 1)
            {
                var b = new double[knownSamples.Count];
                var h = new double[knownSamples.Count];
                for (int i = 1; i <= knownSamples.Count - 1; i++)
                {
                    h[i] = knownSamples[i].Key - knownSamples[i - 1].Key;
                }
                if (knownSamples.Count > 2)
                {
                    var sub = new double[knownSamples.Count - 1];
                    var diag = new double[knownSamples.Count - 1];
                    var sup = new double[knownSamples.Count - 1];
                    for (int i = 1; i <= knownSamples.Count - 2; i++)
                    {
                        diag[i] = (h[i] + h[i + 1]) / 3.0;
                        sup[i] = h[i + 1] / 6.0;
                        sub[i] = h[i] / 6.0;
                        b[i] = (knownSamples[i + 1].Value - knownSamples[i].Value) / h[i + 1] - (knownSamples[i].Value - knownSamples[i - 1].Value) / h[i];
                    }
                    SolveTridiag(sub, diag, sup, ref b, knownSamples.Count - 2);
                }
                //       Find the interval containing the given point.
                var maxx = 0.0;
                int j = 0;
                for (int i = 0; i < knownSamples.Count; i++)
                {
                    if (knownSamples[i].Key < z)
                    {
                        if (knownSamples[i].Key > maxx)
                        {
                            maxx = knownSamples[i].Key;
                            j = i + 1;
                        }
                    }
                }

                //       Evaluate the spline.
                var dx = z - maxx;
                var hs = h[j] - dx;
                // This is linear interpolation between the interval's end values plus cubic
                // corrections weighted by the second derivatives b[j-1] and b[j]. dx is the
                // distance from the left knot and hs the distance to the right knot.
                var cubicSpline = ((-b[j - 1] / 6 * (hs + h[j]) * dx + knownSamples[j - 1].Value) * hs + (-b[j] / 6 * (dx + h[j]) * hs + knownSamples[j].Value) * dx) / h[j];

                return cubicSpline;
            }
            return 0;
        }

        #endregion

        #region Status

        /// <summary>
        /// Gets the current sensor state.
        /// </summary>
        public State CurrentState
        {
            get
            {
                return _currentState;
            }

            // PropertyChanged is raised only on a real change; SetState adds StateChanged on top
            // of it.
            private set
            {
                if (_currentState == value)
                    return;

                _currentState = value;
                this.OnPropertyChanged("CurrentState");
            }
        }
        #endregion

        #region  Predictions

        /// <summary>
        /// Refreshed by each GetCurrentLocation call. It is true when the returned position is
        /// extrapolated past the newest buffered time.
        /// </summary>
        public bool IsPredicting { get; private set; }

        #endregion

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Eventhandling
        /// <summary>
        /// Thomas algorithm for a tridiagonal system using 1-based indices 1..n. The forward pass
        /// turns sub into elimination multipliers and updates diag and b, and the backward pass
        /// leaves the solution in b. The coefficient arrays are overwritten, index 0 is never
        /// touched, and no diag entry may become zero.
        /// </summary>
        private void SolveTridiag(double[] sub, double[] diag, double[] sup, ref double[] b, int n)
        {
            var i = 2;
            while (i <= n)
            {
                sub[i] = sub[i] / diag[i - 1];

                diag[i] = diag[i] - sub[i] * sup[i - 1];

                b[i] = b[i] - sub[i] * b[i - 1];

                i = i + 1;
            }

            b[n] = b[n] / diag[n];
            i = n - 1;
            while (i >= 1)
            {
                b[i] = (b[i] - sup[i] * b[i + 1]) / diag[i];
                i = i - 1;
            }
        }

        /// <summary>
        /// Stores the reading and reruns heading smoothing under the buffer lock; an exception is
        /// swallowed and leaves the previous heading in place.
        /// </summary>
        private void CompassCurrentValueChanged(object sender, SensorReadingEventArgs<CompassReading> e)
        {
            try
            {
                lock (_points)
                {
                    this.CurrentCompassReading = e.SensorReading;
                    this.UpdateCource();
                }
            }
            catch { }
        }

        /// <summary>
        /// The first fix is always taken, and later fixes within 0.1 m of CurrentPosition are
        /// dropped. Otherwise the buffer is updated before CurrentPosition changes, and
        /// CoordinateChanged is raised while the lock is still held.
        /// </summary>
        private void GeoWatcherPositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            try
            {

                lock (_points)
                {
                    if (CurrentPosition != null && Math.Abs(e.Position.Location.GetDistanceTo(CurrentPosition.Location)) < .1)
                        return;

                    this.UpdateLocation(e.Position);
                    CurrentPosition = e.Position;
                    OnCoordinateChanged();
                }
            }
            catch { }

        }

        /// <summary>
        /// Set on each Directional update to the averaged point's movement and its gap to the
        /// current location, one value per line.
        /// </summary>
        public string DebugString { get; private set; }
        private void UpdateCource()
        {
            double cource = _cource;

            // This call also refreshes IsPredicting and _isReturning, which the checks below read.
            // It takes the _points lock again, which C# lock allows on the same thread.
            var currentLocation = GetCurrentLocation();

            // Directional heading is only derived from interpolated positions, never from
            // extrapolation or a return glide.
            if (CompassMode == CompassType.Directional && !_isReturning && !IsPredicting)
            {
                if (CurrentState != State.Normal)
                    return;
                if (_collectedPoint == null)
                    _collectedPoint = new GeoCoordinate(currentLocation.Latitude, currentLocation.Longitude);
                else
                {
                    if (!_isReturning && !IsPredicting)
                    {
                        // Each call moves the average 1 percent of the way, so it trails the real
                        // position; 100 m behind, it closes 1 m per call.
                        _collectedPoint.Latitude = WeightedAdd(_collectedPoint.Latitude, currentLocation.Latitude, .01);
                        _collectedPoint.Longitude = WeightedAdd(_collectedPoint.Longitude, currentLocation.Longitude, .01);
                    }
                }

                var distanceBetweenLast = _collectedPoint.GetDistanceTo(_previousPoint ?? _collectedPoint);
                var distance = _collectedPoint.GetDistanceTo(currentLocation);
                DebugString = string.Format("{0}{2}{1}", distanceBetweenLast, distance, Environment.NewLine);

                // If the average barely moved or the device is within 1 m of it, cource keeps the
                // previous _cource and the smoothing below sees no change.
                if (!_isReturning && !IsPredicting && _previousPoint != null && distanceBetweenLast > .02 && distance > 1)
                    cource = Utils.GpsUtils.VectorToCourse(_collectedPoint, currentLocation);

                _previousPoint = new GeoCoordinate(_collectedPoint.Latitude,_collectedPoint.Longitude);
            }
            else if (CompassMode == CompassType.Physical)
            {
                // Prefers the compass TrueHeading when its data is valid, falls back to the GPS
                // course only in State.Normal, and otherwise yields NaN, which leaves all heading
                // state unchanged.
                cource = (CompassMode == CompassType.Physical && Compass.IsDataValid) ? Compass.CurrentValue.TrueHeading : ((CurrentState != State.Normal) ? Double.NaN : CurrentPosition.Location.Course);
            }

            if (Double.IsNaN(cource))
                return;

            _cource = CoerceCource(_cource, cource);

            // The weight 0.05*(gap/20)^2 is clamped to 0.035..0.5. A 40 degree gap blends 20
            // percent, 20 degrees blends 5 percent, 10 degrees hits the 3.5 percent floor, and the
            // cap is reached near 63 degrees.
            var valueWeight = .05*Math.Pow(Math.Abs(_cource - cource)/20, 2);

            if (valueWeight > 0.5)
                valueWeight = 0.5;
            else if (valueWeight < .035)
                valueWeight = .035;


            _cource = WeightedAdd(_cource, cource, valueWeight);

            // Hysteresis: _appliedCource jumps to _cource only when the two differ by more than 2
            // degrees, compared the short way, so smaller wobble never reaches Course.
            if (Math.Abs(CoerceCource(_appliedCource, _cource) - _cource) > 2)
                _appliedCource = _cource;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks run in priority order: the app's location setting off, the watcher disabled, the
        /// watcher without data, accuracy worse than RequiredAccuracy meters, and otherwise Normal.
        /// Any exception leaves the state as it was.
        /// </summary>
        private void UpdateStatus()
        {
            try
            {
                if (!Properties.AppSettings.Current.EnableLocationServices)
                {
                    SetState(State.Disabled);
                    return;
                }

                if (_geoWatcher.Status == GeoPositionStatus.Disabled)
                {
                    SetState(State.Disabled);
                    return;
                }

                if (_geoWatcher.Status == GeoPositionStatus.Initializing || _geoWatcher.Status == GeoPositionStatus.NoData)
                {
                    SetState(State.Initializing);
                    return;
                }

                if (_geoWatcher.Position.Location.HorizontalAccuracy > RequiredAccuracy)
                {
                    SetState(State.LowAccuracy);
                    return;
                }

                SetState(State.Normal);
            }
            catch { }
        }

        /// <summary>
        /// StateChanged fires only on an actual change, after the CurrentState setter has raised
        /// PropertyChanged.
        /// </summary>
        private void SetState(State newState)
        {
            if (CurrentState != newState)
            {
                CurrentState = newState;
                this.OnStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pads the front of the buffer up to PolyPoints with copies of position's location. Each
        /// copy is stamped one second before the current first point, or at position's own time
        /// when the buffer is empty. Starting from empty this gives times t-2, t-1 and t at one
        /// location, so the interpolation stays constant until CorrectPointBuffer adds movement.
        /// </summary>
        private void FillPoints(GeoPosition<GeoCoordinate> position)
        {
            int count = _points.Count;
            for (int i = 0; i < PolyPoints - count; i++)
            {
                var time = _points.Count > 0
                        ? _points.First().Timestamp - TimeSpan.FromSeconds(1.0)
                        : position.Timestamp.LocalDateTime;

                _points.AddFirst(new GeoPosition<GeoCoordinate>(time, position.Location));
            }
        }

        /// <summary>
        /// Fixes are ignored while Disabled or Unknown. A fix more than RequiredAccuracy meters
        /// from the newest point counts as a jump: the buffer is cleared and the fix restamped to
        /// now, so padding builds a fresh flat buffer instead of a curve through the far point. Any
        /// return glide is cancelled because the new fix replaces its target.
        /// </summary>
        private void UpdateLocation(GeoPosition<GeoCoordinate> position)
        {
            if (CurrentState == State.Disabled || CurrentState == State.Unknown)
                return;


            if (_points.Count > 0 && position.Location.GetDistanceTo(_points.Last().Location) > RequiredAccuracy)
            {
                _points.Clear();
                position.Timestamp = DateTime.Now;
            }

            FillPoints(position);

            this.CorrectPointBuffer(position);

            _isReturning = false;
        }

        /// <summary>
        /// Rebuilds the buffer so the interpolation continues from its value at time (default now)
        /// and reaches position 1.5 seconds later. At least three points must be present, because
        /// two are removed and the rest are walked. For example, [a, b, c] with time past c keeps c
        /// and becomes [c at t-1.5, predicted at t, position at t+1.5]; with time before c it keeps
        /// b.
        /// </summary>
        private void CorrectPointBuffer(GeoPosition<GeoCoordinate> position, DateTime? positionTime = null)
        {
            DateTime time = positionTime ?? DateTime.Now;
            // Computed before any removal so it matches the curve currently being shown.
            var first = this.GetCurrentGeoCoordinate(time);
            var removeTime = _points.Last.Value.Timestamp.LocalDateTime;
            _points.RemoveFirst();
            if (time > removeTime)
            {
                _points.RemoveFirst();
            }
            else
            {
                _points.RemoveLast();
            }

            var node = _points.Last;
            var i = 1;
            // The kept point is restamped to 1.5 s before time, giving even 1.5 s spacing with the
            // two points added below.
            do
            {
                node.Value.Timestamp = time - TimeSpan.FromSeconds(i++ * 1.5);
                node = node.Previous;
            } while (node != null);
            _points.AddLast(new GeoPosition<GeoCoordinate>(time, first));
            _points.AddLast(new GeoPosition<GeoCoordinate>(time + TimeSpan.FromSeconds(1.5), position.Location));
        }

        /// <summary>
        /// Newton interpolation in time over the buffer, with times measured in milliseconds. The
        /// first loop builds divided differences in place, so diffs[i] holds the difference over
        /// points i..last: diffs[0] is the highest order and the last entry is the newest location.
        /// The second loop evaluates in Horner form from the newest node; for three points the
        /// result is f2 + f12*(t-t2) + f012*(t-t1)*(t-t2).
        /// </summary>
        private GeoCoordinate GetCurrentGeoCoordinate(DateTime desiredTime)
        {
            var points = _points.ToArray();
            var diffs = _points.Select(coordinate => new GeoCoordinate(coordinate.Location.Latitude, coordinate.Location.Longitude)).ToArray();
            // Ascending i reads diffs[i + 1] before it is overwritten at this level, so no second
            // array is needed.
            for (int k = 1; k < _points.Count; k++)
            {
                for (int i = 0; i < _points.Count - k; i++)
                {
                    double interval = (points[i+k].Timestamp.LocalDateTime - points[i].Timestamp.LocalDateTime).TotalMilliseconds;
                    diffs[i].Latitude = (diffs[i + 1].Latitude - diffs[i].Latitude) / interval;
                    diffs[i].Longitude = (diffs[i + 1].Longitude - diffs[i].Longitude) / interval;
                }
            }
            
            var firstCoordinate = _points.First();
            var firstDiff = diffs.First();

            var curCoordinate = new GeoCoordinate(firstDiff.Latitude, firstDiff.Longitude);
            for (int i = 1; i < points.Length; i++)
            {
                var l =
                    (desiredTime - firstCoordinate.Timestamp.LocalDateTime).TotalMilliseconds -
                    (points[i].Timestamp.LocalDateTime -
                    points.First().Timestamp.LocalDateTime).TotalMilliseconds;

                var lat = curCoordinate.Latitude * l + diffs[i].Latitude;
                var lon = curCoordinate.Longitude * l + diffs[i].Longitude;
                // A step that would leave the valid latitude or longitude range is skipped, and
                // the previous partial value is kept.
                if (!(Math.Abs(lat) > 90) && !(Math.Abs(lon) > 180))
                {
                    curCoordinate.Latitude = lat;
                    curCoordinate.Longitude = lon;
                }
            }
            return curCoordinate;
        }

        public double SensorCource
        {
            get
            {
                // Raw compass heading in Physical mode, with no validity check or smoothing; 0 in
                // Directional mode.
                return CompassMode == CompassType.Physical
                    ? Compass.CurrentValue.TrueHeading
                    : 0;
            }
        }

        /// <summary>
        /// Starts the watcher and, in Physical mode only, the compass. The buffer is reset to a
        /// flat one at the last known position so interpolation does not continue from old
        /// timestamps. With no known position it stays empty, and GetCurrentLocation returns (0, 0)
        /// until a fix is accepted.
        /// </summary>
        public void Start(bool startGps = true, bool startCompass = true)
        {
            if (startGps)
                _geoWatcher.Start();
            if (Compass != null && startCompass)
                Compass.Start();

            lock (_points)
            {
                _points.Clear();
                if (CurrentPosition != null)
                    FillPoints(CurrentPosition);
            }
        }

        public void Stop(bool stopGps = true, bool stopCompass = true)
        {
            // Stopping leaves the buffer as it is; Start resets it.
            if (stopGps)
                _geoWatcher.Stop();
            if (Compass != null && stopCompass)
                Compass.Stop();
        }

        #endregion

        #region Enums

        /// <summary>
        /// Physical takes the heading from the compass sensor; Directional derives it from the
        /// direction of travel.
        /// </summary>
        public enum CompassType
        {
            Physical, Directional
        }

        /// <summary>
        /// Unknown is the field's default value, and UpdateLocation ignores fixes until
        /// UpdateStatus moves the state past it.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// Current state is unknown.
            /// </summary>
            Unknown,

            /// <summary>
            /// Location services is disabled.
            /// </summary>
            Disabled,

            /// <summary>
            /// Location sensor is initializing.
            /// </summary>
            Initializing,

            /// <summary>
            /// Location sensor has low accuracy data.
            /// </summary>
            LowAccuracy,

            /// <summary>
            /// Radar is running normally.
            /// </summary>
            Normal
        }
        #endregion

        #region  Notification methods

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">
        /// The property that's value has changed.
        /// </param>
        private void OnPropertyChanged(string propertyName)
        {
            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Update()
        {
            // Reruns the status checks on demand; otherwise only watcher status events trigger
            // them.
            UpdateStatus();
        }

        private void OnStateChanged(EventArgs e)
        {
            var handler = StateChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Handlers run on the caller's thread; GeoWatcherPositionChanged calls this while holding
        /// the _points lock.
        /// </summary>
        public void OnCoordinateChanged()
        {
            EventHandler handler = CoordinateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion
    }
}
