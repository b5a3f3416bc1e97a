/*
 * Code-behind for a ContentView whose content comes entirely from its XAML, compiled at build
 * time, which the constructor loads.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
    
namespace QuasaTia.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaltaViewTemplate : ContentView
    {
        public FaltaViewTemplate()
        {
            InitializeComponent();
        }
    }
}
