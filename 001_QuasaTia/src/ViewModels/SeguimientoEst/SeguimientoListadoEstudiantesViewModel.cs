/*
 * Lists the students assigned to the signed-in user and groups them by initial for display.
 * LoadStudents checks connectivity and calls the assigned-students API with a filter text and an
 * operation: "ALL" for everything, "FIL" for a search. ReloadStudents then rebuilds Students from
 * the rows. LoadDataAsync sorts Students by name, groups them by first character and swaps the
 * groups into MyItems on the main thread. IsRefreshing is cleared on every exit path of a load,
 * and GetInstance returns a lazily created shared instance.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using GalaSoft.MvvmLight.Command;
using MvvmHelpers;

namespace QuasaTia.ViewModels.SeguimientoEst
{
    public class SeguimientoListadoEstudiantesViewModel : INotifyPropertyChanged
    {


        #region SERVICES
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #endregion

        /// <summary>
        /// Backing field for GetInstance; the constructor does not set it, so view models made with
        /// new are separate from the shared one.
        /// </summary>
        private static SeguimientoListadoEstudiantesViewModel instance;

        public event PropertyChangedEventHandler PropertyChanged;
        #region COLLECTIONS
        public ObservableCollection<SeguimientoListadoItemViewModel> Students { get; set; }
        #endregion

        /// <summary>
        /// Cleared on each reload; the groups built by LoadDataAsync go into MyItems, not here.
        /// </summary>
        public ObservableCollection<Grouping<string, QuasaTia.Classes.SeguimientoListadoEstudiante>> ItemsGroupedStudent { get; set; }




        #region ATRIBUTES
        /// <summary>
        /// Search text bound to the view; SearchStudent sends it with operation "FIL".
        /// </summary>
        public string Filter { get; set; }

        private bool isRefreshing = false;

        public bool IsRefreshing
        {
            get => isRefreshing;

            set
            {
                // Notifies only on a real change, so clearing an already-false flag raises
                // nothing.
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
        #endregion

        private bool isIndicator= false;

        public bool IsIndicator
        {
            get => isIndicator;

            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsIndicator"));
                    }

                }
            }
        }


        #region C O N S T R U C T O R S
        public SeguimientoListadoEstudiantesViewModel()
        {

            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();

            this.Students = new ObservableCollection<SeguimientoListadoItemViewModel>
            ();            
            this.ItemsGroupedStudent = new ObservableCollection<Grouping<string, QuasaTia.Classes.SeguimientoListadoEstudiante>>();
            // The returned Task is discarded, so the constructor returns at the first await and
            // the list fills in later. The empty filter with "ALL" requests every assigned
            // student.
            LoadStudents("","ALL");
        }

        #endregion

        /// <summary>
        /// ObservableRangeCollection lets ReplaceRange swap the whole set of groups in one call.
        /// </summary>
        private readonly ObservableRangeCollection<Grouping<string, QuasaTia.Classes.SeguimientoListadoEstudiante>> _myItems
          = new ObservableRangeCollection<Grouping<string, QuasaTia.Classes.SeguimientoListadoEstudiante>>();



        private async Task LoadStudents(string filtroStudent, string Operacion)
        {

            // Without a connection no request is made, and both busy flags are cleared so the
            // indicators stop.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                IsIndicator = false;
                IsRefreshing = false;
                return;
            }


            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parametros = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Needs a stored user and parameter row. The filter is URL-encoded so spaces and
            // accents survive the query string; "Ana María" is sent as "Ana+Mar%C3%ADa".
            string controller = $"/SeguimientoEstudiantes/API_APPSIS_ListadoEstudiantesAsignados?username={user.UserName}&Filtro={System.Net.WebUtility.UrlEncode(filtroStudent)}&Operacion={Operacion}";

            var response = await apiService.Get<SeguimientoListadoEstudiante>(
                parametros.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // Any failed call is reported as student not found, whatever the server's message was.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "Estudiante no encontrado");
                IsIndicator = false;
                IsRefreshing = false;
                return;
            }

            // The cast requires Result to be a List<SeguimientoListadoEstudiante>.
            this.ReloadStudents((List<SeguimientoListadoEstudiante>)response.Result);

            // A successful call with no rows also reports not found; by then ReloadStudents has
            // already emptied both lists.
            if (Students.Count == 0)
            {
                
                await dialogService.ShowMessage("Notificación", "Estudiante no encontrado");
                IsRefreshing = false;
                return;
            }
        }

        private void ReloadStudents(List<SeguimientoListadoEstudiante> students)
        {
            // Both collections are cleared before refilling, so a search replaces the previous
            // results instead of adding to them.
            ItemsGroupedStudent.Clear();
            Students.Clear();


            foreach (var student in students)
            {
                
                // Each row becomes an item view model carrying the same fields plus the command
                // that opens the student's profile.
                Students.Add(new SeguimientoListadoItemViewModel
                {
                    Apellidos = student.Apellidos,
                    CodigoEstudiante = student.CodigoEstudiante,
                    Nombre = student.Nombre,
                    AnoCarrera = student.AnoCarrera,
                    Telefono = student.Telefono,
                    Residencia = student.Residencia,
                    Ranking = student.Ranking,
                    PaisNacimiento = student.PaisNacimiento,
                    NombreCarrera = student.NombreCarrera,
                    AnoCarreraLetras = student.AnoCarreraLetras,
                    Estudiante = student.Estudiante,
                    Cuarto = student.Cuarto,
                    Edad = student.Edad,
                    CorreoPersonal = student.CorreoPersonal,
                    CodigoCarrera = student.CodigoCarrera,
                    CampoAdicionales = student.CampoAdicionales,
                    Clase = student.Clase,

                });

            }
           

            // Not awaited: the grouping is queued for the main thread and this method returns, so
            // LoadStudents goes straight on to its empty-list check.
            LoadDataAsync();
         
        }

        public  ObservableCollection<Grouping<string, QuasaTia.Classes.SeguimientoListadoEstudiante>> MyItems
        
        { get => _myItems; }

        public async Task LoadDataAsync()
        {
            // Deferred query, sorted and grouped only when ReplaceRange enumerates it. Groups key
            // on the first character of Estudiante, so "Ana" and "Alberto" share group "A" while
            // "ana" goes to "a"; an empty Estudiante would throw. Sorting before grouping keeps
            // both the groups and their members in name order.
            var sorted = from part in Students
                         orderby part.Estudiante
                         group part by part.Estudiante[0].ToString() into itemGroup
                         select new Grouping<string, QuasaTia.Classes.SeguimientoListadoEstudiante>(itemGroup.Key, itemGroup);

            // BeginInvokeOnMainThread only queues the work, so awaiting Task.Run waits for the
            // queuing, not for ReplaceRange; IsRefreshing can turn false before the groups are
            // shown.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _myItems.ReplaceRange(sorted);
                });
            });

            IsRefreshing = false;

        }


        /// <summary>
        /// Creates the shared instance on the first call and returns that same one afterwards.
        /// </summary>
        public static SeguimientoListadoEstudiantesViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new SeguimientoListadoEstudiantesViewModel();
            }
            return instance;
        }

        #region C O M M A N D S
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// async void so RelayCommand can call it; reloads every assigned student with an empty
        /// filter.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;           
            await LoadStudents("","ALL");
            IsRefreshing = false;
        }

        //SEARCH 
        public ICommand SearchStudentCommand
        {
            get
            {
                return new RelayCommand(SearchStudent);
            }
        }

        /// <summary>
        /// Sends the current Filter with operation "FIL"; a failed call or an empty result shows
        /// the not-found message.
        /// </summary>
        public async void SearchStudent()
        {
            string FilterList = Filter;
            IsRefreshing = true;
            await LoadStudents(FilterList, "FIL");
            IsRefreshing = false;
        }

        #endregion
    }
}
