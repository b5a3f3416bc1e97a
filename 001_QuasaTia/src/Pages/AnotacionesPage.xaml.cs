/*
 * Lets the user write a titled note about one student, send it to a web API, or open a tracking
 * view of that student's notes. The constructor keeps the student's code and name for both actions
 * and shows the name in the header. Saving checks connectivity and both entries, then posts the
 * note with credentials and the base URL from the first stored user and parameter rows. The
 * tracking tap sets a view model on the shared main view model, navigates, then closes every
 * popup.
 */
using MvvmHelpers;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.ViewModels;
using QuasaTia.ViewModels.TrackingAnotaciones;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnotacionesPage : PopupPage
    {
        #region Atributos
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;

        string codigoEstudiante;
        string nombreEstudiante;
        #endregion

        #region Constructores
        public AnotacionesPage(string codigoEstudiante, string nombreEstudiante)
        {
            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            this.codigoEstudiante = codigoEstudiante;
            this.nombreEstudiante = nombreEstudiante;
            // Lowering first matters because ToTitleCase leaves all-caps words as they are, so
            // "ANA PEREZ" becomes "Ana Perez" only after ToLower.
            lbl_anotacion.Text = $"Nueva Anotación {CultureInfo.InvariantCulture.TextInfo.ToTitleCase(nombreEstudiante.ToLower())}";

        }
        #endregion

        #region Eventos
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        private void btn_guardar_Clicked(object sender, EventArgs e)
        {
            GuardarAnotacion();
        }
        #endregion

        #region Metodos
        private async void GuardarAnotacion()
        {
            // Connectivity is checked before anything else, so offline no local data is read and
            // no validation message appears.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                return;
            }

            //Obtener Datop de parametros
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //Validaciones
            if (string.IsNullOrEmpty(TituloEntry.Text))
            {
                await dialogService.ShowMessage("Notificación", $"Debes ingresar un título");
                return;
            }
            if (string.IsNullOrEmpty(DescripcionEntry.Text))
            {
                await dialogService.ShowMessage("Notificación", $"Debes ingresar una descripción");
                return;
            }

            // The button stays disabled while the request runs so the same note cannot be posted
            // twice; both exit paths below restore it and hide the spinner.
            ActivityIndcator.IsRunning = true;
            btn_guardar.IsEnabled = false;
            ActivityIndcator.IsVisible = true;

           var anotacion = new PostAnotaciones
           {
               i_Usuario = user.UserName,
               i_Anotacion = DescripcionEntry.Text,
               i_Encabezado = TituloEntry.Text,
               i_CodigoEstudiante = codigoEstudiante,
           };

            string controller = $"/Estudiantes/API_POST_Anotaciones";
            // The request goes to the stored base URL plus "/api" plus the controller path,
            // authorized with the stored token type and access token.
            Response response = await apiService.PostSinList(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken, anotacion);

            if (!response.IsSuccess)
            {
                // The entries keep their text here so the user can retry without typing again.
                await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");
                ActivityIndcator.IsRunning = false;
                btn_guardar.IsEnabled = true;
                ActivityIndcator.IsVisible = false;
                return;
            }

            // After a successful save the popup stays open with empty entries and a confirmation
            // label, ready for another note.
            DescripcionEntry.Text = "";
            TituloEntry.Text = "";
            lbl_msjGuardar.IsVisible = true;

            ActivityIndcator.IsRunning = false;
            ActivityIndcator.IsVisible = false;
            btn_guardar.IsEnabled = true;

        }
        protected override bool OnBackgroundClicked()
        {
            CloseAllPopup();
            // Returning false stops the popup library from closing the page itself, since
            // CloseAllPopup already removes every popup.
            return false;
        }

        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }
        #endregion

        private async void Vertracking_Tapped(object sender, EventArgs e)
        {
            MainViewModel main = MainViewModel.GetInstance();
            // The view model is set before navigating so it holds this student's code and name
            // when the tracking page opens.
            main.TrackingAnotacionEstudiante = new TrackingAnotacionesViewModel(codigoEstudiante,nombreEstudiante);
            await navigationService.Navigate("TrackingAnotacionesPage");
            CloseAllPopup();
        }
    }
}
