using System;
using System.Drawing;
using System.Windows.Forms;

namespace SplashScreen
{
    /// <summary>
    /// Modal progress window shown while a relay transfer runs on another thread. The worker sets
    /// TimeToClose when it has finished, and the window then closes itself.
    /// </summary>
    public class SplashForm : Form
    {
        private volatile bool m_TimeToClose = false;
        private Timer CloseTimer = new Timer();
        public CustomProgressBar CustomPBar = new CustomProgressBar();

        public bool TimeToClose
        {
            get { return m_TimeToClose; }
            set { m_TimeToClose = value; }
        }

        public SplashForm()
        {
            Text = "Communicating with the relay";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 40);
            CustomPBar.SetBounds(10, 10, 280, 20);
            Controls.Add(CustomPBar);
            // The flag may already be set before the window shows, so it is polled from the start.
            CloseTimer.Interval = 50;
            CloseTimer.Tick += (s, e) => { if (TimeToClose) { CloseTimer.Stop(); Close(); } };
            Load += (s, e) => CloseTimer.Start();
        }
    }

    /// <summary>
    /// Progress bar of the splash window: shows the bytes already sent of all the bytes to send,
    /// in percent when PercentageCount is set.
    /// </summary>
    public class CustomProgressBar : ProgressBar
    {
        public bool PercentageCount = false;

        public void ShowFileSizes(float SentBytes, float TotalBytes, float FileBytes, int Files = 1)
        {
            Maximum = PercentageCount ? 100 : Math.Max(1, (int)TotalBytes);
            Value = TotalBytes > 0 ? (int)(SentBytes * Maximum / TotalBytes) : 0;
        }
    }
}
