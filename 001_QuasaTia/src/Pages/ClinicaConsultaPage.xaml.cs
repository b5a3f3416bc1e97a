using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Syncfusion.SfDataGrid.XForms;
using QuasaTia.Data;
namespace QuasaTia.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClinicaConsultaPage : TabbedPage
	{
		/// <summary>
		/// Inicializa la vista del componente de clinica donde muestra toda la informacion de las consultas e incapacidades del estudiantes
		/// </summary>
		public ClinicaConsultaPage()
		{
			// All tabs come from the XAML; this constructor loads no data.
			InitializeComponent();
		}
	}
}
