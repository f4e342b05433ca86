using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using Radar.DataObjects;
using Radar.Properties;
using Galvavo.Utils;

namespace Radar
{
    public partial class App
    {
        /// <summary>
        /// Throws if the "Sounds" resource is missing or is not a Sounds instance.
        /// </summary>
        public static Sounds Sounds { get { return (Sounds) Current.Resources["Sounds"]; } }
        public static LocalizedStrings LocalizedStrings { get { return (LocalizedStrings)Current.Resources["LocalizedStrings"]; } }
        
        /// <summary>


        /// Constructor for the Application object. 


        /// </summary>


        public App()
        {

            // Global handler for uncaught exceptions. 


            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization 
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Current.Host.Settings.EnableFrameRateCounter = true;
                // The screen never dims or locks while a debugger is attached.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        static public bool IsInTrialMode { get; private set; }

        /// <summary>
        /// Any failure while reading the license is treated as the full version, so the trial flag
        /// is false after an error.
        /// </summary>
        private static void CheckTrial()
        {
            try
            {
                var licinfo = new LicenseInformation();
                IsInTrialMode = licinfo.IsTrial();
            }
            catch
            {
               IsInTrialMode = false;
            }
        }

        // Code to execute when the application is launching (eg, from Start)


        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Counted and saved only on a fresh launch. Reactivation goes through
            // Application_Activated and does not count.
            AppSettings.Current.StartCount += 1;
            AppSettings.Current.Save();

            // Strings are localized before the database update and the sensor start that follow.
            LocalizedStrings.SetLanguage(AppSettings.Current.Language);

            BugReporter.CheckForPreviousException();
            LocalDBDataContext.Current.UpdateDataBase();
            CheckTrial();
            
            // Start detecting
            RadarSensors.Current.CompassMode = AppSettings.Current.UseCompassSetting
                                                   ? RadarSensors.CompassType.Physical
                                                   : RadarSensors.CompassType.Directional;
            // Sensors are started here and again on every activation, because Deactivated and
            // Closing always stop them.
            RadarSensors.Current.Start(AppSettings.Current.EnableLocationServices,
                                       AppSettings.Current.UseCompassSetting);

            // The screen never locks from user inactivity while the app runs. Running under the
            // lock screen follows WokrUnderLockScreen. Once application idle detection is
            // disabled, it cannot be re-enabled in the same run, so it is set only on launch.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            PhoneApplicationService.Current.ApplicationIdleDetectionMode = AppSettings.Current.WokrUnderLockScreen 
                ? IdleDetectionMode.Disabled 
                : IdleDetectionMode.Enabled;
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Trial state is rechecked on every activation, not only at launch.
            CheckTrial();

            // Start detecting
            RadarSensors.Current.CompassMode = AppSettings.Current.UseCompassSetting
                                                   ? RadarSensors.CompassType.Physical
                                                   : RadarSensors.CompassType.Directional;
            RadarSensors.Current.Start(AppSettings.Current.EnableLocationServices,
                                       AppSettings.Current.UseCompassSetting);
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Ensure that required application state is persisted here.
            RadarSensors.Current.Stop(true, true);
            // Pending database changes are written on deactivation because a deactivated app may
            // be terminated without Closing being raised.
            LocalDBDataContext.Current.SubmitChanges();
            // Keeps the tile badge in step with the selected targets each time the app leaves the
            // foreground.
            UpdateTile();
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            RadarSensors.Current.Stop(true, true);
            LocalDBDataContext.Current.SubmitChanges();
            UpdateTile();
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Navigation failures are reported even without a debugger attached.
            BugReporter.ReportException(e.Exception, "RootFrame_NavigationFailed");

            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Handled is left false, so the app still terminates after the exception is reported.
            BugReporter.ReportException(e.ExceptionObject, "Application_UnhandledException");

            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized;

        private void InitializePhoneApplication()
        {
            // Guards against a second call creating another frame and attaching the handlers
            // twice.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            // RootVisual is set only after the first navigation, so the splash screen stays until
            // a page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // IsObscured tracks when the frame is covered by system UI, such as the lock screen or
            // a call.
            RootFrame.Obscured += RootFrameObscured;
            RootFrame.Unobscured += RootFrameOnUnobscured;


            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        private void RootFrameOnUnobscured(object sender, EventArgs eventArgs)
        {
            IsObscured = false;
        }

        private void RootFrameObscured(object sender, ObscuredEventArgs e)
        {
            IsObscured = true;
        }

        /// <summary>
        /// Static and written only by the root frame's Obscured and Unobscured handlers.
        /// </summary>
        public static bool IsObscured { get; set; }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

        /// <summary>
        /// The badge shows the number of selected targets. A count of zero shows no badge.
        /// </summary>
        private void UpdateTile()
        {
            // The application's own tile is always first in ActiveTiles, even when it is not
            // pinned.
            var tile = ShellTile.ActiveTiles.First();
            if (tile != null)
            {
                var td = new StandardTileData
                             {
                                 Count = LocalDBDataContext.Current.RadarTargets.Where(t => t.IsSelected == true).Count()
                             };
                tile.Update(td);
            }
        }
    }
}
