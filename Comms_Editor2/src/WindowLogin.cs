/*
 * Asks the user for a device password. DeviceLogin first tries the password it was given against
 * the relay. Only if the relay refuses it does it keep showing WindowLogin, until a typed password
 * is accepted or the dialog is cancelled. Each successful login is followed at once by a logout,
 * so the session only serves as a check. The caller gets a bool back, and after a success from the
 * dialog, the new password through the ref argument.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for WindowLogin.xaml
    /// </summary>
    public partial class WindowLogin : Window
    {
        /// <summary>
        /// Set only by Click_Login, upper-cased, so a typed 'abc1' comes back as 'ABC1'; it stays
        /// null when the dialog is cancelled.
        /// </summary>
        public string Password;

        public WindowLogin(double x, double y, bool ShowError)
        {
            InitializeComponent();
            this.Left = (x - this.Width / 2.0);
            this.Top = (y - this.Height / 2.0);
            // Login passes true here on every dialog after the first refused attempt, which
            // reveals the invalid-password text.
            if (ShowError)
            {
                txtInvalid.Visibility = Visibility.Visible;
            }
        }

        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Click_Login(object sender, RoutedEventArgs e)
        {
            Password = passwordBox.Password.ToUpper();
            this.DialogResult = true;
            this.Close();
        }

        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Click_Help(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Help", "ToDo");            
        }
    }
    public class DeviceLogin
    {
        public static bool Login(Window ParentWnd, ref String Password, double x, double y, bool UseUDP, string UDP_Address, ushort UDP_Port)
        {
            bool bReturnValue = false;
            bool bShowError = false;

            // If the comms reset fails, no login is tried, the user only sees the warning below,
            // and the result is false.
            if (CE.RelayCommunications.DoCommsReset(UseUDP, UDP_Address, UDP_Port))
            {
                if (CE.RelayCommunications.Login(Password, UseUDP, UDP_Address, UDP_Port))
                {
                    CE.RelayCommunications.Logout(UseUDP, UDP_Address, UDP_Port);
                    bReturnValue = true;
                }
                else
                {
                    bool bLoopLogin = true;
                    while (bLoopLogin)
                    {
                        // A new window is built on each pass, so nothing typed earlier is carried
                        // over.
                        WindowLogin windowLogin = new WindowLogin(x, y, bShowError);
                        windowLogin.Owner = ParentWnd;
                        if (false == windowLogin.ShowDialog())
                        {
                            bLoopLogin = false;
                        }
                        else
                        {
                            if (CE.RelayCommunications.Login(windowLogin.Password, UseUDP, UDP_Address, UDP_Port))
                            {
                                CE.RelayCommunications.Logout(UseUDP, UDP_Address, UDP_Port);
                                Password = windowLogin.Password;
                                bReturnValue = true;
                                break;
                            }
                        }
                        // Reached after a refused password or a cancel; it only matters for the
                        // next pass, where it makes the dialog show the error text.
                        bShowError = true;
                    }
                }
            }
            else
            {
                MessageBox.Show("Could not communicate with device", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return (bReturnValue);
        }
    }
}
