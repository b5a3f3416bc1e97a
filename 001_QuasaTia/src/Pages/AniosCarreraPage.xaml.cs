/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuasaTia.Pages;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AniosCarreraPage : ContentPage
    {
        public AniosCarreraPage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
