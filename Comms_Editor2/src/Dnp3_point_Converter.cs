/*
 * Three WPF value converters tie a numeric point or address field to a text box; they share one
 * shape and differ only in the upper limit: 65534, 255 and 65535. Convert just renders the value
 * as text. ConvertBack parses the text to an int, where empty text gives 0. A parse failure or an
 * out-of-range number shows a message box, and ConvertBack still returns a number instead of
 * failing the binding.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Comms_Editor2
{
    public class Dnp3_point_Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture) {
            string s = value.ToString();
            // Stays 0 when the text is empty or Int32.Parse throws, and that 0 is what gets
            // returned in those cases.
            int i = 0;

            if (!string.IsNullOrEmpty(s)) {
                try {
                    i = Int32.Parse(s);

                    // Out-of-range values are clamped before the throw, which only routes to the
                    // catch below so the user sees the message; the clamped value is still
                    // returned.
                    if (i < 0) {
                        i = 0;
                        throw new InvalidOperationException("The target must be > 0");
                    }

                    // E.g. "70000" returns 65534 and "-3" returns 0, each after a message box.
                    if (i > 65534) {
                        i = 65534;
                        throw new InvalidOperationException("The target must be < 65535");
                    }
                }
                catch (Exception error) {
                    // Catches the range errors above as well as Int32.Parse format and overflow
                    // errors, so no exception reaches the binding.
                    MessageBox.Show(error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            return i;
        }
    }

    public class i103_point_Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture) {
            string s = value.ToString();
            int i = 0;

            if (!string.IsNullOrEmpty(s)) {
                try {
                    i = Int32.Parse(s);

                    if (i < 0) {
                        i = 0;
                        throw new InvalidOperationException("The target must be > 0");
                    }

                    // Same pattern with a ceiling of 255, so "300" returns 255 after the message.
                    if (i > 255) {
                        i = 255;
                        throw new InvalidOperationException("The target must be < 256");
                    }
                }
                catch (Exception error) {
                    MessageBox.Show(error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            return i;
        }
    }

    
    public class i101_ioa_Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture) {
            string s = value.ToString();
            int i = 0;

            if (!string.IsNullOrEmpty(s)) {
                try {
                    i = Int32.Parse(s);

                    if (i < 0) {
                        i = 0;
                        throw new InvalidOperationException("The target must be > 0");
                    }

                    // Ceiling here is 65535, one above the first converter's limit.
                    if (i > 65535) {
                        i = 65535;
                        throw new InvalidOperationException("The target must be < 65536");
                    }
                }
                catch (Exception error) {
                    MessageBox.Show(error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            return i;
        }
    }
}
