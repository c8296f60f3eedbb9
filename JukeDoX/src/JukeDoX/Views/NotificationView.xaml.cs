/*
 * Toast window placed at the bottom-right of the primary screen. On a five-second timer, it closes
 * itself once its notification is gone or old enough and the pointer is not over it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// NotificationView.xaml の相互作用ロジック
    /// </summary>
    public partial class NotificationView : Window
    {
        private readonly DispatcherTimer dispatcherTimer;

        internal ViewModels.NotificationViewModel VM{ get { return DataContext as ViewModels.NotificationViewModel; } }
        
        public NotificationView()
        {
            InitializeComponent();

            dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal);
            dispatcherTimer.Interval = TimeSpan.FromSeconds(5);
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Start();
            // A running timer is held by the dispatcher, and this window with it.
            Closed += (s, e) => dispatcherTimer.Stop();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (IsMouseOver) return;
            if (VM.Notification.Value == null)
            {
                Close();
                return;
            }
            // Age is measured from the notification's own DateTime, not from when the window
            // opened. For example, one stamped 7 seconds ago survives this tick and closes on the
            // next, at 12 seconds old.
            if (DateTime.Now - VM.Notification.Value.DateTime < TimeSpan.FromMilliseconds(10000)) return;
            this.Close();
        }

        private void notifyWindow_Loaded(object sender, RoutedEventArgs e)
        {
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;

            // Example: a 1920 by 1080 screen and a 300 by 100 window give Left 1610 and Top 970,
            // leaving a 10 pixel margin from the right and bottom edges.
            this.Left = width - Width - 10;
            this.Top = height - Height - 10;
        }
    }
}
