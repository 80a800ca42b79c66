/*
 * Combines two bound bools into one Visibility for a WPF multi-binding. Each bool goes through its
 * own inner converter, and only when both results are Visible does it return TrueVisibility;
 * otherwise it returns FalseVisibility. ConverterOfFirstBool and ConverterOfSecondBool must be
 * set, and must return Visibility values, before Convert runs.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tobii.ISConfig.Common.Converters
{
    public sealed class TwoBoolToVisibilityConverter : IMultiValueConverter
    {
        public TwoBoolToVisibilityConverter()
        {
            TrueVisibility = Visibility.Visible;
            FalseVisibility = Visibility.Collapsed;
        }

        public Visibility TrueVisibility { get; set; }

        public Visibility FalseVisibility { get; set; }

        public IValueConverter ConverterOfFirstBool { get; set; }

        public IValueConverter ConverterOfSecondBool { get; set; }

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least two non-null entries; a non-bool entry, such as an unset binding
            // value, returns FalseVisibility before either inner converter runs.
            if (value[0].GetType() != typeof(bool) || value[1].GetType() != typeof(bool)) return FalseVisibility;

            var visibilityOfFirstBool = (Visibility)(ConverterOfFirstBool.Convert(value[0], targetType, parameter, culture));
            var visibilityOfSecondBool = (Visibility)(ConverterOfSecondBool.Convert(value[1], targetType, parameter, culture));
            
            // With BoolToVisibilityConverter defaults, true and true give TrueVisibility, and any
            // false gives FalseVisibility.
            if (visibilityOfFirstBool == Visibility.Visible && visibilityOfSecondBool == Visibility.Visible)
            {
                return TrueVisibility;
            }
            return FalseVisibility;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // Always returns a one-element array, whatever the number of targets: Visible maps to
            // true, and anything else maps to false.
            if (value.GetType() != typeof(Visibility)) return new object[] { false };
            return new object[] { (Visibility)value == Visibility.Visible };
        }
    }
}
