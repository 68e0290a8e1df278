/*
 * Dialog for choosing between USB and UDP and for editing the UDP address and port. The caller
 * reads the properties after ShowDialog returns true. OK keeps the dialog open until the port text
 * parses as a 16-bit unsigned number.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for WindowOptions.xaml
    /// </summary>
    public partial class WindowOptions : Window
    {
        public bool UDP_IsUsed
        {
            get
            {
                return (bool)radioUDP.IsChecked;
            }
        }

        public string UDP_Address
        {
            get
            {
                return textUDP_Address.Text;
            }
        }

        public UInt16 UDP_Port
        {
            get
            {
                // Parse throws on text outside 0..65535; after an OK close the text has already
                // passed TryParse in Click_OK.
                return UInt16.Parse(textUDP_Port.Text);
            }
        }

        public WindowOptions( bool UseUDP, String UDP_Address, UInt16 UDP_Port, Double x, Double y, string HelpFile)
        {
            InitializeComponent();
            _HelpFile = HelpFile;
            // Centres the window on (x, y) using its declared size, e.g. Width 400 at x 600 gives
            // Left 400.
            Left = x - (Width / 2);
            Top = y - (Height / 2);
            radioUSB.IsChecked = !UseUDP;
            radioUDP.IsChecked = UseUDP;
            textUDP_Address.Text = UDP_Address;
            textUDP_Port.Text = UDP_Port.ToString();

        }

        private void Click_OK(object sender, RoutedEventArgs e)
        {
            UInt16 result;
            if (!UInt16.TryParse(textUDP_Port.Text, out result))
            {
                MessageBox.Show("Error in Port Number, Range 0..65535",
                                "Error", 
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return;
            }
            DialogResult = true;
            Close();
        }

        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        /// <summary>
        /// Help file path given to the constructor; every help request opens the communications
        /// options topic in it.
        /// </summary>
        string _HelpFile = "";
        private void DoHelp()
        {
            HelpHelper.ShowHelp(_HelpFile, "::/communicationsoptions.htm");
        }
        private void Click_Help(object sender, RoutedEventArgs e)
        {
            DoHelp();
        }

        private void WinHelp(object sender, ExecutedRoutedEventArgs e)
        {
            DoHelp();
        }

        /// <summary>
        /// Pressing the mouse on the element wired to this handler drags the window.
        /// </summary>
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
