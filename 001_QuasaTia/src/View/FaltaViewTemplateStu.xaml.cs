/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaltaViewTemplateStu : ContentView
    {
        public FaltaViewTemplateStu()
        {
            // Creates the XAML-declared controls, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
