/*
 * Reusable Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight;

namespace QuasaTia.View.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleEmailEntry : ContentView
    {
        public SimpleEmailEntry()
        {
            // Builds the XAML-declared child elements; without this call the view has no content.
            InitializeComponent();
        }
    }
}
