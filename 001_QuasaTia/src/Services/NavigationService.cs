/*
 * Maps plain page-name strings to page instances. SetMainPage replaces the application's root page
 * with a new master or login page. Navigate pushes a freshly built page onto App.Navigator, and
 * Back pops the top page from it. A name must match a case label exactly, because string switches
 * compare ordinally and case-sensitively; any other string makes the call return without
 * navigating or raising an error. Navigate and Back dereference App.Navigator, so it must be set
 * before either is called.
 */
using System.Threading.Tasks;
using QuasaTia.Pages;
using Xamarin.Forms;

namespace QuasaTia.Services
{
    public class NavigationService
    {
        /// <summary>
        /// This swaps the whole root page rather than pushing onto a stack. "MasterPage" and
        /// "LoginPage" are the only recognized names; anything else leaves the current root
        /// unchanged.
        /// </summary>
        public void SetMainPage(string pageName)
        {
            switch (pageName)
            {
                case "MasterPage":
                    Application.Current.MainPage = new MasterPage();
                    break;
                case "LoginPage":
                    Application.Current.MainPage = new LoginPage();
                    break;
            }
        }

        /// <summary>
        /// Each call builds a new page instance, so a page opened twice does not keep state from
        /// the earlier visit. The returned task completes once the push has finished.
        /// </summary>
        public async Task Navigate(string pageName)
        {
            switch (pageName)
            {
                case "AyudaPage":
                    await App.Navigator.PushAsync(new AyudaPage());
                    break;
                case "SelectStudentPage":
                    await App.Navigator.PushAsync(new SelectStudentPage());
                    break;
                case "ProcMatriculaPage":
                    await App.Navigator.PushAsync(new ProcMatriculaPage());
                    break;
                case "EmpleadosListPage":
                    await App.Navigator.PushAsync(new EmpleadosListPage());
                    break;
                case "TomaFotografiaPage":
                    await App.Navigator.PushAsync(new TomaFotografiaPage());
                    break;
                case "Estudiantes_SeguimientoPage":
                    await App.Navigator.PushAsync(new Estudiantes_SeguimientoPage());
                    break;
                case "MenuDatosEstudiantes":
                    await App.Navigator.PushAsync(new MenuDatosEstudiantes());
                    break;
                case "InfoStudentPage":
                    await App.Navigator.PushAsync(new InfoStudentPage());
                    break;
                case "FaltaStudentPage":
                    await App.Navigator.PushAsync(new FaltaStudentPage());
                    break;
                case "HistorialStudentPage":
                    await App.Navigator.PushAsync(new HistorialStudentPage());
                    break;
                case "ClasesStudentPage":
                    await App.Navigator.PushAsync(new ClasesStudentPage());
                    break;
                case "ClinicaConsultaPage":
                    await App.Navigator.PushAsync(new ClinicaConsultaPage());
                    break;
                case "Permisos_StudentPage":
                    await App.Navigator.PushAsync(new Permisos_StudentPage());
                    break;
                case "ComplementosPage":
                    await App.Navigator.PushAsync(new ComplementosPage());
                    break;
                case "CargoBecas":
                    await App.Navigator.PushAsync(new CargoBecas());
                    break;
                case "EvaluacionPorModulo":
                    await App.Navigator.PushAsync(new EvaluacionPorModulo());
                    break;
                case "PendientesCompleMatricula":
                    await App.Navigator.PushAsync(new PendientesCompleMatricula());
                    break;
                case "RolesUserPage":
                    await App.Navigator.PushAsync(new RolesUserPage());
                    break;
                case "RolesUserAreaPage":
                    await App.Navigator.PushAsync(new RolesUserAreaPage());
                    break;
                case "AniosCarreraPage":
                    await App.Navigator.PushAsync(new AniosCarreraPage());
                    break;
                case "Asignatura_Asignada_Page":
                    await App.Navigator.PushAsync(new Asignatura_Asignada_Page());
                    break;
                case "CamaraProcesoMatricula":
                    await App.Navigator.PushAsync(new CamaraProcesoMatricula());
                    break;
                case "CalculoPromedioPage":
                    await App.Navigator.PushAsync(new CalculoPromedioPage());
                    break;
                case "HistorialSeguimientoPage":
                    await App.Navigator.PushAsync(new HistorialSeguimientoPage());
                    break;
                // This key does not match the class it opens: it pushes the tracking page from the
                // Views.TrackingAnotaciones namespace, so callers must use this string and not
                // that class name.
                case "TrackingAnotacionesPage":
                    await App.Navigator.PushAsync(new Views.TrackingAnotaciones.ProductDeliveryTrackingPage());
                    break;
            }
        }

        /// <summary>
        /// Removes the top page pushed through Navigate and returns the caller to the page beneath
        /// it.
        /// </summary>
        public async Task Back()
        {
            await App.Navigator.PopAsync();
        }
    }
}
