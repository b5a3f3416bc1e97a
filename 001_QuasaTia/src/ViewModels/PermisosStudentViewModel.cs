/*
 * Loads a student's permission records from the web API and exposes them as an observable list
 * with alternating row colors. The constructor stores the student code, trims the header name,
 * sets Anio to the current year and starts LoadPermisos without awaiting it, so the list fills
 * after construction returns. LoadPermisos and LoadFiltroPermisos follow one path: check
 * connectivity, read the first stored user and parameter rows from SQLite, call the API with the
 * user's token, then rebuild PERMISOS through ReloadPermisos. RefreshCommand and FilterCommand
 * wrap these loads and set IsRefreshing around each call.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class PermisosStudentViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backs IsRefreshing, which is true only while Refresh or Filter is awaiting a load.
        /// </summary>
        private bool isRefreshing = false;
        public string NombreF;
        public string Notperm;
        /// <summary>
        /// Backs IsVisiblePermiso, which turns true when a load yields no permissions.
        /// </summary>
        private bool isVisiblePermiso = false;

        public ObservableCollection<PermisosStudentItemViewModel> PERMISOS { get; set; }
        public string fullNameEncabezado { get; set; }
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                // The event fires only on an actual change, so setting the same value twice raises
                // nothing.
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                }
            }


        }


        public string NOMBREFULL
        {
            get
            {
                return NombreF;
            }
            set
            {
                if (NombreF != value)
                {
                    NombreF = value;
                    OnPropertyChanged("NOMBREFULL");

                }


            }
        }



        public string NotIPermisos
        {
            get
            {
                return Notperm;
            }
            set
            {
                if (Notperm != value)
                {
                    Notperm = value;
                    OnPropertyChanged("NotIPermisos");

                }


            }
        }

        public bool IsVisiblePermiso
        {
            get
            {
                return isVisiblePermiso;
            }
            set
            {
                if (isVisiblePermiso != value)
                {
                    isVisiblePermiso = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisiblePermiso)));
                }
            }


        }

        private string codigoEstudiante;
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// fullNameEncabezado must not be null, because its Length is read before any check.
        /// </summary>
        public PermisosStudentViewModel(string codigoEstudiante, string fullNameEncabezado)
        {
            this.codigoEstudiante = codigoEstudiante;
            this.fullNameEncabezado = fullNameEncabezado;


            //Instancio el año Actual
            DateTime hoy = DateTime.Today;
            // Anio starts at today's year, so Filter queries the current year until Anio is
            // changed.
            this.Anio = hoy.Year;


            this.codigoEstudiante = codigoEstudiante;
            // Names longer than 25 characters are cut to their first 25; a 30-character name keeps
            // characters 0 to 24.
            if (fullNameEncabezado.Length > 25)
            {
                this.fullNameEncabezado = fullNameEncabezado.Substring(0, 25);

            }
            else
            {
                this.fullNameEncabezado = fullNameEncabezado;
            };

            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            PERMISOS = new ObservableCollection<PermisosStudentItemViewModel>();
            // Not awaited: the constructor returns at once and PERMISOS is filled when the API
            // call completes, with errors reported through dialogs.
            LoadPermisos();
        }

        private void loadnombre()
        {
            NOMBREFULL = fullNameEncabezado;
        }


        private async Task LoadPermisos()
        {

            // Without a connection a dialog is shown and PERMISOS keeps its previous contents.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            // Only the first stored user and parameter rows are used; they supply the token and
            // the API base address.
            var User = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();


            // The student code is placed directly in the path segment.
            var controller = $"/Permisos_Student/{codigoEstudiante}";

            var response = await apiService.Get<Permisos_Student>(
                parameter.URLBase,
                "/api",
                controller,
                User.TokenType,
                User.AccessToken);

            // On failure the server message is shown and the list is left untouched.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // The empty-state flag is cleared before rebuilding, so an earlier empty message is
            // hidden once results arrive.
            IsVisiblePermiso = false;
            ReloadPermisos((List<Permisos_Student>)response.Result);

            // An empty result shows the no-permissions message in place of a list.
            if (PERMISOS.Count == 0)
            {
                IsVisiblePermiso = true;
                NotIPermisos = "El alumno no cuenta con ningun permiso.";
            }
        }


        private async Task LoadFiltroPermisos(string anio, string periodo)
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var User = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();


            // Year and period are sent as query-string values alongside the student code, unlike
            // the plain path that LoadPermisos uses.
            var controller = $"/Permisos_Student/GetSP_Filtro_Permisos_Estudiantes?cod_estudiante={codigoEstudiante}&anio={anio}&periodo={periodo}";

            var response = await apiService.Get<Permisos_Student>(
                parameter.URLBase,
                "/api",
                controller,
                User.TokenType,
                User.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            IsVisiblePermiso = false;

            ReloadPermisos((List<Permisos_Student>)response.Result);
            if (PERMISOS.Count == 0)
            {
                IsVisiblePermiso = true;
                NotIPermisos = "El alumno no cuenta con ningun permiso.";
            }
        }
        /// <summary>
        /// Replaces the contents of PERMISOS with copies of each record, so the bound list reflects
        /// only the latest response.
        /// </summary>
        private void ReloadPermisos(List<Permisos_Student> result)
        {
            // contador is raised before each item is built, so the first row gets 1 (odd, red) and
            // the second gets 2 (even, green), and the colors alternate from there.
            int contador = 0;            PERMISOS.Clear();            foreach (var p in result)
            {
                contador += 1;
                PERMISOS.Add(new PermisosStudentItemViewModel
                {
                    Retorno = p.Retorno,
                    CodigoEstudiante = p.CodigoEstudiante,
                    FchaSalida = p.FchaSalida,
                    Estado = p.Estado,
                    TipoSalida = p.TipoSalida,
                    FchaRetorno = p.FchaRetorno,
                    Observaciones = p.Observaciones,
                    TipoTransporte = p.TipoTransporte,
                    Transporte = p.Transporte,
                    AlertColor = (contador % 2 == 0) ? Xamarin.Forms.Color.Green : Xamarin.Forms.Color.Red
                });
            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand bound to Refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Declared async void so it can serve as a command action; IsRefreshing is reset only
        /// after the load completes.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadPermisos();
            IsRefreshing = false;
        }

        public int Anio { get; set; }

        public int Periodo { get; set; }

        public ICommand FilterCommand
        {
            get
            {
                return new RelayCommand(Filter);
            }
        }

        public async void Filter()
        {
            
            IsRefreshing = true;
            // Periodo is sent one higher than stored: a Periodo of 0 becomes periodo=1 in the
            // query.
            await LoadFiltroPermisos(Anio.ToString(), (Periodo + 1).ToString());
            IsRefreshing = false;

        }
        /// <summary>
        /// Raises PropertyChanged for the given name; NOMBREFULL and NotIPermisos notify through
        /// this method.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
