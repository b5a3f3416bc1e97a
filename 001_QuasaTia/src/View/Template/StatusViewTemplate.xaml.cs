/*
 * ContentView with no logic of its own; its expression-bodied constructor only builds the view
 * from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.View.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusViewTemplate : ContentView
    {
        public StatusViewTemplate() => InitializeComponent();
    }
}
