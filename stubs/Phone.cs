// Stand-ins for the phone's dialogs, mail app and device properties (System.Windows.MessageBox,
// Microsoft.Phone.Tasks.EmailComposeTask, Microsoft.Phone.Info.DeviceExtendedProperties on Windows Phone 8).
// MessageBox answers the choice its caller set (the user's, in a test); EmailComposeTask.Show prints the
// message and hands it on to EmailComposeTask.Shown, where the host reads it.
using System;
using System.Collections.Generic;

namespace System.Windows
{
    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        // What the user answers to the next dialogs
        public static MessageBoxResult UserChoice { get; set; } = MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[{0}] {1}", caption, messageBoxText);
            return UserChoice;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class EmailComposeTask
    {
        public static readonly List<EmailComposeTask> Shown = new List<EmailComposeTask>();

        public string To { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public void Show()
        {
            Console.WriteLine("[mail to {0}] {1}\n{2}", To, Subject, Body);
            Shown.Add(this);
        }
    }
}

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = propertyName == "DeviceName" ? Environment.MachineName : null;
            return propertyValue != null;
        }
    }
}
