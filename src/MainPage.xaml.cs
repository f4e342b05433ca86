using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Radar.DataObjects;
using Radar.Localization;
using Radar.Properties;
using Radar.Utils;
using Radar.UserControls;

namespace Radar
{
    public partial class MainPage
    {
        private readonly BackgroundWorker updater = new BackgroundWorker();
        private GameTimer gameTimer;
        private bool needRender;
        private bool needUpdate = true;
        private ObservableCollection<RadarTarget> targets;

        // Конструктор
        public MainPage()
        {
            InitializeComponent();
            gameTimer = new GameTimer();
            gameTimer.Update += gameTimer_Update;
            gameTimer.Draw += gameTimer_Draw;

            gameTimer.UpdateInterval = TimeSpan.FromMilliseconds(60);

            InitMainMenu();

            App.LocalizedStrings.PropertyChanged += LocalizedStrings_PropertyChanged;

            RadarSensors.Current.StateChanged += CurrentOnStateChanged;

            updater.DoWork += updater_DoWork;
        }

        private void CurrentOnStateChanged(object sender, EventArgs eventArgs)
        {
            Action action = () =>
            {
                ProgressBar.Visibility = RadarSensors.Current.CurrentState != RadarSensors.State.Normal ? Visibility.Visible : Visibility.Collapsed;
                App.Sounds.Play(Sounds.Notification);
            };

            Dispatcher.BeginInvoke(action);
        }

        private void updater_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                System.Action<RadarTarget> calculcate = null;

                RadarSensors.Current.Update();
                
                GeoCoordinate currentLocation = RadarSensors.Current.GetCurrentLocation();
                double course = RadarSensors.Current.Course;

                RadarPanelControl.Course = course;
                RadarPanelControl.Location = currentLocation;
                foreach (RadarTarget radarTarget in targets)
                {
                    // Prevent rechecking for all targets
                    if (calculcate == null)
                    {
                            calculcate = (target) =>
                            {
                                if (target.IsSelected)
                                {
                                    var targetPosition = new GeoCoordinate(target.Latitude, target.Longitude);
                                    target.Distance = currentLocation.GetDistanceTo(targetPosition);


                                    double vectorToCourse = GpsUtils.VectorToCourse(currentLocation, targetPosition);

                                    target.Direction = course - vectorToCourse;

                                    long elapsedTicks = (DateTime.Now - target.SetTime).Ticks;
                                    if (elapsedTicks >= 0)
                                    {
                                        target.Description = String.Format("{0} / {1:00}:{2}",
                                                                            target.DistanceStr,
                                                                            elapsedTicks / TimeSpan.TicksPerHour,
                                                                            new DateTime(elapsedTicks).
                                                                                ToString("mm:ss"));
                                    }
                                }
                                else
                                {
                                    switch (target.TargetType)
                                    {
                                        case TargetTypes.Car:
                                            target.Description = StringsResource.CarTargetItemDescription;
                                            break;
                                        case TargetTypes.Hotel:
                                            target.Description = StringsResource.HotelTargetItemDescription;
                                            break;
                                        case TargetTypes.Custom:
                                            target.Description =
                                                StringsResource.CustomPointTargetItemDescription;
                                            break;
                                        case TargetTypes.Camp:
                                            target.Description = StringsResource.CampTargetItemDescription;
                                            break;
                                        case TargetTypes.Bicycle:
                                            target.Description = StringsResource.BicycleTargetItemDescription;
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                            };
                    }

                    System.Threading.Thread.Sleep(5);
                    Dispatcher.BeginInvoke(calculcate, radarTarget);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportException(ex, "method gameTimer_Update");
            }
        }

        private void gameTimer_Draw(object sender, GameTimerEventArgs e)
        {
            try
            {
                if (needRender && !App.IsObscured && !needUpdate)
                {
                    RadarPanelControl.Draw();
                }
                if (!needUpdate)
                {
                    needUpdate = true;
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportException(ex, "method gameTimer_Draw");
            }
        }

        private void gameTimer_Update(object sender, GameTimerEventArgs e)
        {
            if (!updater.IsBusy && needUpdate && !App.IsObscured)
            {
                updater.RunWorkerAsync();
                needUpdate = false;
            }
        }

        private void LocalizedStrings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (RadarTarget t in targets)
            {
                t.UpdateName();
            }

            InitMainMenu();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            needRender = true;
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            needRender = false;
            base.OnNavigatedFrom(e);
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            ShowPrivacyStatement();

            targets = new ObservableCollection<RadarTarget>();

            RadarSensors.Current.PropertyChanged -= RadarSensors_PropertyChanged;
            RadarSensors.Current.PropertyChanged += RadarSensors_PropertyChanged;

            TargetManagementControl.Targets = targets;
            RadarPanelControl.Targets = targets;

            RadarPanelControl.ClearCash();

            foreach (RadarTarget target in LocalDBDataContext.Current.RadarTargets)
            {
                target.PropertyChanged -= radarTarget_PropertyChanged;
                target.PropertyChanged += radarTarget_PropertyChanged;
                targets.Add(target);
            }

            UpdateNotifications();

            // Start the game timer for playing game.
            gameTimer.Start();
        }

        /// <summary>
        /// Displays the Privacy Policy the first time a user starts the application, and records their click 
        /// through statement on isolated storage.
        /// </summary>
        private void ShowPrivacyStatement()
        {
#if !DEBUG
            if (AppSettings.Current.NeedShowPrivacyStatement)
            {
                if (MessageBoxResult.OK ==
                    MessageBox.Show(StringsResource.PrivacyPolicyText,
                                    StringsResource.PrivacyPolicyHeader, MessageBoxButton.OK))
                {
                    AppSettings.Current.NeedShowPrivacyStatement = false;

                    AppSettings.Current.Save();
                }
            }
#endif
        }

        private void InitMainMenu()
        {
            // Создание кнопок в панели приложения
            ApplicationBar = new ApplicationBar();

            if (App.IsInTrialMode)
            {
                var appBarBuyNow = new ApplicationBarIconButton(new Uri("/Images/appbar.buy.rest.png", UriKind.Relative));
                appBarBuyNow.Text = StringsResource.BuyNow;
                appBarBuyNow.Click += AppBarBuyNow_Click;
                ApplicationBar.Buttons.Add(appBarBuyNow);
            }

            var appBarHelp = new ApplicationBarIconButton(new Uri("/Images/appbar.questionmark.rest.png", UriKind.Relative));
            appBarHelp.Text = StringsResource.HelpTitle;
            appBarHelp.Click += ApplicationBarHelp_Click;
            ApplicationBar.Buttons.Add(appBarHelp);

            var sosBarButton = new ApplicationBarIconButton(new Uri("/Images/appbar.sos.png", UriKind.Relative));
            sosBarButton.Text = "SOS";
            sosBarButton.Click += SosBarButtonOnClick;
            ApplicationBar.Buttons.Add(sosBarButton);

            var appBarButtonSettings = new ApplicationBarIconButton(new Uri("/Images/appbar.feature.settings.rest.png", UriKind.Relative));
            appBarButtonSettings.Text = StringsResource.MainMenuSettings;
            appBarButtonSettings.Click += ApplicationBarSettings_Click;
            ApplicationBar.Buttons.Add(appBarButtonSettings);
        }


        private void SosBarButtonOnClick(object sender, EventArgs eventArgs)
        {
            try
            {
                var smsComposeTask = new SmsComposeTask
                                           {
                                               Body = GoogleUtils.GenerateLink(RadarSensors.Current.CurrentPosition.Location)
                                           };

                smsComposeTask.Show();
            }
            catch
            {
            }
        }

        private void AppBarBuyNow_Click(object sender, EventArgs e)
        {
            try
            {
                var marketplaceDetailTask = new MarketplaceDetailTask();
                marketplaceDetailTask.Show();
            }
            catch { }
        }


        private void RadarSensors_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentState")
            {
                UpdateNotifications();
            }
        }

        private void UpdateNotifications()
        {
            Action action = () =>
                                {
                                    switch (RadarSensors.Current.CurrentState)
                                    {
                                        case RadarSensors.State.Unknown:
                                        case RadarSensors.State.Disabled:
                                            MainNotification.Notify(
                                                NotificationControl.NotifyType.Message,
                                                StringsResource.MessageHeader_GPSIsDisabled);
                                            break;
                                        case RadarSensors.State.Initializing:
                                            MainNotification.Notify(
                                                NotificationControl.NotifyType.Message,
                                                StringsResource.MessageHeader_GPSIsInitialized);
                                            break;
                                        case RadarSensors.State.LowAccuracy:
                                            MainNotification.Notify(
                                                NotificationControl.NotifyType.Message,
                                                StringsResource.MessageHeader_LowAccuracy);
                                            break;
                                        case RadarSensors.State.Normal:
                                            MainNotification.Notify(
                                                NotificationControl.NotifyType.Message,
                                                StringsResource.MessageHeader_GPSReady,
                                                TimeSpan.FromSeconds(5));
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                };

            Dispatcher.BeginInvoke(action);
        }

        private void ApplicationBarSettings_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarHelp_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/HelpPage.xaml", UriKind.Relative));
        }

        private void radarTarget_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                var target = (RadarTarget) sender;

                if (target.IsSelected)
                {
                    // Если выбраная цель то переходим на первую вкладку
                    MainPivot.SelectedItem = RadarPivotItem;
                }
            }
        }

        private void MainPivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Перерисовываем только когда выбрана вкладка "наведения"
            needRender = ReferenceEquals(MainPivot.SelectedItem, RadarPivotItem);
        }

        private void GestureListener_DragStarted(object sender, DragStartedGestureEventArgs e)
        {
            needRender = e.Direction == (System.Windows.Controls.Orientation.Vertical);
        }

        private void GestureListener_DragCompleted(object sender, DragCompletedGestureEventArgs e)
        {
            // Перерисовываем только когда выбрана вкладка "наведения"
            needRender = ReferenceEquals(MainPivot.SelectedItem, RadarPivotItem);
        }
    }
}
