/*
 * Draws a rotating radar view of selected targets and the recorded track onto one bitmap, and
 * switches to an augmented-reality camera view when the device is tilted up. Draw is called from
 * outside once the control has loaded: it clears the bitmap, draws the track as colored bands and
 * dots, then blits target icons and distance labels on top. Positions go from latitude and
 * longitude to meters, then to pixels by the ratio of the inner ring's pixel radius to the radar
 * radius in meters, then through the compass rotation. Pinch, tap and hold gestures change that
 * radius, and changes to Targets are copied into the AR display's items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Device.Location;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using GART.Data;
using Microsoft.Phone.Controls;
using Radar.DataObjects;
using Radar.Properties;
using Radar.Utils;

namespace Radar.UserControls
{
    public partial class RadarPanelControl : UserControl
    {
        /// <summary>
        /// Used twice: as the pixel size of each cached target icon, and as the half-width of the
        /// square around the centre that accepts taps and holds.
        /// </summary>
        private const int TapArea = 30;
        private const double MaxRadiusMeters = 10000;
        private const double MinRadiusMeters = 10;
        private const double DefaulRadiusMeters = 100;
        /// <summary>
        /// A vertex more than this far from the previous track point gets longDistance set, and
        /// bands touching it are drawn semi-transparent.
        /// </summary>
        private const double MaxDistanceBetweenPointsInMeters = 50;

        /// <summary>
        /// One screen vertex of a track segment, in bitmap pixels after rotation, with the id of
        /// the track point it came from.
        /// </summary>
        private class PathVertex
        {
            public int id;
            public int x;
            public int y;
            public Color color;
            /// <summary>
            /// Set when the gap to the previous track point exceeds
            /// MaxDistanceBetweenPointsInMeters.
            /// </summary>
            public bool longDistance;
            /// <summary>
            /// Set when the vertex was moved onto the inner ring because the segment crossed the
            /// radar's edge; such vertices get no dot.
            /// </summary>
            public bool edgePoint;
        }

        public RadarPanelControl()
        {
            InitializeComponent();
        }

        public ObservableCollection<RadarTarget> Targets { get; set; }

        /// <summary>
        /// Pixel radius onto which RadarRadiusInMeters is mapped; OuterRadius is used as the pixel
        /// offset of the radar centre.
        /// </summary>
        private double InnerRadius { get { return InnerRadiusEllipse.ActualWidth/2; } }
        private double OuterRadius { get { return OuterRadiusEllipse.ActualWidth / 2; } }

        /// <summary>
        /// Pinch, tap and reset always set both fields to the same value, so distance labels appear
        /// exactly for targets beyond the radar radius.
        /// </summary>
        private double RadarRadiusInMeters = DefaulRadiusMeters;
        private double ShowDistanceThresholdInMeters = DefaulRadiusMeters;
        /// <summary>
        /// Rebuilt on every UpdatePath call; each inner list is a run of vertices joined by bands.
        /// </summary>
        private readonly List<List<PathVertex>> Paths = new List<List<PathVertex>>();

        /// <summary>
        /// The compass grid's rotation, reused to rotate every drawn point so icons and track turn
        /// together with the compass.
        /// </summary>
        private RotateTransform CourseTransform
        {
            get { return GridCompass.RenderTransform as RotateTransform; }
            set { GridCompass.RenderTransform = value; }
        }

        public double Course { get; set; }
        public GeoCoordinate Location { get; set; }

        /// <summary>
        /// Icon bitmaps cached by target name, so an icon is loaded and rendered only the first
        /// time its name is seen.
        /// </summary>
        private readonly Dictionary<String, WriteableBitmap> targetImages = new Dictionary<string, WriteableBitmap>();
        /// <summary>
        /// Dot bitmaps cached by color; track colors vary with temperature, so this holds one entry
        /// per distinct color.
        /// </summary>
        private readonly Dictionary<Color, WriteableBitmap> coloredPointsImages = new Dictionary<Color, WriteableBitmap>();
        /// <summary>
        /// Radius at the start of the current pinch, or -1 when no pinch is in progress; a positive
        /// value also turns the radius text to the accent color.
        /// </summary>
        private double PinchStartedValue = -1;

        private readonly SolidColorBrush AccentColor = (SolidColorBrush)Application.Current.Resources["PhoneAccentBrush"];
        private readonly SolidColorBrush BackColor = (SolidColorBrush)Application.Current.Resources["PhoneBackgroundBrush"];
        private readonly SolidColorBrush SubtleColor = (SolidColorBrush)Application.Current.Resources["PhoneSubtleBrush"];
        private readonly FontFamily LabelFontFamily = (FontFamily)Application.Current.Resources["PhoneFontFamilyNormal"];
        private readonly double LabelFontSize = (double)Application.Current.Resources["PhoneFontSizeNormal"];

        private WriteableBitmap bmp;
        private TextBlock label;

        /// <summary>
        /// Radius that a tap swaps back to; pinching does not change it.
        /// </summary>
        private double prevRadius = DefaulRadiusMeters;

        /// <summary>
        /// Targets must be assigned before the control loads, since its CollectionChanged event is
        /// subscribed here.
        /// </summary>
        private void RadarPanelControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Square bitmap whose side is the grid's width; Draw paints everything into it.
            bmp = new WriteableBitmap((int)GridRoot.ActualWidth, (int)GridRoot.ActualWidth);
            PointsImage.Source = bmp;

            label = new TextBlock();
            label.FontFamily = LabelFontFamily;
            label.FontSize = LabelFontSize;

            // Rotation is centred on the grid's centre so that turning the radar keeps its middle
            // fixed.
            CourseTransform = new RotateTransform {CenterX = GridRoot.ActualWidth/2, CenterY = GridRoot.ActualHeight/2};

            Targets.CollectionChanged += TargetsOnCollectionChanged;

            // Existing targets are copied into the AR display only when a compass is present;
            // later collection changes are copied regardless.
            if (RadarSensors.IsCompassSupported)
            {
                UpdateARTargets(null, Targets);
                ARDisplay.StartServices();
            }
            else if (ARDisplay.ServicesRunning)
            {
                ARDisplay.StopServices();
            }

            UpdateRadiusState();
        }

        /// <summary>
        /// Converts the change lists to RadarTarget lists; a Reset, as raised by Clear, carries no
        /// item lists, so nothing is added or removed then.
        /// </summary>
        private void TargetsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateARTargets(e.OldItems != null ? e.OldItems.OfType<RadarTarget>().ToList() : null,
                            e.NewItems != null ? e.NewItems.OfType<RadarTarget>().ToList() : null);
        }

        private void UpdateARTargets(ICollection<RadarTarget> oldTargets, ICollection<RadarTarget> newTargets)
        {
            if (oldTargets != null && oldTargets.Count > 0)
            {
                foreach (var t in oldTargets)
                {
                    // Items are matched by reference to the target stored in Content, and only the
                    // first match is removed.
                    ARDisplay.ARItems.Remove(ARDisplay.ARItems.FirstOrDefault(item => item.Content == t));
                }
            }
            if (newTargets != null && newTargets.Count > 0)
            {
                foreach (var t in newTargets)
                {
                    ARDisplay.ARItems.Add(new ARItem { Content = t, GeoLocation = new GeoCoordinate(t.Latitude, t.Longitude) });
                }
            }                
        }

        /// <summary>
        /// Does nothing until Location is set. Tilting past a pitch of 1 hands over to the AR view;
        /// otherwise the radar bitmap is redrawn.
        /// </summary>
        public void Draw()
        {
            if (Location == null)
            {
                return;
            }

            // When AR is turned off in settings, nothing is drawn in this branch and the bitmap
            // keeps its last frame.
            if (ARDisplay.Pitch > 1)
            {
                if (AppSettings.Current.AREnabled)
                {
                    // The switch into AR runs once per transition: the radar overlays are hidden,
                    // the camera starts and any running animation is stopped before ShowAR begins.
                    if (!_arMode)
                    {
                        ARDisplay.Opacity = 0;
                        RadiusTextBlock.Visibility = Visibility.Collapsed;
                        CentralPoint.Visibility = Visibility.Collapsed;
                        ARDisplay.CameraEnabled = true;
                        _arMode = true;
                        if (_activeStoryboard != null)
                        {
                            _activeStoryboard.Stop();
                        }
                        _activeStoryboard = (Storyboard)Resources["ShowAR"];
                        _activeStoryboard.Begin();
                    }
                    UpdateAR();
                }
            }
            else
            {
                RadiusTextBlock.Visibility = Visibility.Visible;
                CentralPoint.Visibility = Visibility.Visible;
                // Coming back from AR, the compass is made transparent and faded in by
                // ShowCompass; the camera is turned off when that animation completes.
                if (_arMode)
                {
                    GridCompass.Opacity = 0;
                    _arMode = false;
                    if (_activeStoryboard != null)
                    {
                        _activeStoryboard.Stop();
                    }
                    _activeStoryboard = (Storyboard) Resources["ShowCompass"];
                    _activeStoryboard.Begin();
                }

                // A course of zero or less leaves the previous rotation angle in place.
                if (Course > 0)
                {
                    CourseTransform.Angle = -Course;
                }
                AccurancyInfo.Text = "Δ" + " " + UnitsConverter.MetersToUnitsStr(RadarSensors.Current.Accuracy);
                AccurancyInfo.Foreground = RadarSensors.Current.CurrentState == RadarSensors.State.Normal ? AccentColor : SubtleColor;
                CentralPoint.Fill = RadarSensors.Current.CurrentState == RadarSensors.State.Normal ? AccentColor : SubtleColor;

                // The track is drawn before the targets so icons and labels land on top of it;
                // Invalidate then shows the finished frame.
                bmp.Clear();

                UpdatePath();

                UpdateTargets();

                bmp.Invalidate();
            }
        }

        private void UpdateAR()
        {
            ARDisplay.Location = Location;
            ARDisplay.TravelHeading = Course;
        }

        private bool _arMode;

        /// <summary>
        /// Draws each selected target as its icon, pulled in to the rim when it lies beyond the
        /// radar radius, and, when it is farther than the label threshold, its distance text at 70%
        /// of the way from the centre.
        /// </summary>
        private void UpdateTargets()
        {
            double xInMeters;
            double yInMeters;
            double xAfterCircleInMeters;
            double yAfterCircleInMeters;
            double x;
            double y;
            Point labelPoint;

            foreach (var target in Targets)
            {
                // In trial mode a selected target is deselected once more than 901 seconds have
                // passed since its SetTime, and it is not drawn.
                if (target.IsSelected && App.IsInTrialMode && (DateTime.Now - target.SetTime) > TimeSpan.FromSeconds(901))
                {
                    target.IsSelected = false;
                    continue;
                }

                if (target.IsSelected)
                {
                    AbsToRadarCoordinates(Location, target.Latitude, target.Longitude, out xInMeters, out yInMeters);
                    // Scales the offset so a far target sits on the rim: with a 100 m radius and a
                    // Distance of 300 m, both components are multiplied by 1/3.
                    if (target.Distance > RadarRadiusInMeters)
                    {
                        xInMeters *= RadarRadiusInMeters/target.Distance;
                        yInMeters *= RadarRadiusInMeters/target.Distance;
                    }

                    if (target.Distance > ShowDistanceThresholdInMeters)
                    {
                        // Distance cancels out, leaving 70% of the already clamped offset, so the
                        // label sits between centre and icon.
                        xAfterCircleInMeters = target.Distance*0.7*xInMeters/target.Distance;
                        yAfterCircleInMeters = target.Distance*0.7*yInMeters/target.Distance;

                        // Meters to pixels, then shifted so the radar origin is at (OuterRadius,
                        // OuterRadius): with a 100 m radius and InnerRadius 150, a point 50 m east
                        // lands 75 px right of the centre.
                        xAfterCircleInMeters = xAfterCircleInMeters*InnerRadius/RadarRadiusInMeters;
                        yAfterCircleInMeters = yAfterCircleInMeters*InnerRadius/RadarRadiusInMeters;
                        xAfterCircleInMeters = xAfterCircleInMeters + OuterRadius;
                        yAfterCircleInMeters = yAfterCircleInMeters + OuterRadius;


                        // The label point is rotated with the compass before the 20-pixel shift,
                        // so the text box itself is not rotated.
                        labelPoint = CourseTransform.Transform(new Point(xAfterCircleInMeters, yAfterCircleInMeters));
                        xAfterCircleInMeters = labelPoint.X;
                        yAfterCircleInMeters = labelPoint.Y;

                        xAfterCircleInMeters -= 20;
                        yAfterCircleInMeters -= 20;

                        label.Text = target.DistanceStr;
                        label.Foreground = Foreground;
                        bmp.Render(label, new TranslateTransform { X = xAfterCircleInMeters, Y = yAfterCircleInMeters });
                    }

                    x = xInMeters*InnerRadius/RadarRadiusInMeters;
                    y = yInMeters*InnerRadius/RadarRadiusInMeters;
                    x = x + OuterRadius;
                    y = y + OuterRadius;

                    var point = CourseTransform.Transform(new Point(x, y));
                    x = point.X;
                    y = point.Y;

                    // Icons are rendered once through the Icon element into a TapArea-sized
                    // bitmap; changing a target's icon path needs ClearCash before it shows.
                    if (!targetImages.ContainsKey(target.Name))
                    {
                        Icon.Source = new BitmapImage(new Uri(target.BigIconPath, UriKind.Relative));
                        var iconBitmap = new WriteableBitmap(TapArea, TapArea);
                        iconBitmap.Render(Icon, null);
                        iconBitmap.Invalidate();
                        targetImages.Add(target.Name, iconBitmap);
                    }
                    var tbmp = targetImages[target.Name];

                    // Shifts by half the icon size so the icon is centred on the target's
                    // position.
                    x = x - tbmp.PixelWidth/2;
                    y = y - tbmp.PixelHeight/2;
                    bmp.Blit(new Rect(x, y, tbmp.PixelWidth, tbmp.PixelHeight),
                             tbmp,
                             new Rect(0, 0, tbmp.PixelWidth, tbmp.PixelHeight));
                }
            }
        }

        /// <summary>
        /// Turns the tracker's points, taken in id order, into runs of pixel vertices, clipping
        /// segments that cross the radar edge to the inner ring, and then draws each run as 8-pixel
        /// colored bands with dots at small radii.
        /// </summary>
        private void UpdatePath()
        {
            Paths.Clear();
            if(!AppSettings.Current.ShowTrack)
            {
                return;
            }
            RadarTrackPoint prPoint = null;
            GeoCoordinate prLocation = null;
            double prAbsX = 0;
            double prAbsY = 0;
            // The previous-point values set at the end of the loop are updated for every point,
            // including those outside the radius, so clipping can use an out-of-range predecessor.
            foreach (var point in RadarTracker.Current.TrackPoints.OrderBy((t) => t.Id))
            {
                
                var location = new GeoCoordinate(point.Latitude, point.Longitude);

                double xInMeters;
                double yInMeters;
                AbsToRadarCoordinates(Location, point.Latitude, point.Longitude, out xInMeters, out yInMeters);

                var x = xInMeters*InnerRadius/RadarRadiusInMeters;
                var y = yInMeters*InnerRadius/RadarRadiusInMeters;
                x = x + OuterRadius;
                y = y + OuterRadius;

                var transformedPoint = CourseTransform.Transform(new Point(x, y));
                x = transformedPoint.X;
                y = transformedPoint.Y;

                // d is the distance from here to this point and d2 to the previous one; a segment
                // is kept when either end is inside the radius.
                var d = Location.GetDistanceTo(location);
                var d2 = prLocation != null ? Location.GetDistanceTo(prLocation) : 0;
                if (d < RadarRadiusInMeters || (d2 < RadarRadiusInMeters))
                {
                    Color color;
                    // Temperature 1 gives the accent color. On a black background lower values
                    // fade toward white, on others toward black: for accent red 200 and
                    // temperature 0.25, red becomes 241 on black and 50 otherwise.
                    if (BackColor.Color == Colors.Black)
                    {
                        color = Color.FromArgb(255, (byte) (AccentColor.Color.R + (255 - AccentColor.Color.R)*(1 - point.Temperature)), (byte) (AccentColor.Color.G + (255 - AccentColor.Color.G)*(1 - point.Temperature)), (byte) (AccentColor.Color.B + (255 - AccentColor.Color.B)*(1 - point.Temperature)));
                    }
                    else
                    {
                        color = Color.FromArgb(255, (byte)(AccentColor.Color.R * point.Temperature), (byte)(AccentColor.Color.G * point.Temperature), (byte)(AccentColor.Color.B * point.Temperature));
                    }
                    bool prAbsChanged = false;
                    bool edgePoint = false;
                    // Only a point whose id directly follows the previous one continues the
                    // current run; any gap in ids starts a new run.
                    if (prPoint != null && prPoint.Id + 1 == point.Id)
                    {
                        if (d2 > RadarRadiusInMeters || d > RadarRadiusInMeters)
                        {
                            // Both endpoints are passed relative to the radar centre because the
                            // intersection routine assumes a circle centred at the origin.
                            var points = GetCircleAndLineInterceptionPoints(InnerRadius, x - OuterRadius,
                                                                            y - OuterRadius, prAbsX - OuterRadius, prAbsY - OuterRadius);
                            if (points.Length == 2)
                            {
                                foreach (var interceptionPoint in points)
                                {
                                    var px = interceptionPoint.X + OuterRadius;
                                    var py = interceptionPoint.Y + OuterRadius;

                                    var inBounds = false;

                                    // The four tests cover the four directions a segment can run,
                                    // keeping the intersection that lies strictly between both
                                    // endpoints in x and in y.
                                    if (prAbsX < x && prAbsY < y && x > px && px > prAbsX && y > py && py > prAbsY)
                                    {
                                        inBounds = true;
                                    }
                                    else if (prAbsX > x && prAbsY < y && x < px && px < prAbsX && y > py && py > prAbsY)
                                    {
                                        inBounds = true;
                                    }
                                    else if (prAbsX < x && prAbsY > y && x > px && px > prAbsX && y < py && py < prAbsY)
                                    {
                                        inBounds = true;
                                    }
                                    else if (prAbsX > x && prAbsY > y && x < px && px < prAbsX && y < py && py < prAbsY)
                                    {
                                        inBounds = true;
                                    }
                                    if (inBounds)
                                    {
                                        // The outside end is replaced: the previous point if it
                                        // lay beyond the radius, otherwise the current one.
                                        if (d2 > RadarRadiusInMeters)
                                        {
                                            prAbsX = px;
                                            prAbsY = py;
                                            prAbsChanged = true;
                                        }
                                        else
                                        {
                                            x = px;
                                            y = py;
                                        }

                                        edgePoint = true;
                                        break;
                                    }
                                }
                            }
                            else if (points.Length == 1)
                            {
                                var pointX = points[0].X + OuterRadius;
                                var pointY = points[0].Y + OuterRadius;
                                // The single-point result has NaN coordinates when both endpoints
                                // coincide, because the line's coefficients are all zero and the
                                // formula divides zero by zero.
                                if (!(double.IsNaN(pointX) || double.IsNaN(pointY)))
                                {
                                    if (d2 > RadarRadiusInMeters)
                                    {
                                        prAbsX = pointX;
                                        prAbsY = pointY;
                                        prAbsChanged = true;
                                    }
                                    else
                                    {
                                        x = pointX;
                                        y = pointY;
                                    }

                                    edgePoint = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Also reached for the first point drawn, since prPoint is null then.
                        Paths.Add(new List<PathVertex>());
                    }

                    var lastPath = Paths.LastOrDefault();
                    // Paths can still be empty when the first point inside the radius directly
                    // follows an out-of-range point, as no run was started for it.
                    if (lastPath == null)
                    {
                        lastPath = new List<PathVertex>();
                        Paths.Add(lastPath);
                    }

                    // When the previous end was clipped, this point's vertex takes the clipped rim
                    // position instead of its own.
                    if (!prAbsChanged)
                    {
                        lastPath.Add(new PathVertex {id = point.Id, x = (int) Math.Round(x), y = (int) Math.Round(y), color = color, edgePoint = edgePoint});
                    }
                    else
                    {
                        lastPath.Add(new PathVertex { id = point.Id, x = (int)Math.Round(prAbsX), y = (int)Math.Round(prAbsY), color = color, edgePoint = edgePoint });
                    }

                    if (prLocation != null)
                    {
                        var distanceToPrevious = location.GetDistanceTo(prLocation);
                        // Marks the newest vertex in the current run, which is the one just added
                        // for this point.
                        if (distanceToPrevious > MaxDistanceBetweenPointsInMeters)
                        {
                            var currentPath = Paths.LastOrDefault();
                            if (currentPath != null)
                            {
                                var lastPoint = currentPath.LastOrDefault();
                                if (lastPoint != null)
                                {
                                    lastPoint.longDistance = true;
                                }
                            }

                        }
                    }

                    
                }

                prPoint = point;
                prLocation = location;
                prAbsX = x;
                prAbsY = y;
            }

            foreach (var path in Paths)
            {
                for (var i = 1; i < path.Count; i++)
                {
                    var point1 = path[i - 1];
                    var point2 = path[i];
                    // A band is drawn between two stored vertices when their ids are consecutive
                    // or one of the listed negative-id cases holds.
                    if (point1.id + 1 == point2.id || ((point1.id == -1 && point2.id >= 0) || (point2.id == -1 && point2.id >= 0) || (point2.id == -2)))
                    {
                        var x1 = point1.x;
                        var y1 = point1.y;
                        var x2 = point2.x;
                        var y2 = point2.y;

                        // The band's corners are the endpoints pushed 4 pixels each way along the
                        // unit normal (y2 − y1, x1 − x2) / distance.
                        var distance = System.Math.Sqrt((x1 - x2)*(x1 - x2) + (y1 - y2)*(y1 - y2));
                        // Integer division gives a half-width of 4, so bands are 8 pixels wide.
                        var offset = point1.longDistance ? 8 : 8;
                        var offsetByX = offset/2;
                        var x11 = (int) (x1 + offsetByX*(y2 - y1)/distance);
                        var x21 = (int) (x2 + offsetByX*(y2 - y1)/distance);
                        var y11 = (int) (y1 + offsetByX*(x1 - x2)/distance);
                        var y21 = (int) (y2 + offsetByX*(x1 - x2)/distance);
                        var x12 = (int) (x1 - offsetByX*(y2 - y1)/distance);
                        var x22 = (int) (x2 - offsetByX*(y2 - y1)/distance);
                        var y12 = (int) (y1 - offsetByX*(x1 - x2)/distance);
                        var y22 = (int) (y2 - offsetByX*(x1 - x2)/distance);
                        // Bands touching a long-distance vertex keep the first vertex's color at
                        // alpha 120.
                        var color = point1.longDistance || point2.longDistance
                                        ? Color.FromArgb(120, point1.color.R, point1.color.G, point1.color.B)
                                        : point1.color;
                        // Zero-length segments are skipped, since the normal divides by the
                        // distance.
                        if (distance > 0)
                        {
                            bmp.FillPolygon(new[] {x11, y11, x21, y21, x22, y22, x12, y12, x11, y11}, color);
                            bmp.DrawLineAa(x11, y11, x21, y21, color);
                            bmp.DrawLineAa(x12, y12, x22, y22, color);
                        }


                        //coloredPoints
                        if (!coloredPointsImages.ContainsKey(point1.color))
                        {
                            // A 20-pixel dot in the vertex color with a 4-pixel background-colored
                            // ring, rendered once per color.
                            var ellipse = new Ellipse {Width = 20, Height = 20, Fill = new SolidColorBrush(point1.color), StrokeThickness = 4, Stroke = BackColor, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round};
                            var ellipseBitmap = new WriteableBitmap(20, 20);
                            ellipseBitmap.Render(ellipse, null);
                            ellipseBitmap.Invalidate();
                            coloredPointsImages.Add(point1.color, ellipseBitmap);
                        }
                        var pointBitmap = coloredPointsImages[point1.color];
                        // Dots appear only below a 200 m radius and never on clipped rim vertices;
                        // only the first vertex of each pair gets one, so a run's last vertex has
                        // no dot.
                        if (RadarRadiusInMeters < 200 && !point1.edgePoint)
                        {
                            bmp.Blit(new Rect(point1.x - 10, point1.y - 10, pointBitmap.PixelWidth, pointBitmap.PixelHeight),
                                     pointBitmap,
                                     new Rect(0, 0, pointBitmap.PixelWidth, pointBitmap.PixelHeight));
                        }


                        if (RadarRadiusInMeters < 200 && !point1.edgePoint)
                        {
                            bmp.Blit(new Rect(point1.x - 10, point1.y - 10, pointBitmap.PixelWidth, pointBitmap.PixelHeight),
                                     pointBitmap,
                                     new Rect(0, 0, pointBitmap.PixelWidth, pointBitmap.PixelHeight));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the infinite line through the two points as a·x + b·y + c = 0 and intersects it
        /// with a circle of radius r at the origin, returning zero, one or two points; callers
        /// decide which lie on the segment.
        /// </summary>
        private static Point[] GetCircleAndLineInterceptionPoints(double r, double x1, double y1, double x2, double y2)
        {
            var a = (y1 - y2);
            var b = (x2 - x1);
            var c = (x1*y2 - x2*y1);
            // (xp, yp) is the foot of the perpendicular from the origin to the line, at distance
            // |c| / √(a² + b²).
            var xp = -a*c/(a*a + b*b);
            var yp = -b*c/(a*a + b*b);

            // No intersection when that distance exceeds r; the small tolerance lets an
            // almost-touching line fall into the tangent case.
            if (c*c > r*r*(a*a + b*b) + 0.00001)
            {
                return new Point[0];
            }

            if (Math.Abs(c*c - r*r*(a*a + b*b)) < 0.00001)
            {
                return new[] {new Point(xp, yp)};
            }

            // d is the squared half-chord. For r = 5 and the line through (−10, 3) and (10, 3): a
            // = 0, b = 20, c = −60, the foot is (0, 3), d = 16, mult = 0.2, giving (4, 3) and (−4,
            // 3).
            var d = r*r - c*c/(a*a + b*b);
            var mult = System.Math.Sqrt(d/(a*a + b*b));
            var ax = xp + b*mult;
            var ay = yp - a*mult;
            var bx = xp - b*mult;
            var by = yp + a*mult;

            return new[] {new Point(ax, ay), new Point(bx, by)};
        }

        /// <summary>
        /// Flat approximation around the current location: degree differences are multiplied by the
        /// measured length of one degree there, about 111 km near the equator, with y growing
        /// southward so north points up on screen.
        /// </summary>
        private void AbsToRadarCoordinates(GeoCoordinate currentLocation, double latitude, double longitude, out double xInMeters, out double yInMeters)
        {
            var dx = longitude - currentLocation.Longitude;
            var dy = currentLocation.Latitude - latitude;

            // Meters per degree of longitude shrink with latitude, so both scales are measured
            // from the current position on every call.
            var x = currentLocation.GetDistanceTo(new GeoCoordinate(currentLocation.Latitude, currentLocation.Longitude + 1));
            var y = currentLocation.GetDistanceTo(new GeoCoordinate(currentLocation.Latitude + 1, currentLocation.Longitude));

            xInMeters = dx*x;
            yInMeters = dy*y;
        }

        /// <summary>
        /// The radius is shown in user units and highlighted while a pinch is running.
        /// </summary>
        private void UpdateRadiusState()
        {
            RadiusTextBlock.Text = "R" + " " + UnitsConverter.MetersToUnitsStr(RadarRadiusInMeters);
            RadiusTextBlock.Foreground = PinchStartedValue > 0 ? AccentColor : SubtleColor;
        }

        /// <summary>
        /// The new radius is the radius at pinch start divided by the finger spread ratio, so
        /// spreading zooms in: 100 m at ratio 0.5 becomes 200 m, and results are clamped to
        /// 10–10000 m.
        /// </summary>
        private void GestureListener_PinchDelta(object sender, PinchGestureEventArgs e)
        {
            // Ratios below 0.01 are ignored, which also keeps the division from blowing up.
            if(e.DistanceRatio < 0.01)
            {
                return;
            }
            var radarRadiusInMeters = PinchStartedValue/e.DistanceRatio;
            radarRadiusInMeters = radarRadiusInMeters > MaxRadiusMeters ? MaxRadiusMeters : radarRadiusInMeters;
            radarRadiusInMeters = radarRadiusInMeters < MinRadiusMeters ? MinRadiusMeters : radarRadiusInMeters;
            RadarRadiusInMeters = ShowDistanceThresholdInMeters = radarRadiusInMeters;
            UpdateRadiusState();
            e.Handled = true;
        }

        /// <summary>
        /// Recording the starting radius makes every delta relative to the pinch start rather than
        /// to the last update.
        /// </summary>
        private void GestureListener_PinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
            PinchStartedValue = RadarRadiusInMeters;
            UpdateRadiusState();
            e.Handled = true;
        }

        /// <summary>
        /// Resetting to -1 marks the pinch as over for UpdateRadiusState.
        /// </summary>
        private void GestureListener_PinchCompleted(object sender, PinchGestureEventArgs e)
        {
            PinchStartedValue = -1;
            UpdateRadiusState();
            e.Handled = true;
        }

        /// <summary>
        /// A hold on the radius text, or within TapArea pixels of the grid's centre in both axes,
        /// resets the radius to 100 m.
        /// </summary>
        private void GestureListener_OnHold(object sender, GestureEventArgs e)
        {
            var element = sender as Grid;
            if (e.OriginalSource == RadiusTextBlock)
            {
                ResetScale();
            }
            else if (element != null)
            {
                var p = e.GetPosition(element);
                if ((Math.Abs(p.X - element.ActualWidth / 2) < TapArea) && (Math.Abs(p.Y - element.ActualHeight / 2) < TapArea))
                {
                    ResetScale();
                }
            }
            UpdateRadiusState();
        }

        /// <summary>
        /// A tap on the same places swaps the current and previous radius, so repeated taps toggle
        /// between two zoom levels.
        /// </summary>
        private void GestureListener_Tap(object sender, GestureEventArgs e)
        {
            var element = sender as Grid;
            if (e.OriginalSource == RadiusTextBlock)
            {
                SwitchScale();
            }
            else if (element != null)
            {
                var p = e.GetPosition(element);
                if ((Math.Abs(p.X - element.ActualWidth / 2) < TapArea) && (Math.Abs(p.Y - element.ActualHeight / 2) < TapArea))
                {
                    SwitchScale();
                }
            }
            UpdateRadiusState();
        }

        /// <summary>
        /// After pinching to 500 m, a tap returns to the stored radius and remembers 500 m for the
        /// next tap.
        /// </summary>
        private void SwitchScale()
        {
            var tr = RadarRadiusInMeters;
            RadarRadiusInMeters = ShowDistanceThresholdInMeters = prevRadius;
            prevRadius = tr;
        }

        /// <summary>
        /// Both the current and the remembered radius return to the default, so a following tap
        /// stays at 100 m.
        /// </summary>
        private void ResetScale()
        {
            RadarRadiusInMeters = ShowDistanceThresholdInMeters = DefaulRadiusMeters;
            
            prevRadius = DefaulRadiusMeters;
        }

        /// <summary>
        /// Undoes the Loaded setup: detaches the collection handler, empties the AR items and stops
        /// the services started when a compass is present.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Targets.CollectionChanged -= TargetsOnCollectionChanged;
            ARDisplay.ARItems.Clear();
            if (RadarSensors.IsCompassSupported)
            {
                ARDisplay.StopServices();
            }
        }

        private Storyboard _activeStoryboard;
        /// <summary>
        /// Clearing the field means the next mode switch has no storyboard left to stop.
        /// </summary>
        private void StoryboardShowARCompleted(object sender, EventArgs e)
        {
            _activeStoryboard = null;
        }

        /// <summary>
        /// The camera is switched off only after the compass has faded back in, so the AR view
        /// stays live during the transition.
        /// </summary>
        private void ShowCompassCompleted(object sender, EventArgs e)
        {
            _activeStoryboard = null;
            ARDisplay.CameraEnabled = false;
        }

        /// <summary>
        /// Drops only the cached target icons so they are re-rendered on the next draw; cached
        /// track dots are kept.
        /// </summary>
        public void ClearCash()
        {
            if (targetImages != null)
            {
                targetImages.Clear();
            }
        }
    }
}
