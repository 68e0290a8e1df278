/*
 * Shows a small input dialog that either lists commands as check boxes or asks for one integer or
 * decimal number, as chosen by the EditorMode passed in. The constructor reveals only the controls
 * for that mode, plus a hint of the allowed range when both bounds are given. Click_OK then checks
 * the entry and leaves the result in iValue or dValue before closing with a true result; a bad
 * entry keeps the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for WindowContextInput.xaml
    /// </summary>
    public partial class WindowContextInput : Window
    {
        /// <summary>
        /// UNDEFINED takes neither constructor branch, so no list or number controls are made
        /// visible for it.
        /// </summary>
        public enum EditorMode
        {
            UNDEFINED = 0,
            LIST = 1,
            NUMBER_D = 2,
            NUMBER_I = 3,
        };

        /// <summary>
        /// iValue carries the check-box bit mask in LIST mode or the integer in NUMBER_I; Click_OK
        /// resets it to 0 first, but dValue keeps its old value until a number parses.
        /// </summary>
        public int iValue;
        public double dValue;
        /// <summary>
        /// Bounds are boxed and compared by unboxing, so they must hold int for NUMBER_I and double
        /// for NUMBER_D or the casts throw; if either is null, no range is shown or checked.
        /// </summary>
        private object _Max;
        private object _Min;
        private WindowContextInput.EditorMode _em;
        private string _HelpFile = "";
        private string _HelpContext = "";

        public WindowContextInput(string t, EditorMode em, ObservableCollection<string> Cmds, object Min, object Max, string HelpFile, string HelpContext)
        {
            InitializeComponent();
            _em = em;
            _Max = Max;
            _Min = Min;
            this.Title = "Set " + t;
            _HelpFile = HelpFile;
            _HelpContext = HelpContext;

            if (em == EditorMode.LIST)
            {
                Commands.Visibility = Visibility.Visible;
                Thickness t2 = new Thickness(2);
                foreach (string s in Cmds)
                {
                    CheckBox cb = new CheckBox();
                    cb.Content = s;
                    cb.Margin = t2;
                    Commands.Items.Add(cb);
                }
            }
            else if (em == EditorMode.NUMBER_D || em == EditorMode.NUMBER_I)
            {
                ImageBox.Visibility = Visibility.Visible;
                numberBox.Visibility = Visibility.Visible;
                if (_Min != null && _Max != null)
                {
                    txtHintBox.Visibility = Visibility.Visible;
                    txtHintBox.Text = _Min.ToString() + " <= x <= " + _Max.ToString();
                }
            }
        }

        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void DoHelp()
        {
            HelpHelper.ShowHelp(_HelpFile, _HelpContext);
        }

        private void Click_Help(object sender, RoutedEventArgs e)
        {
            DoHelp();      
        }

        private void WinHelp(object sender, ExecutedRoutedEventArgs e)
        {
            DoHelp();
        }

        private void Click_OK(object sender, RoutedEventArgs e)
        {
            // Each check box gets the next bit, the first box bit 0: with three boxes and the
            // first and third ticked, iValue is 1 | 4 = 5.
            int b = 1;
            iValue = 0;
            if (_em == EditorMode.LIST)
            {
                foreach (CheckBox cb in Commands.Items)
                {
                    if (cb.IsChecked==true)
                    {
                        iValue |= b;
                    }
                    b <<= 1;
                }
            }
            else if (numberBox.Visibility == Visibility.Visible)
            {
                if (_em == EditorMode.NUMBER_I)
                {
                    if (false == int.TryParse(numberBox.Text, out iValue))
                    {
                        MessageBox.Show("Invalid Number", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Returning without a DialogResult keeps the dialog open so the user can
                        // correct the entry.
                        return;
                    }

                    if (_Min != null && _Max != null)
                    {
                        // Both bounds are inclusive: with Min 1 and Max 10, the values 1 and 10
                        // pass while 0 and 11 are rejected.
                        if (iValue < (int)_Min || (int)_Max < iValue)
                        {
                            MessageBox.Show("Number Out Of Range", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }
                else
                {
                    // double.TryParse uses the current culture, so the decimal separator follows
                    // the user's regional settings.
                    if (false == double.TryParse(numberBox.Text, out dValue))
                    {
                        MessageBox.Show("Invalid Number", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    if (_Min != null && _Max != null)
                    {
                        if (dValue < (double)_Min || (double)_Max < dValue)
                        {
                            MessageBox.Show("Number Out Of Range", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }
            }

            this.DialogResult = true;
            this.Close();
        }
    }
}
