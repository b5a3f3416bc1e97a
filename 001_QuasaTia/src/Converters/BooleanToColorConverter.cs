/*
 * Picks an application resource colour from a boolean: the resource keyed PrimaryColor when true,
 * and Gray-300 for false or any non-bool value; converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuasaTia.Converters
{
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is bool enfocado && enfocado ? "PrimaryColor" : "Gray-300"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
