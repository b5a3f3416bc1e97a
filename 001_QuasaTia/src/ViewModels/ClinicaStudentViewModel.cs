/*
 * Loads a student's medical consultations and incapacity records from the web API into two
 * observable collections, and sets the flags that decide which panels the view shows. The
 * constructor stores the student code and a shortened name, creates the services and collections,
 * then starts LOADCLINICA. LOADCLINICA checks connectivity, takes the base URL and token from the
 * first stored parameter and user rows, and fetches consultations before incapacities. Each result
 * list goes through a Reload method that rebuilds its collection and sets the matching total.
 * RefreshCommand runs the same load again while IsRefreshing is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using Plugin.Connectivity;
using System.Linq;
using QuasaTia.Views;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuasaTia.ViewModels
{
    public class ClinicaStudentViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Backing strings for NotConsultas and NotIncapacidad; writing these public fields
        /// directly skips the change notification that the properties raise.
        /// </summary>
        public string NotCon;
        public string NotInc;
        /// <summary>
        /// Backing strings for TOTALCONSULTAS and TOTALINCAPACIDAD, holding a row count as text.
        /// </summary>
        public string totalconsultas;
        public string totalincapacidad;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both collections are created once in the constructor and only cleared and refilled
        /// afterwards, so views bound to them keep the same instance across refreshes.
        /// </summary>
        public ObservableCollection<ClinicaStudentItemViewModel> CONSULTA { get; set; }
        public ObservableCollection<ClinicaStudentIncapacidadItemViewModel> INCAPACIDAD2 { get; set; }

        public string codigoEstudiante
        {
            get;
            set;
        }

        public string Nombre
        {
            get;
            set;
        }

        /// <summary>
        /// IsVisible and IsVisible2 show the empty-list messages, IsvisibleConex shows the
        /// connection error state, and IsVisibleResumen shows the summary; _isIndicator starts true
        /// so the busy indicator is up until the first load ends.
        /// </summary>
        bool isRefreshing = false;
        bool isVisible = false;
        bool isVisible2 = false;
        bool isvisibleConex = false;
        bool _isVisibleResumen = false;
        private bool _isIndicator = true;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                // Returns early when the value is unchanged, so no PropertyChanged event is raised
                // for repeated sets.
                if (isVisible == value) return; isVisible = value;
                if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsVisible"));
            }
        }
        public bool IsVisible2
        {
            get { return isVisible2; }
            set
            {
                if (isVisible2 == value) return; isVisible2 = value;
                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsVisible2"));
            }
        }
        public bool IsvisibleConex
        {
            get { return isvisibleConex; }
            set
            {
                if (isvisibleConex == value) return; isvisibleConex = value;
                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsvisibleConex"));
            }
        }

        public bool IsVisibleResumen
        {
            get { return _isVisibleResumen; }
            set
            {
                if (_isVisibleResumen == value) return; _isVisibleResumen = value;
                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsVisibleResumen"));
            }
        }

        public ClinicaStudentViewModel(string codigoEstudiante, string fullNameEncabezado)
        {
            this.codigoEstudiante = codigoEstudiante;
            Nombre = fullNameEncabezado;
            // fullNameEncabezado must not be null because Length is read; a 30-character name
            // keeps only its first 25 characters, and a name of 25 or fewer is kept as is.
            if (fullNameEncabezado.Length > 25)
            {
                Nombre = fullNameEncabezado.Substring(0, 25);
            }
            else
            {
                Nombre = fullNameEncabezado;
            }
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            CONSULTA = new ObservableCollection<ClinicaStudentItemViewModel>();
            INCAPACIDAD2 = new ObservableCollection<ClinicaStudentIncapacidadItemViewModel>();

            // The load is started without being awaited, so the constructor returns while the
            // requests are still running and the properties update as results arrive.
            LOADCLINICA();
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value) return; isRefreshing = value;
                if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsRefreshing"));
            }
        }

        public bool IsIndicator
        {
            get { return _isIndicator; }
            set
            {
                if (_isIndicator == value) return;
                _isIndicator = value;
                // Unlike the visibility flags, this property raises its event through
                // OnPropertyChanged.
                OnPropertyChanged("IsIndicator");
            }
        }

        public string TOTALCONSULTAS
        {
            get { return totalconsultas; }
            set
            {
                // Raises the notification only when the text actually differs from the stored one.
                if (totalconsultas != value) { totalconsultas = value; OnPropertyChanged("TOTALCONSULTAS"); }
            }
        }

        public string TOTALINCAPACIDAD
        {
            get { return totalincapacidad; }
            set
            {
                if (totalincapacidad != value) { totalincapacidad = value; OnPropertyChanged("TOTALINCAPACIDAD"); }
            }
        }

        public string NotConsultas
        {
            get { return NotCon; }
            set
            {
                if (NotCon != value) { NotCon = value; OnPropertyChanged("NotConsultas"); }
            }
        }

        public string NotIncapacidad
        {
            get { return NotInc; }
            set
            {
                if (NotInc != value) { NotInc = value; OnPropertyChanged("NotIncapacidad"); }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local and checks it for null before raising the event for
            // the given property name.
            var changed = PropertyChanged;
            if (changed != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stops at the first failure; on full success it hides the indicator, shows the summary,
        /// and turns on the empty-list message for each collection that ended up with no rows.
        /// </summary>
        private async Task LOADCLINICA()
        {
            // Resetting these flags first hides any empty-list message or connection error left
            // from an earlier load while the new one runs.
            IsvisibleConex = false;
            IsVisible = false;
            IsVisible2 = false;
            //validacion de internet
            if (!CrossConnectivity.Current.IsConnected)
            {
                // Offline: no request is made, the indicator stops, the connection panel shows,
                // and both collections keep whatever they held before.
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }
            // Only the first stored user and parameter rows are used; they supply the token and
            // the base URL for both requests.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The student code goes into the query string as the id parameter.
            string controller = string.Format($"/Clinica_Student/GetConsultaMedica_stud?id={codigoEstudiante}");
            var response = await apiService.Get<ConsultasMedicas>(param.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                // On failure the incapacity request is never made and the connection panel is
                // shown.
                await dialogService.ShowMessage("Error", response.Message);
                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }
            // The result object is cast to a list of ConsultasMedicas before the collection is
            // rebuilt.
            ReloadConsultas((List<ConsultasMedicas>)response.Result);

            // This second request is sent only after the consultations request succeeded.
            string controller2 = string.Format($"/Clinica_Student/GetConsultaIncapacidad_stud?id={codigoEstudiante}");
            var response2 = await apiService.Get<ConsultaIncapacidad>(param.URLBase, "/api", controller2, user.TokenType, user.AccessToken);
            if (!response2.IsSuccess)
            {
                // On this failure the consultations already loaded stay on screen, and the method
                // returns before the summary flag and empty-list messages are set.
                await dialogService.ShowMessage("Error", response2.Message);
                IsIndicator = false;
                return;
            }
            ReloadIncapacidad((List<ConsultaIncapacidad>)response2.Result);

            IsIndicator = false;
            IsVisibleResumen = true;

            // The counts are checked after both reloads, so a student with no consultations gets
            // the message and IsVisible set to true.
            if (CONSULTA.Count == 0)
            {
                NotConsultas = "No ha tenido ninguna consulta.";
                IsVisible = true;
            }
            if (INCAPACIDAD2.Count == 0)
            {
                NotIncapacidad = "No ha tenido ninguna incapacidad.";
                IsVisible2 = true;
            }
        }

        /// <summary>
        /// Clears CONSULTA and adds one item per result, counting rows in i; odd rows get
        /// GreenYellow and even rows SkyBlue, so rows 1, 2, 3 are GreenYellow, SkyBlue,
        /// GreenYellow. An empty list leaves the collection empty and sets the total to "0".
        /// </summary>
        private void ReloadConsultas(List<ConsultasMedicas> result)
        {
            var i = 0;
            CONSULTA.Clear();


            foreach (var consultas in result)
            {

                i = i + 1;
                CONSULTA.Add(new ClinicaStudentItemViewModel
                {
                    cns_codigo = consultas.cns_codigo,
                    FechaSalida = consultas.FechaSalida,
                    Codigo = consultas.Codigo,
                    CodigoMEdico = consultas.CodigoMEdico,
                    Estado = consultas.Estado,
                    EstadoFull = consultas.EstadoFull,
                    Fecha = consultas.Fecha,
                    FechaEntrada = consultas.FechaEntrada,
                    Nombre = consultas.Nombre,
                    NombreMedico = consultas.NombreMedico,
                    Tipo = consultas.Tipo,
                    AlertColor = i % 2 == 0 ? Xamarin.Forms.Color.SkyBlue : Xamarin.Forms.Color.GreenYellow,
                });
            }
            // The total is the number of rows added, e.g. three consultations give "3".
            TOTALCONSULTAS = i.ToString();

        }

        /// <summary>
        /// Same rebuild as ReloadConsultas for INCAPACIDAD2, with odd rows Red and even rows
        /// Orange; the row count ends up in TOTALINCAPACIDAD.
        /// </summary>
        private void ReloadIncapacidad(List<ConsultaIncapacidad> result)
        {
            var j = 0;
            INCAPACIDAD2.Clear();


            foreach (var incapacidad in result)
            {
                j = j + 1;
                INCAPACIDAD2.Add(new ClinicaStudentIncapacidadItemViewModel
                {
                    cns_codigo = incapacidad.cns_codigo,
                    rep_fdesde = incapacidad.rep_fdesde,
                    rep_fhasta = incapacidad.rep_fhasta,
                    rep_indicado_por_medico = incapacidad.rep_indicado_por_medico,
                    AlertColor = j % 2 == 0 ? Xamarin.Forms.Color.Orange : Xamarin.Forms.Color.Red,
                });

            }
            TOTALINCAPACIDAD = j.ToString();
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Each read of the property builds a new command wrapping Refresh.
                return new RelayCommand(Refresh, false);
            }
        }

        /// <summary>
        /// Because LOADCLINICA returns normally on its early exits, IsRefreshing is set back to
        /// false after an offline check or a failed request as well as after success.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;

            await LOADCLINICA();

            IsRefreshing = false;
        }


    }
}
