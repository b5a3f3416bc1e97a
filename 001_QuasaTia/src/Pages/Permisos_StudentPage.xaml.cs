/*
 * Xamarin.Forms page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Permisos_StudentPage : ContentPage
	{
		public Permisos_StudentPage()
		{
			// Creates the XAML-declared controls; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
