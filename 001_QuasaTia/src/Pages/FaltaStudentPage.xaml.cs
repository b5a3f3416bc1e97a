/*
 * Tabbed page built from XAML that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using QuasaTia.View;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaltaStudentPage : TabbedPage
    {
        public FaltaStudentPage()
        {
            // Loads the XAML content, so it must run before any of its elements are used.
            InitializeComponent();
        }
    }
}
