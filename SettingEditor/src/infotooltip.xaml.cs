/*
 * A user control that shows a title and text in a popup at a given position and closes it after a
 * number of seconds or on a mouse click. A one-second DispatcherTimer counts the seconds down.
 * While the mouse is over the control, the popup stays open, and it closes at the first tick after
 * the mouse leaves once the count is zero.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using System;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Media.Effects;
using System.Timers;
using System.Windows.Interop;

namespace SettingEditor
{
    /// <summary>
    /// Interaction logic for infotooltip.xaml
    /// </summary>
    public partial class InfoToolTip : UserControl
    {
        DispatcherTimer Timer;
        int TimeOut;
        bool MouseHover;
        public InfoToolTip()
        {
            InitializeComponent();
            Timer = new DispatcherTimer();
            Timer.Tick += new EventHandler(TimerClock_Tick);
            Timer.IsEnabled = false;

            Timer.Interval = new System.TimeSpan(0, 0, 1);
        }
        public void SetTitle(string s)
        {
            Title.Text = s;
        }
        public void SetText(string s)
        {
            SubTitle.Text = s;
        }

        /// <summary>
        /// For example, Show(x, y, 3) takes TimeOut to 2, 1 and 0 on the next three ticks and hides
        /// the popup on the third, unless the mouse is over it.
        /// </summary>
        public void Show(Double Left, Double Top, int Seconds)
        {
            this.ErrorMsgBox.PlacementRectangle = new System.Windows.Rect(Left, Top, this.ActualWidth, this.ActualHeight);
            this.ErrorMsgBox.IsOpen = true;
            TimeOut = Seconds;
            Timer.IsEnabled = true;
        }

        private void DoHideStuff()
        {
            this.ErrorMsgBox.IsOpen = false;
            Timer.IsEnabled = false;
        }

        /// <summary>
        /// TimeOut stops at zero, so after a hover ends the popup hides on the next tick.
        /// </summary>
        void TimerClock_Tick(object sender, EventArgs e)
        {
            if (TimeOut > 0)
                TimeOut--;
            if (!MouseHover && (TimeOut == 0))
                DoHideStuff();
        }

        private void MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DoHideStuff();
        }

        private void MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MouseHover = true;
        }

        private void MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MouseHover = false;
        }

    }
}
