/*
 * Tabbed Xamarin.Forms page whose tabs and content come only from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistorialStudentPage : TabbedPage
	{
		public HistorialStudentPage ()
		{
			// Builds the XAML-declared tabs; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
