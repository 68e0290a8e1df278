using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;

namespace Comms_Editor2
{
    public partial class AboutWindow : Window
    {
        public AboutWindow(string AppName, string Version, string Copyright, double x, double y)
        {
            InitializeComponent();
            Left = x - this.Width / 2;
            Top = y - this.Height / 2;
            txtAppName.Text = AppName;
            txtVersion.Text = Version;
            txtCopyrht.Text = Copyright;
        }
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        void Click_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Click_EmailLink(object sender, RoutedEventArgs e)
        {
            #region Launch email with default mail client

            // If the mail handler fails to start, the exception is swallowed, so the dialog stays
            // open and nothing is reported.
            try
            {
                Process.Start("mailto:support@vendor.example?subject=DRARODEX Product Support:Communication Protocol Editor&body=" + txtVersion.Text + "\r\n");
            }
            catch (Exception)
            {
            }
            #endregion  //Launch email with default mail client
        }
    }
}
