/*
 * A Xamarin.Forms content view whose layout comes from its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicaViewTemplat : ContentView
    {
        public ClinicaViewTemplat()
        {
            // Builds the XAML-defined children, so it must run before they are used.
            InitializeComponent();
        }
    }
}
