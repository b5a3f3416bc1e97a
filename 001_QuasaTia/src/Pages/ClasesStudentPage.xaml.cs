/*
 * Code-behind for a tabbed page whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClasesStudentPage : TabbedPage
    {
        public ClasesStudentPage()
        {
            // Builds the tabs and controls from the XAML; named elements are null before this.
            InitializeComponent();
        }
    }
}
