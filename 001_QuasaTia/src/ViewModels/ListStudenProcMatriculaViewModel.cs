/*
 * Loads student rows from the web API for a given code, state and filter, and exposes them as item
 * view models in ProcMatrPC. The constructor stores the three values and starts the first load.
 * Refresh repeats that load with the stored values while toggling IsRefreshing. SearchStudent
 * keeps the stored code and state but uses the text in FilterStudenProcM instead of the stored
 * filter. Both load paths read the first stored user and parameter row from SQLite for the base
 * URL and token, and both end in ReloadStudents, which replaces the collection contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class ListStudenProcMatriculaViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private bool isRefreshing = false;
        public string FilterStudenProcM { get; set; }
        public ObservableCollection<ProcesoMatriculaCompletadoPendientesItemViewModel> ProcMatrPC { get; set; }
        //Servicios
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        //Variables
        private int codigo;
        private string estado;
        private string filtro;

        /// <summary>
        /// LoadStudents is started without being awaited, so the constructor returns before any
        /// data arrives and the list fills in later; problems surface only as dialogs.
        /// </summary>
        public ListStudenProcMatriculaViewModel(int codigo, string estado, string filtro)
        {
            this.codigo = codigo;
            this.estado = estado;
            this.filtro = filtro;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            ProcMatrPC = new ObservableCollection<ProcesoMatriculaCompletadoPendientesItemViewModel>();
            LoadStudents(codigo,estado,filtro);                
        }
        /// <summary>
        /// PropertyChanged is raised only when the value actually changes, so setting the same
        /// value again triggers no UI update.
        /// </summary>
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
        }
        /// <summary>
        /// Stops with a dialog when there is no connection or the API reports failure, and leaves
        /// the current list untouched in both cases. The filter goes into the query string exactly
        /// as given, without URL encoding.
        /// </summary>
        private async Task LoadStudents(int codigo, string estado, string filtro)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // Expects at least one stored user row (token) and one parameter row (base URL);
            // FirstOrDefault on an empty table gives null and the member accesses below would then
            // throw.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            string controller = string.Format("/ProcMatricula/GetSP_CompletadosPendientesProcMatriculas?id={0}&estado={1}&filtro={2}", codigo, estado, filtro);
            Response response = await apiService.Get<ProcMatriculaCompletadosPendientes>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            ReloadStudents((List<ProcMatriculaCompletadosPendientes>)response.Result);
        }
        /// <summary>
        /// Clears before adding, so each load replaces the list instead of appending to it. Only
        /// five fields are copied into each item.
        /// </summary>
        private void ReloadStudents(List<ProcMatriculaCompletadosPendientes> students)
        {
            ProcMatrPC.Clear();
            foreach (var student in students)
            {
                ProcMatrPC.Add(new ProcesoMatriculaCompletadoPendientesItemViewModel
                {
                    Apellidos = student.Apellidos,
                    Clase = student.Clase,
                    CodigoEstudiante = student.CodigoEstudiante,
                    Image = student.Image,
                    Nombres = student.Nombres,
                });
            }
        }

        /// <summary>
        /// Sends the same request as LoadStudents, except that the filter is URL-encoded, so a
        /// search for "ana maria" is sent as "ana+maria". Because it is async void, its exceptions
        /// cannot be observed by the caller.
        /// </summary>
        private async void LoadStudentsFilter(int codigo, string estado, string filtro)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            string controller = string.Format("/ProcMatricula/GetSP_CompletadosPendientesProcMatriculas?id={0}&estado={1}&filtro={2}", codigo, estado, System.Net.WebUtility.UrlEncode(filtro));
            Response response = await apiService.Get<ProcMatriculaCompletadosPendientes>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            ReloadStudents((List<ProcMatriculaCompletadosPendientes>)response.Result);
        }

        public ICommand RefreshCommand
        {
            get { return new RelayCommand(Refresh); }
        }

        /// <summary>
        /// IsRefreshing goes back to false only after the awaited load finishes, and this includes
        /// the early returns for no connection or a failed response.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadStudents(codigo,estado,filtro);
            IsRefreshing = false;
        }
        public ICommand SearchStudentProcMatCommand
        {
            get { return new RelayCommand(SearchStudent); }
        }
        /// <summary>
        /// Uses the stored code and state with the current search text. The search text is not
        /// written into filtro, so a later Refresh reloads with the original filter.
        /// </summary>
        public void SearchStudent()
        {
            var searchStudentMatr = FilterStudenProcM;
            LoadStudentsFilter(codigo, estado, searchStudentMatr);
        }
    }
}
