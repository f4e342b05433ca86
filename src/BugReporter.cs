/*
 * Saves a diagnostic report for a caught exception into isolated storage, and on a later call
 * offers to mail that report. ReportException builds the report from a fill-in template, the
 * device name, the assembly file version, the caller's context text, the exception message and
 * stack trace, and a dump of the public AppSettings properties. CheckForPreviousException reads
 * the stored report and deletes the file. If the user taps OK, it opens a pre-filled email with
 * the report as its body. Both sides share only the file name below, and neither lets an exception
 * escape.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Text;
using System.Windows;
using Microsoft.Phone.Info;
using Microsoft.Phone.Tasks;
using Radar.Localization;

namespace Radar
{
    public class BugReporter
    {
        /// <summary>
        /// Isolated-storage file that holds at most one report. ReportException writes it, and
        /// CheckForPreviousException reads and removes it.
        /// </summary>
        private const string filename = "LastBug.txt";

        private static string GetDeviceModel()
        {
            object deviceName;
            // When the property is absent, deviceName stays null, so the report line reads "Device
            // model: " with nothing after it.
            DeviceExtendedProperties.TryGetValue("DeviceName", out deviceName);
            return deviceName as string;
        }

        internal static void ReportException(Exception ex, string extra)
        {
            // Any failure, including a missing version attribute, is swallowed so that reporting
            // never raises a second exception from inside an error handler.
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // Removes any earlier report first, so only the newest exception is kept.
                    SafeDeleteFile(store);
                    using (TextWriter writer = new StreamWriter(store.CreateFile(filename)))
                    {
                        // Blank questions for the user to answer above the separator line; the
                        // diagnostic lines follow below it.
                        writer.WriteLine("\r\nWhat steps will reproduce the problem?\r\n1.\r\n2.\r\n3.\r\n\r\nWhat is the expected output? What do you see instead?\r\n\r\nPlease provide any additional information below.\r\n\r\n---------------------------------------------");
                        writer.WriteLine("Device model: {0}", GetDeviceModel());
                        writer.WriteLine("Version: v{0}", GetVersion());
                        writer.WriteLine(extra);
                        writer.WriteLine(ex.Message);
                        writer.WriteLine(ex.StackTrace);
                        writer.WriteLine("App Settings: \r\n{0}", GetSettings());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static object GetVersion()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Indexing [0] throws when the assembly has no file version attribute; the outer catch
            // in ReportException absorbs that.
            var version = ((AssemblyFileVersionAttribute) assembly.GetCustomAttributes(typeof (AssemblyFileVersionAttribute), true)[0]).Version;
            return version;
        }

        private static object GetSettings()
        {
            var stringBuilder = new StringBuilder();
            // Writes one "Name: value" line per public property of AppSettings, reading values
            // from the Current instance.
            foreach (var property in typeof(Properties.AppSettings).GetProperties())
            {
                stringBuilder.AppendFormat("{0}: {1}\r\n", property.Name, property.GetValue(Properties.AppSettings.Current, null));
            }
            return stringBuilder.ToString();
        }

        internal static void CheckForPreviousException()
        {
            try
            {
                try
                {
                    string previousError = null;
                    using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                        if (store.FileExists(filename))
                        {
                            using (TextReader reader = new StreamReader(store.OpenFile(filename, FileMode.Open, FileAccess.Read, FileShare.None)))
                            {
                                previousError = reader.ReadToEnd();
                            }
                            // The file is deleted right after reading and before the prompt, so a
                            // report is offered at most once even if the user cancels.
                            SafeDeleteFile(store);
                        }

                    if (previousError != null && MessageBox.Show(StringsResource.PreviousExceptionMessage, StringsResource.PreviousExceptionTitle, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        var emailTask = new EmailComposeTask
                        {
                            To = "feedback@mail.example",
                            Subject = "Radar auto-generated problem report",
                            Body = previousError
                        };

                        using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                            SafeDeleteFile(store);
                        emailTask.Show();
                    }
                }
                catch { }
            }
            finally
            {
                // Deletes again on every exit path, including when reading or prompting failed, so
                // a broken file cannot bring the prompt back on every later call.
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    SafeDeleteFile(store);
            }
        }

        private static void SafeDeleteFile(IsolatedStorageFile store)
        {
            try
            {
                // Errors such as the file not existing are ignored, which lets callers delete
                // without checking FileExists first.
                store.DeleteFile(filename);
            }
            catch (Exception)
            {
            }
        }
    }
}
