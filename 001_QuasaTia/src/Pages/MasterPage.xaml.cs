/*
 * Builds the root menu-and-detail page: a menu pane and a navigation stack that starts at the
 * options page, with the stack and this page both published through static App fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
        {
            InitializeComponent();
            Master = new MenuPage();
            App.Navigator = new NavigationPage(new MenuOpcionesPage());
            Detail = App.Navigator;
            App.Master = this;
        }
    }
}
