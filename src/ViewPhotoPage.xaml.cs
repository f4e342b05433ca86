/*
 * A full-screen viewer for the photo of the RadarTarget stored in PhoneApplicationService state
 * under "target", with buttons to retake the photo with the camera or delete it. A successful
 * capture replaces the stored image, saves the database and clears stayOnPage, so the next
 * navigation to this page goes straight back. A double tap toggles the image between a fixed
 * 480×800 box sized for the orientation and automatic sizing. Orientation changes play a rotation
 * animation and keep the current sizing mode.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Radar.DataObjects;
using Galvavo.Utils;

namespace Radar
{
    public partial class ViewPhotoPage
    {
        private RadarTarget radarTarget;
        private bool stayOnPage = true;
        /// <summary>
        /// Holds the previous orientation, which is compared with the new one to pick the rotation
        /// direction.
        /// </summary>
        private PageOrientation lastOrientation;

        public ViewPhotoPage()
        {
            InitializeComponent();

            ApplicationBar = new ApplicationBar {Opacity = 0.4};
            SystemTray.IsVisible = false;
            var okButton = new ApplicationBarIconButton(new Uri("/Images/appbar.feature.camera.rest.png", UriKind.Relative))
                               {Text = Localization.StringsResource.MenuMakeNewPhoto};
            okButton.Click += OkButtonOnClick;
            ApplicationBar.Buttons.Add(okButton);
            var closeButton = new ApplicationBarIconButton(new Uri("/Images/appbar.close.rest.png", UriKind.Relative))
                                  {Text = Localization.StringsResource.MenuDeletePhoto};
            closeButton.Click += RemoveButtonOnClick;
            ApplicationBar.Buttons.Add(closeButton);


            lastOrientation = Orientation;
        }


        private void ViewPhotoPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The target must already be stored under "target", or this indexer throws.
            radarTarget = (RadarTarget)PhoneApplicationService.Current.State["target"];
            TragetPhotoImage.Source = IsolatedStorageHelper.LoadImage(radarTarget.Photo);
            SystemTray.IsVisible = false;
            // The page starts in fixed-size mode, which SwitchPicture detects because Width is not
            // NaN.
            TragetPhotoImage.Width = 480;
            TragetPhotoImage.Height = 800;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (!stayOnPage)
                NavigationService.GoBack();
            base.OnNavigatedTo(e);
        }

        private void OkButtonOnClick(object sender, EventArgs e)
        {
            // Any exception from creating or showing the task is swallowed, and the page stays as
            // it was.
            try
            {
                var cameraCaptureTask = new CameraCaptureTask();
                cameraCaptureTask.Completed += cameraCaptureTask_Completed;
                cameraCaptureTask.Show();
            }
            catch
            {
            }
        }

        private void cameraCaptureTask_Completed(object sender, PhotoResult e)
        {
            if (e.TaskResult == TaskResult.OK)
            {
                // The old image is deleted first so the new file replaces it. SubmitChanges then
                // stores the new Photo path.
                DeleteImage();
                radarTarget.Photo = IsolatedStorageHelper.SaveImage(e, true);
                LocalDBDataContext.Current.SubmitChanges();
                stayOnPage = false;
            }
        }

        private void RemoveButtonOnClick(object sender, EventArgs e)
        {
            DeleteImage();
            NavigationService.GoBack();
        }


        private void DeleteImage()
        {
            // Does nothing when there is no photo. Otherwise it removes the file, clears Photo and
            // saves at once.
            if (!String.IsNullOrWhiteSpace(radarTarget.Photo))
            {
                IsolatedStorageHelper.DeleteImage(radarTarget.Photo);
                radarTarget.Photo = null;
                LocalDBDataContext.Current.SubmitChanges();
            }
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            PageOrientation newOrientation = e.Orientation;
            var rotateTransition = new RotateTransition();

            switch (newOrientation)
            {
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeRight:
                    // The rotation direction depends on the previous orientation. PortraitUp to
                    // LandscapeRight turns 90° counterclockwise, while LandscapeLeft to
                    // LandscapeRight turns 180° clockwise.
                    rotateTransition.Mode = lastOrientation == PageOrientation.PortraitUp
                                                ? RotateTransitionMode.In90Counterclockwise
                                                : RotateTransitionMode.In180Clockwise;
                    break;

                case PageOrientation.LandscapeLeft:
                    rotateTransition.Mode = lastOrientation == PageOrientation.LandscapeRight
                                                ? RotateTransitionMode.In180Counterclockwise
                                                : RotateTransitionMode.In90Clockwise;
                    break;

                case PageOrientation.Portrait:
                case PageOrientation.PortraitUp:
                    rotateTransition.Mode = lastOrientation == PageOrientation.LandscapeLeft
                                                ? RotateTransitionMode.In90Counterclockwise
                                                : RotateTransitionMode.In90Clockwise;
                    break;
            }


            // Create the transition.
            ITransition rotateTransitionElement = rotateTransition.GetTransition(Content);
            rotateTransitionElement.Completed += (o, args) => rotateTransitionElement.Stop();
            rotateTransitionElement.Begin();

            lastOrientation = newOrientation;

            // Passing true keeps the current sizing mode and only recomputes the fixed box for the
            // new orientation.
            var orientationOnly = true;
            SwitchPicture(orientationOnly);
        }

        private void TragetPhotoImage_DoubleTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            SwitchPicture();
        }


        private void SwitchPicture(bool orientationOnly = false)
        {
            // A NaN width means automatic sizing. In orientation-only mode the flag is inverted,
            // so a fixed-size image is resized and an auto-sized one stays auto. On a double tap
            // the image flips between the two modes.
            var isPictureOrtogonal = double.IsNaN(TragetPhotoImage.Width);
            if (orientationOnly)
                isPictureOrtogonal = !isPictureOrtogonal;

            if (isPictureOrtogonal)
            {
                // Landscape PageOrientation values carry bit 2 and portrait values carry bit 1. So
                // LandscapeLeft (18) gives 800×480, and PortraitUp (5) gives 480×800.
                TragetPhotoImage.Width = ((int) Orientation & 2) == 2 ? 800 : 480;
                TragetPhotoImage.Height = ((int) Orientation & 1) == 1 ? 800 : 480;
            }
            else
                TragetPhotoImage.Width = TragetPhotoImage.Height = Double.NaN;
        }
    }
}
