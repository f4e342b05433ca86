/*
 * Declares what a notification item exposes: settable text and a NotificationControl.NotifyType,
 * plus parameterless BeforeShow and BeforeHide methods.
 */
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Radar.Localization.Resources;

namespace Radar.UserControls
{
    public interface INotificationItem
    {
        string NotifyText { set; get; }
        NotificationControl.NotifyType NotifyType { set; get; }
        void BeforeShow();
        void BeforeHide();
    }
}
