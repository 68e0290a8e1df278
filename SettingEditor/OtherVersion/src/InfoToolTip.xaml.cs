/*
 * Opens a popup with a title and text at a given position and closes it after a set number of
 * seconds. A one-second dispatcher timer counts TimeOut down, and the popup closes once the count
 * is zero while the pointer is not over it, or at once on a mouse click. Hovering only delays
 * closing: the count keeps falling, so leaving after it has run out closes the popup on the next
 * tick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SettingEditor
{
    /// <summary>
    /// Interaction logic for InfoToolTip.xaml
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
            Timer.Tick += new EventHandler(this.TimerClock_Tick);
            Timer.IsEnabled = false;
            Timer.Interval = new TimeSpan(0, 0, 1);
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
        /// Starts the countdown. Seconds of 0 closes the popup on the first tick if the pointer is
        /// away; a negative value never reaches 0, so only a click closes it.
        /// </summary>
        public void Show(double Left, double Top, int Seconds)
        {
            ErrorMsgBox.PlacementRectangle = new Rect(Left, Top, this.ActualWidth, this.ActualHeight);
            ErrorMsgBox.IsOpen = true;
            TimeOut = Seconds;
            Timer.IsEnabled = true;
        }

        void DoHideStuff()
        {
            ErrorMsgBox.IsOpen = false;
            Timer.IsEnabled = false;
        }
        /// <summary>
        /// Counts down to zero and stops there, so a hover that outlasts the timeout leaves it at
        /// zero until the pointer leaves.
        /// </summary>
        private void TimerClock_Tick(object sender, EventArgs e)
        {
            if (TimeOut > 0)
            {
                TimeOut--;
            }
            if (!MouseHover)
            {
                if (TimeOut == 0)
                {
                    DoHideStuff();
                }
            }
        }

        private void MouseDown(object sender, MouseButtonEventArgs e)
        {
            DoHideStuff();
        }

        private void MouseEnter(object sender, MouseEventArgs e)
        {
            MouseHover = true;
        }

        private void MouseLeave(object sender, MouseEventArgs e)
        {
            MouseHover = false;
        }
    }
}
