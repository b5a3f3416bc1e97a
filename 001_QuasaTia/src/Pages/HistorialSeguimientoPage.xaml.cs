/*
 * Code-behind for a Xamarin.Forms content page whose layout is declared in XAML and compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin;
using QuasaTia;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorialSeguimientoPage : ContentPage
    {
        public HistorialSeguimientoPage()
        {
            // Builds the XAML-declared content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
