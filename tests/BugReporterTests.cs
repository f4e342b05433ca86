/*
 * Checks that a reported exception is kept until the next CheckForPreviousException, which offers
 * it by mail once. Declining the offer discards it as well. MessageBox.UserChoice sets the user's
 * answer to the dialog, and EmailComposeTask.Shown collects each mail shown.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Tasks;
using Xunit;

namespace Radar.Tests
{
    public class BugReporterTests
    {
        [Fact]
        public void CrashReportOfferedByMailOnNextStart()
        {
            // Shown is static and outlives each test, so it is cleared for Single and Empty to
            // count only this test's mails.
            EmailComposeTask.Shown.Clear();
            BugReporter.ReportException(new InvalidOperationException("compass lost"), "method gameTimer_Update");

            MessageBox.UserChoice = MessageBoxResult.OK;
            BugReporter.CheckForPreviousException();

            var mail = EmailComposeTask.Shown.Single();
            Assert.Equal("feedback@mail.example", mail.To);
            Assert.Contains("compass lost", mail.Body);
            Assert.Contains("method gameTimer_Update", mail.Body);
            Assert.Contains("Version: v1.0.0.0", mail.Body);
            Assert.Contains("EnableSounds: ", mail.Body);

            // The report was used up by the first check, so no second mail appears.
            BugReporter.CheckForPreviousException();
            Assert.Single(EmailComposeTask.Shown);
        }

        [Fact]
        public void DeclinedCrashReportIsNotMailedAndNotOfferedAgain()
        {
            EmailComposeTask.Shown.Clear();
            BugReporter.ReportException(new InvalidOperationException("compass lost"), "about");

            MessageBox.UserChoice = MessageBoxResult.Cancel;
            BugReporter.CheckForPreviousException();
            // Even with OK now chosen, nothing is mailed, so Cancel removed the report.
            MessageBox.UserChoice = MessageBoxResult.OK;
            BugReporter.CheckForPreviousException();

            Assert.Empty(EmailComposeTask.Shown);
        }
    }
}
