/*
 * A Xamarin.Forms content page whose layout comes entirely from its compiled XAML.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpleadosListPage : ContentPage
    {
        public EmpleadosListPage()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
