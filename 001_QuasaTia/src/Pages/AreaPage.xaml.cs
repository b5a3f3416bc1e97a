/*
 * A Xamarin.Forms content page whose layout is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RolesUserAreaPage : ContentPage
	{
		public RolesUserAreaPage ()
		{
            // Builds the view tree declared in the XAML.
            InitializeComponent ();           
		}
	}
}
