/*
 * Shows a message in an accent-coloured strip that stays collapsed until Notify is called. It can
 * collapse itself again after a given time. Both Notify overloads end in the three-argument one.
 * That overload swaps the text, shows the strip and, for a positive duration, arms a one-shot
 * DispatcherTimer whose tick hides the strip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Radar.UserControls
{
    /// <summary>
    /// Полоса уведомления: показывает текст и, если задано время, скрывается по его истечении.
    /// </summary>
    public class NotificationControl : UserControl
    {
        public enum NotifyType
        {
            Message
        }

        private readonly TextBlock text;
        private readonly DispatcherTimer hideTimer = new DispatcherTimer();

        public NotificationControl()
        {
            text = new TextBlock
                       {
                           TextWrapping = TextWrapping.Wrap,
                           Margin = new Thickness(12, 6, 12, 6),
                           Foreground = new SolidColorBrush(Colors.White)
                       };
            // The brush is looked up in Application.Current.Resources when the control is built,
            // so a running application holding "PhoneAccentBrush" must already exist.
            Content = new Border {Background = (Brush) Application.Current.Resources["PhoneAccentBrush"], Child = text};
            Visibility = Visibility.Collapsed;
            hideTimer.Tick += HideTimerOnTick;
        }

        public void Notify(NotifyType type, string message)
        {
            // A zero duration leaves the strip visible until a later Notify, since only the timer
            // collapses it.
            Notify(type, message, TimeSpan.Zero);
        }

        public void Notify(NotifyType type, string message, TimeSpan duration)
        {
            // Stopping first keeps an earlier timed message from hiding this one early.
            hideTimer.Stop();
            text.Text = message;
            Visibility = Visibility.Visible;
            // Zero or negative durations never start the timer; a 3-second duration hides the
            // strip about 3 seconds later.
            if (duration > TimeSpan.Zero)
            {
                hideTimer.Interval = duration;
                hideTimer.Start();
            }
        }

        private void HideTimerOnTick(object sender, EventArgs e)
        {
            // Stopping makes the timer fire once per message rather than every interval.
            hideTimer.Stop();
            Visibility = Visibility.Collapsed;
        }
    }
}
