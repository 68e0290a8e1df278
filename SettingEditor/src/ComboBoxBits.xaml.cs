/*
 * Shows a flag list as the text of a combo box. The object bound to ItemsSource is turned into
 * text by its string conversion, and that text is refreshed when ItemsSource is replaced or when a
 * check box in the list is clicked. The check boxes change the bits in that same object through
 * their bindings, so the click handler only has to read it again.
 */
using System.Windows;
using System.Windows.Controls;
using System;

namespace SettingEditor
{
    /// <summary>
    /// Interaction logic for ComboBoxBits.xaml
    /// </summary>
    public partial class ComboBoxBits : UserControl
    {
        public static readonly DependencyProperty _ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(object), typeof(ComboBoxBits), new UIPropertyMetadata(null, ItemSourceProperty_Changed));

        public object ItemsSource
        {
            get { return GetValue(_ItemsSourceProperty); }
            set { SetValue(_ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty _DisplayTextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ComboBoxBits), new UIPropertyMetadata(String.Empty));

        private static void ItemSourceProperty_Changed(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // the bits checked, e.g. "IN1,IN3"
            ((ComboBoxBits)source).Text = Convert.ToString(e.NewValue);
        }

        private void BitListCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // the check box has set its bit (IsChecked binding), show the new list
            Text = Convert.ToString(ItemsSource);
        }

        void HandleIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                ComboBox cmbx = sender as ComboBox;
                if (cmbx != null)
                {
                    var tempItemsSource = cmbx.ItemsSource;
                    // Setting null and then the same object back makes the combo box rebuild its
                    // items after it is enabled again; assigning the identical object alone would
                    // not count as a change.
                    cmbx.ItemsSource = null;
                    cmbx.ItemsSource = tempItemsSource;
                }
            }
        }

        public string Text
        {
            get { return (string)GetValue(_DisplayTextProperty); }
            set { SetValue(_DisplayTextProperty, value); }
        }

        public ComboBoxBits()
        {
            InitializeComponent();
        }
    }
}
