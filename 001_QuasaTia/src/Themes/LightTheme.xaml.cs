/*
 * Code-behind for a XAML resource dictionary compiled at build time; the constructor loads its
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
