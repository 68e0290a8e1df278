/*
 * Multi-binding converter that returns true only when the first bound value is non-null and the
 * second is a TabItem whose header text contains "DNP3" or "60870-5-101". With fewer than two
 * values it returns false. It works one way only, since ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls;

namespace Comms_Editor2
{
    public class IsAdvancedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;
            bool dnpOrIec = false;

            // Fewer than two values leaves both flags false, so the result is false.
            if (values.Length > 1)
            {
                result = values[0] != null;
                // values[1] is expected to be a TabItem with a header; any other object gives
                // false.
                TabItem tbmain = values[1] as TabItem;

                if (tbmain != null && tbmain.Header != null && tbmain.Header.ToString().Contains("DNP3"))
                {
                    dnpOrIec = true;
                }
                else if (tbmain != null && tbmain.Header != null && tbmain.Header.ToString().Contains("60870-5-101"))
                {
                    dnpOrIec = true;
                }
            }

            // A null first value forces false whatever tab is selected.
            return (!result)
                ? false
                : dnpOrIec;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, CultureInfo culture)
        {
            throw new Exception("ConvertBack");
        }
    }
}
