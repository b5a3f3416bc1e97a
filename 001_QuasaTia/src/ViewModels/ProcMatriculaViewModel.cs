/*
 * Fetches the enrollment-process requirements from the web API and mirrors them into
 * ProcMatriculaL for binding. The constructor creates its services and the empty collection, then
 * starts LoadProcMatricula without awaiting it. A load checks connectivity, takes the first stored
 * user and parameter rows from SQLite for the base address and token, calls a fixed controller
 * route and, on success, rebuilds the collection. RefreshProcCommand reruns the load with
 * IsRefreshing set for its duration.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuasaTia.ViewModels
{
    public class ProcMatriculaViewModel : INotifyPropertyChanged
    {
        #region Attributes

        /// <summary>
        /// All four services are created in the constructor; the loads call apiService and
        /// dialogService.
        /// </summary>
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private bool isRefreshing = false;
        #endregion


        #region Properties

        /// <summary>
        /// Rebuilt in place by ReloadProcMatricula rather than replaced, so bindings to this
        /// instance keep working.
        /// </summary>
        public ObservableCollection<ProcMatriculaItemViewModel> ProcMatriculaL { get; set; }

        private string Requisito;
        private string total;
        private string pendiente;
        private string completado;

        /// <summary>
        /// Raises PropertyChanged only when the value changes; Refresh sets it true before a load
        /// and false after it.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                }
            }


        }

        /// <summary>
        /// Like the other text properties, this one notifies only when the new string differs,
        /// comparing by value.
        /// </summary>
        public string RequisitoMatri
        {
            get
            {
                return Requisito;
            }
            set
            {
                if (Requisito != value)
                {
                    Requisito = value;
                    OnPropertyChanged("RequisitoMatri");

                }


            }
        }

        public string TotalE
        {
            get
            {
                return total;
            }
            set
            {
                if (total != value)
                {
                    total = value;
                    OnPropertyChanged("TotalE");

                }


            }
        }

        public string Pendiente
        {
            get
            {
                return pendiente;
            }
            set
            {
                if (pendiente != value)
                {
                    pendiente = value;
                    OnPropertyChanged("Pendiente");

                }


            }
        }
        public string Completado
        {
            get
            {
                return completado;
            }
            set
            {
                if (completado != value)
                {
                    completado = value;
                    OnPropertyChanged("Completado");

                }


            }
        }


        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local before invoking it, so a subscriber removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        #region Constructor
        public ProcMatriculaViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            ProcMatriculaL = new ObservableCollection<ProcMatriculaItemViewModel>();


            // Not awaited: construction finishes before the data arrives, and failures are
            // reported through dialogs.
            LoadProcMatricula();
        }
        #endregion

        #region Methods

        private async Task LoadProcMatricula()
        {
            // When offline, a message is shown and the collection keeps its earlier rows.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            var User = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The route carries no student code or filter, so every load requests the same list.
            var controller = $"/ProcMatricula/GetSP_RequisitosProcesoMatriculaMobile";

            var response = await apiService.Get<NewProcesoMatriculaMobile>(
                parameter.URLBase,
                "/api",
                controller,
                User.TokenType,
                User.AccessToken);

            // A failed response shows its message and leaves ProcMatriculaL unchanged.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // The result is cast to a list of NewProcesoMatriculaMobile, the type requested from
            // Get.
            ReloadProcMatricula((List<NewProcesoMatriculaMobile>)response.Result);
        }

        private void ReloadProcMatricula(List<NewProcesoMatriculaMobile> result)
        {
            // Cleared first so repeated refreshes do not append duplicates; an empty result leaves
            // an empty list.
            ProcMatriculaL.Clear();

            foreach (var p in result)
            {
                // Each row becomes a new item view model that copies six fields from the model
                // record.
                ProcMatriculaL.Add(new ProcMatriculaItemViewModel
                {
                    Clase = p.Clase,
                    Codigo = p.Codigo,
                    Completadas = p.Completadas,
                    Requisito = p.Requisito,

                    Restante = p.Restante,
                    Total = p.Total

                });
            }


        }

      
        /// <summary>
        /// A new RelayCommand is created on every read, and each one calls Refresh.
        /// </summary>
        public ICommand RefreshProcCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// IsRefreshing goes false only after LoadProcMatricula finishes, including its early
        /// returns.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadProcMatricula();
            IsRefreshing = false;
        }

  
    #endregion
    }
}
