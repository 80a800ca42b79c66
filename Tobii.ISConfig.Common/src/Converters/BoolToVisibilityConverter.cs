/*
 * Maps a bool to one of two settable Visibility values for WPF bindings, and maps back by
 * comparing with TrueVisibility; by default true is Visible and false is Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Tobii.ISConfig.Common.Converters
{
    public sealed class BoolToVisibilityConverter : IValueConverter
    {
        public BoolToVisibilityConverter()
        {
            TrueVisibility = Visibility.Visible;
            FalseVisibility = Visibility.Collapsed;
        }

        public Visibility TrueVisibility { get; set; }

        public Visibility FalseVisibility { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a bool; null or any other type makes the unboxing cast throw.
            return (bool)value ? TrueVisibility : FalseVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value other than TrueVisibility converts back to false, FalseVisibility
            // included.
            return (Visibility)value == TrueVisibility;
        }
    }
}
