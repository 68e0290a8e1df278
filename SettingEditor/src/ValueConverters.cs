using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SettingEditor
{
    /// <summary>
    /// An inverted bool holds true when it shows Disabled, so its check box shows the opposite.
    /// </summary>
    public class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }

    /// <summary>
    /// An address is kept as an int (its setting writes it as a 16 bit word), the text box edits it
    /// as text; text that is no 16 bit number leaves the value as it was.
    /// </summary>
    public class AddressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ushort address;
            return ushort.TryParse((string)value, out address) ? (object)(int)address : DependencyProperty.UnsetValue;
        }
    }
}
