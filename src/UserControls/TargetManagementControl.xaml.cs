/*
 * Shows a list of radar targets and turns gestures on it into changes to those targets. Tapping an
 * unset target checks the sensor state, stores the current location and time, submits to the local
 * database and marks the target set. Tapping a set target asks before unsetting it. The photo
 * button either starts the camera, whose later result is matched to its target through two fields,
 * or passes the target to the photo page through application state. Holding a row opens its
 * settings page with the target id in the query string.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Radar.DataObjects;
using Radar.Localization;
using Radar.Utils;
using Galvavo.Utils;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace Radar.UserControls
{
    public partial class TargetManagementControl // UI part
    {
        public TargetManagementControl()
        {
            InitializeComponent();
        }
    }

    public partial class TargetManagementControl // logic part
    {
        /// <summary>
        /// Reads and writes the list box's ItemsSource directly; the getter's cast throws if
        /// ItemsSource holds any other collection type.
        /// </summary>
        public ObservableCollection<RadarTarget> Targets
        {
            get { return (ObservableCollection<RadarTarget>) targetListBox.ItemsSource; }
            set { targetListBox.ItemsSource = value; }
        }

        // GUI Actions
        private void targetListBox_Tap(object sender, GestureEventArgs e)
        {
            // The tapped element inherits its row's DataContext, which yields the row's target;
            // taps that hit no target return early.
            var element = e.OriginalSource as FrameworkElement;
            if (element == null)
                return;
            var radarTarget = element.DataContext as RadarTarget;
            if (radarTarget == null)
                return;
            // Only setting a target needs a usable position; unsetting skips these checks.
            if (!radarTarget.IsSelected)
            {
                switch (RadarSensors.Current.CurrentState)
                {
                    // With no usable fix, the tap is refused after a message.
                    case RadarSensors.State.Unknown:
                    case RadarSensors.State.Disabled:
                        MessageBox.Show(StringsResource.Message_GPSOnYourPhoneIsTurnedOff, StringsResource.MessageHeader_GPSIsDisabled, MessageBoxButton.OK);
                        return;
                    case RadarSensors.State.Initializing:
                        MessageBox.Show(StringsResource.Message_GPSIsNotInitialized, StringsResource.MessageHeader_GPSIsInitialized, MessageBoxButton.OK);
                        return;
                    case RadarSensors.State.LowAccuracy:
                        // Low accuracy is accepted only if the user approves the shown accuracy,
                        // which is formatted in the current units.
                        if (
                            MessageBox.Show(string.Format(StringsResource.Message_LowAccuracy, UnitsConverter.MetersToUnitsStr(RadarSensors.Current.Accuracy)),
                                StringsResource.MessageHeader_LowAccuracy, MessageBoxButton.OKCancel) !=
                            MessageBoxResult.OK)
                            return;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                    case RadarSensors.State.Normal:
                        break;
                }

                // The trial notice is informational only; setting the target continues afterwards.
                if (App.IsInTrialMode)
                {
                    MessageBox.Show(StringsResource.TrialMessage, StringsResource.TrialMessageHeader, MessageBoxButton.OK);
                }
            }
            if (!radarTarget.IsSelected)
            {
                var location = RadarSensors.Current.GetCurrentLocation();
                radarTarget.Longitude = location.Longitude;
                radarTarget.Latitude = location.Latitude;
                radarTarget.SetTime = DateTime.Now;

                // Saves the new coordinates and time before the flag below is flipped.
                LocalDBDataContext.Current.SubmitChanges();
            }
            else if (MessageBox.Show(StringsResource.ResetTargetMessage, radarTarget.Name, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;
            // For an unset target this marks it set. For a set target it is reached only after the
            // user confirmed the reset with OK.
            radarTarget.IsSelected = !radarTarget.IsSelected;
        }

        private ContentControl currentTargetPhotoButton;
        private RadarTarget currentRadarTarget;
        private void targetPhotoButton_Tap(object sender, GestureEventArgs e)
        {
            // The button's DataContext is the row's target. Both are kept in fields because the
            // camera result arrives later in a separate handler.
            currentTargetPhotoButton = (ContentControl)sender;
            currentRadarTarget = (RadarTarget)currentTargetPhotoButton.DataContext;
            if (!currentRadarTarget.HasPhoto)
            {
                try
                {
                    var cameraCaptureTask = new CameraCaptureTask();
                    cameraCaptureTask.Completed += cameraCaptureTask_Completed;
                    cameraCaptureTask.Show();
                }
                catch { }
            }
            else
            {
                // The target is handed over through the application state entry keyed "target".
                PhoneApplicationService.Current.State["target"] = currentRadarTarget;
                ((PhoneApplicationFrame) Application.Current.RootVisual).Navigate(new Uri("/ViewPhotoPage.xaml", UriKind.Relative));
            }
            // Marks the tap handled so enclosing elements do not also treat it as a tap.
            e.Handled = true;
        }

        void cameraCaptureTask_Completed(object sender, PhotoResult e)
        {
            // Cancelled or failed captures leave the target unchanged.
            if (e.TaskResult == TaskResult.OK)
            {
                // Storing the string returned by the helper also raises HasPhoto for the bound
                // button; SubmitChanges then persists it.
                currentRadarTarget.Photo = IsolatedStorageHelper.SaveImage(e, true);
                LocalDBDataContext.Current.SubmitChanges();
            }
        }

        private void targetListBox_Hold(object sender, GestureEventArgs e)
        {
            // Uses the same row lookup as the tap handler; the target Id goes into the settings
            // page's query string.
            var element = e.OriginalSource as FrameworkElement;
            if (element == null)
                return;
            var radarTarget = element.DataContext as RadarTarget;
            if (radarTarget == null)
                return;
            ((PhoneApplicationFrame)Application.Current.RootVisual).Navigate(new Uri(String.Format("/AdditionalSettingsPage.xaml?id={0}", radarTarget.Id), UriKind.Relative));
        }
    }
}
