/*
 * A view with no drawing of its own that only carries a bindable string Source property, so
 * bindings and styles can set it.
 */
using Xamarin.Forms;

namespace QuasaTia.Controls
{
    public class SVGImage : Xamarin.Forms.View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(SVGImage));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }
}
