/*
 * Fills an about page from the executing assembly's attributes and launches phone tasks from its
 * controls: a browser page per profile link, a feedback email, a store review and a store search.
 * The Loaded handler stores the file version in Version, which the feedback subject reuses. Any
 * failure there is handed to BugReporter so it can be offered later by CheckForPreviousException.
 * Every launcher handler swallows its exceptions, so a failed task leaves the page unchanged.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace Radar
{
    public partial class HelpPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set in the Loaded handler, and stays null if reading the file version failed; the
        /// feedback subject then ends in a bare "v".
        /// </summary>
        private string Version { get; set; }

        public HelpPage()
        {
            InitializeComponent();
        }

        void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                // Indexing [0] throws if the attribute is missing; the catch below turns that into
                // a stored bug report.
                Version = ((AssemblyFileVersionAttribute)assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true)[0]).Version;
                var productName = ((AssemblyProductAttribute)assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true)[0]).Product;
                var companyName = ((AssemblyCompanyAttribute)assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0]).Company;

                CompanyName.Text = companyName;

                Product.Text = productName;

                ProductVersion.Text = String.Format("v{0}", Version);
            }
            catch (Exception ex)
            {
                // "about" becomes the extra context line inside the stored report.
                BugReporter.ReportException(ex, "about");
            }
        }

        private void Elmera_Tap(object sender, GestureEventArgs e)
        {
            try
            {
                // Each of these tap handlers opens one fixed profile page in the browser.
                var webBrowserTask = new WebBrowserTask { Uri = new Uri("http://profiles.example/member1") };
                webBrowserTask.Show();
            }
            catch { }
        }

        private void Lanronor_Tap(object sender, GestureEventArgs e)
        {
            try
            {
                var webBrowserTask = new WebBrowserTask { Uri = new Uri("http://profiles.example/member2") };
                webBrowserTask.Show();
            }
            catch { }
        }

        private void Evnolia_Tap(object sender, GestureEventArgs e)
        {
            try
            {
                var webBrowserTask = new WebBrowserTask { Uri = new Uri("http://profiles.example/member3") };
                webBrowserTask.Show();
            }
            catch { }
        }

        private void Brivotor_Tap(object sender, GestureEventArgs e)
        {
            try
            {
                var webBrowserTask = new WebBrowserTask { Uri = new Uri("http://profiles.example/member4") };
                webBrowserTask.Show();
            }
            catch { }
        }

        private void FeedBackButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prefills only the recipient and a subject that carries the version, leaving the
                // body to the user.
                var emailComposeTask = new EmailComposeTask
                {
                    To = "feedback@mail.example",
                    Subject = String.Format("Feedback message from Radar v{0}", Version)
                };

                emailComposeTask.Show();
            }
            catch
            {
            }
        }

        private void ReviewButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var marketplaceReviewTask = new MarketplaceReviewTask();
                marketplaceReviewTask.Show();
            }
            catch { }
        }

        private void AtherApsButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens a store search with a fixed term.
                var marketplaceSearchTask = new MarketplaceSearchTask { SearchTerms = "sylera" };
                marketplaceSearchTask.Show();
            }
            catch { }
        }
    }
}
