/*
 * Turns a bound ListBox into its ActualWidth minus an integer margin taken from the converter
 * parameter, for width bindings.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Tobii.ISConfig.Common.Converters
{
    public class ListBoxToWidthConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            if (o is ListBox box)
            {
                // A missing or non-numeric parameter leaves i at 0; for example, width 300 with
                // "20" gives 280, and with no parameter gives 300.
                int.TryParse(parameter as string, out var i);
                return box.ActualWidth - i;
            }
            return 0;
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
