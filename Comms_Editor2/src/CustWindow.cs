/*
 * Base window that, when Use is true, drops the system frame and draws a 2-pixel black border
 * instead.
 */
using System.Windows;

namespace Comms_Editor2
{
    public class CustWindow : Window
    {
        public CustWindow(bool Use)
        {
            if (Use)
            {
                this.WindowStyle = System.Windows.WindowStyle.None;
                this.BorderThickness = new Thickness(2);
                this.BorderBrush = System.Windows.Media.Brushes.Black;
            }
        }
    }
}
