/*
 * A WPF user control that exposes two bindable dependency properties, ItemsSource and Text, and
 * wires itself up from its XAML in the constructor. It also has a handler that, when a ComboBox
 * becomes enabled, reassigns that ComboBox's own ItemsSource so the list is rebuilt.
 */
using System.Windows;
using System.Windows.Controls;

namespace SettingEditor
{
    /// <summary>
    /// Interaction logic for ComboBoxBits.xaml
    /// </summary>
    public partial class ComboBoxBits : UserControl
    {
        /// <summary>
        /// Typed object so any value or collection can be bound; it defaults to null.
        /// </summary>
        public static readonly DependencyProperty _ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
                                                            typeof(object), typeof(ComboBoxBits),
                                                            new UIPropertyMetadata(null, ItemSourceProperty_Changed));

        public object ItemsSource
        {
            get => this.GetValue(_ItemsSourceProperty);

            set => this.SetValue(_ItemsSourceProperty, value);
        }

        private static void ItemSourceProperty_Changed(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Registered under the name Text to match the wrapper below; it defaults to an empty
        /// string rather than null.
        /// </summary>
        public static readonly DependencyProperty _DisplayTextProperty = DependencyProperty.Register("Text",
                                typeof(string), typeof(ComboBoxBits), new UIPropertyMetadata(string.Empty));

        private void BitListCheckBox_Click(object sender, RoutedEventArgs e)
        {
        }

        public string Text
        {
            get => (string)GetValue(_DisplayTextProperty);

            set => SetValue(_DisplayTextProperty, value);
        }

        public ComboBoxBits()
        {
            InitializeComponent();
        }

        private void HandleIsEnabledChanged(
            object sender,
            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Only the change to true does anything; a change to disabled is ignored.
            if ((bool)e.NewValue)
            {
                if (sender is ComboBox cb)
                {
                    System.Collections.IEnumerable source = cb.ItemsSource;
                    // Clearing first matters, because assigning the same collection straight back
                    // would be no change, so the ComboBox would not regenerate its items.
                    cb.ItemsSource = null;
                    cb.ItemsSource = source;
                }
            }
        }
    }
}
