/*
 * Colours a field by validation state: it reuses StringToBooleanConverter to detect an error and
 * returns red when there is one.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuasaTia.Converters
{
    public class ErrorValidationColorConverter : IValueConverter
    {
        public int PageVariantParameter { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (new StringToBooleanConverter().Convert(value, targetType, parameter, culture) is true)
            {
                return Color.FromHex("#FF4A4A");
            }
            // With no error, a true value gives the page-variant colour (variant 0 picks one hex
            // value, any other variant white), and anything else is transparent.
            return value is true ? Color.FromHex(PageVariantParameter == 0 ? "#5D4CF7" : "#FFFFFF") : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
