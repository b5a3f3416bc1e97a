/*
 * Code-behind for a XAML page compiled at build time; it adds no logic of its own.
 */
using Xamarin.Forms.Xaml;
using QuasaTia.ViewModels;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOpcionesPage : Xamarin.Forms.ContentPage
    {
        public MenuOpcionesPage()
        {
            // Creates the controls declared in the page's XAML; without this call the page shows
            // no content.
            InitializeComponent();
        }
    }
}
