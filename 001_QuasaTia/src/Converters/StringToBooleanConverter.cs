/*
 * Reports an input error: true only when the bound bool is false, the parameter is an Entry with
 * non-empty text, and that text has no @ sign.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuasaTia.Converters
{
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var entry = parameter as Entry;
            return value is bool enfocado && !enfocado && entry != null && !string.IsNullOrEmpty(entry.Text) && !entry.Text.Contains("@");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
