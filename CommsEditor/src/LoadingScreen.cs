using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionStatus
{
    /// <summary>
    /// Small modal status window: a picture and a message. It closes when CloseForm is set (from
    /// any thread), or, with OpaqueStyle, by itself after fading in and showing for a moment.
    /// </summary>
    public class LoadingScreen : Form
    {
        private volatile bool m_CloseForm = false;
        private PictureBox Picture = new PictureBox();
        private Label Message = new Label();
        private Timer CloseTimer = new Timer();
        private int Ticks = 0;
        public ProgressBar loadingBar1 = new ProgressBar();
        public bool OpaqueStyle = false;

        public bool CloseForm
        {
            get { return m_CloseForm; }
            set { m_CloseForm = value; }
        }

        public LoadingScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 70);
            Picture.SetBounds(10, 10, 32, 32);
            Picture.SizeMode = PictureBoxSizeMode.StretchImage;
            Message.SetBounds(50, 10, 200, 32);
            loadingBar1.SetBounds(10, 50, 240, 12);
            loadingBar1.Style = ProgressBarStyle.Marquee;
            loadingBar1.Visible = false;
            Controls.AddRange(new Control[] { Picture, Message, loadingBar1 });
            CloseTimer.Interval = 50;
            CloseTimer.Tick += CloseTimer_Tick;
            Load += (s, e) => CloseTimer.Start();
        }

        public void Display(Image Image, string Text)
        {
            Picture.Image = Image;
            Message.Text = this.Text = Text;
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            // With OpaqueStyle the window fades in over 10 ticks and closes 20 ticks later.
            if (OpaqueStyle && ++Ticks <= 10)
            {
                Opacity = Ticks / 10.0;
            }
            if (CloseForm || (OpaqueStyle && Ticks >= 30))
            {
                CloseTimer.Stop();
                Close();
            }
        }
    }
}
