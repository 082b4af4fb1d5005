/*
 * Maps an int to Collapsed when it is below 2 and to Visible otherwise. A non-int value counts as
 * 0; for example, 1 gives Collapsed and 2 gives Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalsaVia.Converters
{
    public class IntIsLessThan2ToCollapsed : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is int i ? i : 0) < 2 ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only.
            throw new NotImplementedException();
        }
    }
}
