/*
 * Loads the notes recorded for one student and prepares them for the tracking page. The
 * constructor stores the student code, creates the services and the empty TrackingAnotaciones
 * collection, starts LoadAnotaciones, then builds the header texts and photo address.
 * LoadAnotaciones checks connectivity, reads the stored user and server parameters and requests
 * the student's notes. On success ReloadTracking refills the collection, and IsVisible turns true
 * when no notes came back; DatosExtra ends up holding the Extra value of the last note loaded.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using GalaSoft.MvvmLight.Command;

namespace QuasaTia.ViewModels.TrackingAnotaciones
{
    public class TrackingAnotacionesViewModel : INotifyPropertyChanged
    {

        #region SERVICES
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #endregion


        /// <summary>
        /// Raw student code used to build the request URL; CodigoEst holds the labelled text for
        /// display.
        /// </summary>
        public string CodigoEstudiante;

        public string CodigoEst { get; set; }

        public string Nombre { get; set; }

        public string Image { get; set; }


        public ObservableCollection<TrackingAnotacionesItemViewModel> TrackingAnotaciones { get; set; }



        public TrackingAnotacionesViewModel(string CodigoEstudiante, string nombreEstudiante)
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            // Must be assigned before LoadAnotaciones starts, since that method builds its URL
            // from this field before its first awaited call.
            this.CodigoEstudiante = CodigoEstudiante;
            this.TrackingAnotaciones = new ObservableCollection<TrackingAnotacionesItemViewModel>();
            // LoadAnotaciones is async void, so the constructor goes on to set the header texts
            // while the request runs.
            LoadAnotaciones();


            // Display labels: for code "A123" and name "Ana", CodigoEst reads "Código Estudiante:
            // A123" and Nombre reads "Nombre : Ana".
            CodigoEst = string.Format("Código Estudiante: {0}", CodigoEstudiante);
            Nombre = string.Format("Nombre : {0}", nombreEstudiante);


            // The photo address is the fixed photo folder plus the student code and ".jpg", the
            // same scheme HealthProfileViewModel uses.
            Image = string.Format(
                       "https://empleados.example/DesktopModules/Upload/fotosestudiantes/{0}", CodigoEstudiante + ".jpg");
        }


        protected virtual void OnPropertyChanged(string propertyName)
        {

            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;


        private string _DatosExtra;
        public string DatosExtra { get => _DatosExtra;
            set
            {
                // Raises the change only when the text differs, so identical Extra values across
                // notes notify once.
                if (_DatosExtra != value)
                {
                    _DatosExtra = value;
                    OnPropertyChanged("DatosExtra");
                }   
            } 
        }


        private bool isVisible = false;
        public bool IsVisible
        {
            get => isVisible;

            set
            {
                if(isVisible != value)
                {
                    isVisible = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }

                }
            }
        }


        private async void LoadAnotaciones()
        {

            // With no connection a message is shown and nothing is loaded, leaving the collection
            // empty and IsVisible false.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parametros = DataSQLite.Instancia.GetAllParam().FirstOrDefault();


            // Needs a stored user and parameter row, since the first of each is dereferenced
            // without a check.
            string controller = $"/Estudiantes/API_Get_AnotacionesLIS?CodigoEstudiantes={CodigoEstudiante}&Usuario={user.UserName}";

            var response = await apiService.Get<TrackingAnotacionesEst>(
                parametros.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // A failed call shows the server's message and leaves IsVisible as it was.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }


            // The cast requires Result to be a List<TrackingAnotacionesEst>.
            ReloadTracking((List<TrackingAnotacionesEst>)response.Result);


            // IsVisible is set here after a successful load that returned no notes.
            if (TrackingAnotaciones.Count == 0)
            {
                IsVisible = true;
            }
        }

        //CARGA LOS DATOS QUE RECIBE AL OBJECT COLLECTION
        private void ReloadTracking(List<TrackingAnotacionesEst> result)
        {
            // Clearing first makes each load replace the list rather than append to it.
            TrackingAnotaciones.Clear();

            foreach (var ent in result)
            {
                // Anotacion and Encabezado pass through StringExtWrap.Wrap with 55 before being
                // stored; Status copies EstadoAnotacion, so both hold the same state.
                TrackingAnotaciones.Add(new TrackingAnotacionesItemViewModel
                {
                    Anotacion = StringExtWrap.Wrap(ent.Anotacion, 55).ToString(),
                    CodigoAnotacion = ent.CodigoAnotacion,
                    CodigoEstudiante = ent.CodigoEstudiante,
                    Encabezado = StringExtWrap.Wrap(ent.Encabezado, 55).ToString(),
                    EstadoAnotacion = ent.EstadoAnotacion,
                    Extra = ent.Extra,
                    Fechacreacion = ent.Fechacreacion,
                    Porcentaje = ent.Porcentaje,
                    UsuarioCrea = ent.UsuarioCrea,
                    Status = ent.EstadoAnotacion,
                    
                   
                });

                // Set on every pass, so after the loop DatosExtra holds the last note's Extra:
                // with three notes it is the third one's, and an empty result leaves it unchanged.
                DatosExtra = ent.Extra;

            }

        }





    }
}
