/*
 * Starts the app: the constructor prepares the SQLite store from the given file name, starts a
 * version check against the API, then picks the first page from the first stored user.
 * LoadParameters saves the base URL, asks the server whether this version and build are current,
 * and if not, offers to open an update link. The version check is not awaited, so choosing the
 * first page does not wait for the server's answer.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Infrastructure;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;
using QuasaTia.View;
using QuasaTia.View.Forms;

using QuasaTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace QuasaTia
{
    public partial class App : Application
    {
        private DataService dataService;
        private ApiService apiService;
        public static NavigationPage Navigator { get; internal set; }
        public static MasterPage Master { get; internal set; }

        public App(string filename)
        {            
            InitializeComponent();

            this.dataService = new DataService();
            this.apiService = new ApiService();

            // Must run first, because LoadParameters and the user lookup below both go through
            // DataSQLite.Instancia.
            DataSQLite.Inicializador(filename);
            // Not awaited, so the constructor goes on to the user check once the version request
            // first yields.
            LoadParameters();

            // Only the first stored user counts; for example, a remembered user whose TokenExpires
            // was an hour ago falls through to LoginPage.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            if (user != null && user.IsRemembered && user.TokenExpires > DateTime.Now)
            {
                // The shared view model gets the user before MasterPage is created.
                MainViewModel main = MainViewModel.GetInstance();
                main.CurrentUser = user;
                MainPage = new MasterPage();
                

            }
            else
            {
                MainPage = new LoginPage();
                
            }
            
        }

        public static string BaseImageUrl { get; } = "https://cdn.syncfusion.com/essential-ui-kit-for-xamarin.forms/common/uikitimages/";

        private async void LoadParameters()
        {
            // The environment variable, when set, takes precedence over the URLBase application
            // resource.
            string urlBase = Environment.GetEnvironmentVariable("QUASATIA_URLBASE") ?? Application.Current.Resources["URLBase"].ToString();
            DataSQLite.Instancia.AddParameters(urlBase, "1");
            try
            {
                string currentVersion = VersionTracking.CurrentVersion;
                string currentBuild = VersionTracking.CurrentBuild;
                
                DevicePlatform devicePlatform = DeviceInfo.Platform;
                
                // The query string reports the app code, version, build, platform and device
                // maker, with the employee code sent as 0.
                string ControllerVersion = $"/Users/API_VerificarVersionAPP?i_app={"APPSIS"}&i_CurrentVersion={ currentVersion }&i_CurrentBuild={ currentBuild }&i_plataforma={ devicePlatform }&i_CodigoEmpleado={0}&i_manufacturer={DeviceInfo.Manufacturer}";                
                
                Response ResponseVersion = await this.apiService.GetFirs(urlBase, "/api", ControllerVersion, "T", "T"); //API Version
                
                if (ResponseVersion.IsSuccess)
                {
                    // A result of exactly "A" means no prompt is shown; any other result is
                    // treated as a message and a link.
                    if (ResponseVersion.Result.ToString() == "A"){
                        //Aplicacion Actualizada
                    }
                    else
                    {
                        // Expects text split by '*'; for example, "New build*target" shows "New
                        // build" in the alert and opens "target" if the user taps Yes.
                        string[] Descripcion = ResponseVersion.Result.ToString().Split('*');
                        bool answer = await Application.Current.MainPage.DisplayAlert("¿Actualizar?", Descripcion[0], "Yes", "No");                        
                        if (answer)
                        {
                            try
                            {                                
                                // An error here is caught locally, so a failed browser launch does
                                // not reach the outer handler.
                                await Xamarin.Essentials.Browser.OpenAsync(Descripcion[1]);
                            }
                            catch (Exception ex)    
                            {                               
                            }
                        }
                    }
                }

                //- app: Nombre de la app en mayúscula (Ej.: APPSIS, APPPROYECTOS, APPNEXUS)
                //- currentVersion: Versión actual de la app (Ej.: 1.0.7)
                //- currentBuild: Build actual de la app(Ej.: 80)
                //- plataforma: “Android”, “iOS”.
                //- codigoEmpleado: Codigo del usuario actual.

               
            }
            catch (Exception)
            {
                throw;
            }

        }
        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
        
    }
}
