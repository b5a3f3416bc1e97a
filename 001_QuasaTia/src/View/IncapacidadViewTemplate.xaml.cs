/*
 * Code-behind for a reusable Xamarin.Forms view whose layout is defined in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncapacidadViewTemplate : ContentView {
        public IncapacidadViewTemplate() {
            // Builds the children declared in XAML, so the view is empty without this call.
            InitializeComponent();
        }
    }
}
