/*
 * A window base class whose constructor, when given true, removes the standard title bar and frame
 * and draws a 2-unit black border instead; false keeps the defaults.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Comms_Editor2
{
    public class CustWindow : Window
    {
        public CustWindow(bool Use)
        {
            if(Use)
            {
                this.WindowStyle = System.Windows.WindowStyle.None;
                this.BorderThickness = new System.Windows.Thickness(2.0);
                this.BorderBrush = Brushes.Black;
            }
        }
    }
}
