/*
 * Code-behind for a ContentView whose content is defined entirely in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.View.Forms
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmailEntry : ContentView
	{
		public EmailEntry ()
		{
			InitializeComponent ();
		}
	}
}
