/*
 * A reusable view compiled from its XAML markup, with a constructor that only loads that markup.
 */
using System.Runtime.InteropServices.ComTypes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermisosViewTemplate : ContentView
    {
        public PermisosViewTemplate()
		{
            // Builds the children declared in the XAML; without this call the view shows nothing.
            InitializeComponent();          
        }
    }
}
