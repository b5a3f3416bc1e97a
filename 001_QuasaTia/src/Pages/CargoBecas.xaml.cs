using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    /**
     * Lista el estado de cuenta junto con sus valores
     */
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CargoBecas : TabbedPage
    {
        public CargoBecas()
        {
            // Builds the tabs declared in the XAML; named elements exist only after this.
            InitializeComponent();
        }
    }
}
