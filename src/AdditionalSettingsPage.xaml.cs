/*
 * Lets the user correct the coordinates of one target by hand. On navigation it loads the target
 * whose id arrives in the query string from the local database. It shows the position as unsigned
 * degrees with hemisphere names and fills two text boxes with the raw signed values. OK checks
 * both boxes and only then writes them into the tracked target, submits and goes back. Cancel goes
 * back without touching the target. The app bar and its two buttons are built in code in the
 * constructor.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using Radar.DataObjects;
using Radar.Localization;

namespace Radar
{
    /// <summary>
    /// Настройки одной цели: её положение можно поправить вручную.
    /// </summary>
    public partial class AdditionalSettingsPage
    {
        /// <summary>
        /// Set in OnNavigatedTo; both buttons and TryReadCoordinate rely on it being loaded first.
        /// </summary>
        private RadarTarget radarTarget;

        public AdditionalSettingsPage()
        {
            InitializeComponent();

            ApplicationBar = new ApplicationBar();
            var okButton = new ApplicationBarIconButton(new Uri("/Images/appbar.check.rest.png", UriKind.Relative))
                               {Text = StringsResource.MenuOk};
            okButton.Click += OkButtonOnClick;
            ApplicationBar.Buttons.Add(okButton);
            var cancelButton = new ApplicationBarIconButton(new Uri("/Images/appbar.close.rest.png", UriKind.Relative))
                                   {Text = StringsResource.MenuCancel};
            cancelButton.Click += CancelButtonOnClick;
            ApplicationBar.Buttons.Add(cancelButton);

            LatitudeLabel.Text = StringsResource.Latitude;
            LongitudeLabel.Text = StringsResource.Longitude;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // A missing or non-numeric "id" throws here, and First throws when no target has that
            // id.
            int id = int.Parse(NavigationContext.QueryString["id"]);
            radarTarget = LocalDBDataContext.Current.RadarTargets.First(t => t.Id == id);

            TargetName.Text = radarTarget.Name;
            // The sign is carried by the hemisphere word instead: latitude -33.5 shows as
            // 33.500000 followed by the South string.
            Position.Text = String.Format("{0:F6} {1}, {2:F6} {3}",
                                          Math.Abs(radarTarget.Latitude),
                                          radarTarget.Latitude < 0 ? StringsResource.South : StringsResource.North,
                                          Math.Abs(radarTarget.Longitude),
                                          radarTarget.Longitude < 0 ? StringsResource.West : StringsResource.East);
            // Written in the current culture, the same culture TryReadCoordinate parses with, so a
            // comma decimal separator survives the round trip.
            LatitudeBox.Text = radarTarget.Latitude.ToString(CultureInfo.CurrentCulture);
            LongitudeBox.Text = radarTarget.Longitude.ToString(CultureInfo.CurrentCulture);
        }

        private void OkButtonOnClick(object sender, EventArgs e)
        {
            double latitude, longitude;
            // Latitude is checked first and the || stops at the first failure, so at most one
            // message appears and nothing is written unless both values pass.
            if (!TryReadCoordinate(LatitudeBox, StringsResource.Latitude, 90, out latitude) ||
                !TryReadCoordinate(LongitudeBox, StringsResource.Longitude, 180, out longitude))
            {
                return;
            }

            radarTarget.Latitude = latitude;
            radarTarget.Longitude = longitude;
            LocalDBDataContext.Current.SubmitChanges();
            NavigationService.GoBack();
        }

        private void CancelButtonOnClick(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// Accepts a value whose absolute value is at most limit, inclusive: 90 and -90 pass for
        /// latitude, 90.1 fails. NaN and infinities parse but fail the comparison. On failure it
        /// shows "name: text?" titled with the target's name.
        /// </summary>
        private bool TryReadCoordinate(TextBox box, string name, double limit, out double value)
        {
            if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && Math.Abs(value) <= limit)
            {
                return true;
            }

            MessageBox.Show(String.Format("{0}: {1}?", name, box.Text), radarTarget.Name, MessageBoxButton.OK);
            return false;
        }
    }
}
