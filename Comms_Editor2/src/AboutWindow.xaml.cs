using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Diagnostics;

namespace Comms_Editor2
{
    public partial class AboutWindow : Window
    {
        public AboutWindow(string AppName, string Version, string Copyright, Double x, Double y, string Ico, string Img)
        {
            InitializeComponent();

            Icon = BitmapFrame.Create(new Uri(Ico, UriKind.RelativeOrAbsolute));
            imgAbout.Source = BitmapFrame.Create(new Uri(Img, UriKind.RelativeOrAbsolute));;

            // Centres the window on (x, y) using its preset size; e.g. with Width 400 and x 1000,
            // Left is 800.
            Left = x - Width / 2.0f;
            Top = y - Height / 2.0f;

            txtAppName.Text = AppName;
            txtVersion.Text = Version;
            txtCopyrht.Text = Copyright;
        }
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Click_EmailLink(object sender, RoutedEventArgs e)
        {
            try
            {
                // The subject carries the app name and the body the version; any exception from
                // starting the mail handler is ignored.
                Process.Start("mailto:support@vendor.example?subject=Vendor Product Support:" + txtAppName.Text + "&body=" + txtVersion.Text + "\r\n");
            }
            catch (Exception ) { }
        }
    }
}
