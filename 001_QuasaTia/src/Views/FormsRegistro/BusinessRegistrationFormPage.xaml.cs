using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Views.FormsRegistro
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BusinessRegistrationFormPage : ContentPage
	{
		public BusinessRegistrationFormPage()
		{
			InitializeComponent();
		}
	}
}
