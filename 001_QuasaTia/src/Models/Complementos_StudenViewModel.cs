/*
 * Loads a student's registered computers and bicycles from the web API and exposes them as
 * observable collections for binding. The constructor starts the first load, and RefreshCommand
 * repeats it while toggling IsRefreshing. Each load reads the stored user's token and the stored
 * base URL from DataSQLite, fetches computers first and bicycles second, and sets a placeholder
 * message when a list comes back empty. Lost connectivity or a failed computer request sets
 * IsvisibleConex to true.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using QuasaTia.Data;
using QuasaTia.Services;
using QuasaTia.ViewModels;

namespace QuasaTia.Models
{
    public class Complementos_StudenViewModel : BaseViewModel
    {
        private ApiService apiService;
        private DialogService dialogService;
        /// <summary>
        /// Student code inserted into the query string of both requests.
        /// </summary>
        private string codigoEstudiante;
        private bool isRefreshing;
        private bool isvisibleConex;
        private string notPc;
        private string notBicicleta;

        /// <summary>
        /// Computers copied into item view models; cleared and refilled on each load.
        /// </summary>
        public ObservableCollection<Complementos_PCStudenItemViewModel> COMPU { get; set; }
        /// <summary>
        /// Bicycles added exactly as the API returns them.
        /// </summary>
        public ObservableCollection<Bicicleta> BICICLETA1 { get; set; }
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                // A change notification is raised only when the value actually differs; the other
                // properties below follow the same pattern.
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    NotifyPropertyChanged("IsRefreshing");
                }
            }
        }

        public bool IsvisibleConex
        {
            get
            {
                return isvisibleConex;
            }
            set
            {
                if (isvisibleConex != value)
                {
                    isvisibleConex = value;
                    NotifyPropertyChanged("IsvisibleConex");
                }
            }
        }

        public string NotPc
        {
            get
            {
                return notPc;
            }
            set
            {
                if (notPc != value)
                {
                    notPc = value;
                    NotifyPropertyChanged("NotPc");
                }
            }
        }

        public string NotBicicleta
        {
            get
            {
                return notBicicleta;
            }
            set
            {
                if (notBicicleta != value)
                {
                    notBicicleta = value;
                    NotifyPropertyChanged("NotBicicleta");
                }
            }
        }

        public Complementos_StudenViewModel(string codigoEstudiante, string fullName)
        {
            this.codigoEstudiante = codigoEstudiante;
            apiService = new ApiService();
            dialogService = new DialogService();
            COMPU = new ObservableCollection<Complementos_PCStudenItemViewModel>();
            BICICLETA1 = new ObservableCollection<Bicicleta>();
            // Loading starts without being awaited, so the constructor returns before any data
            // arrives and the collections fill in later.
            LoadComplementos();
        }

        private async Task LoadComplementos()
        {
            // Reset at the start of each load so a flag left by an earlier failure does not
            // survive a successful retry.
            IsvisibleConex = false;
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsvisibleConex = true;
                return;
            }

            // Takes the first stored user and parameter rows; the user's token type and access
            // token authorize both requests below.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Get deserializes the body as a JSON array, which is why Result is cast to List<PC>
            // below.
            var response = await apiService.Get<PC>(param.URLBase, "/api", $"/Complementos_Student/GetPC_stud?id={codigoEstudiante}", user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsvisibleConex = true;
                return;
            }

            // Cleared before refilling so repeated refreshes do not duplicate entries.
            COMPU.Clear();
            foreach (var pc in (List<PC>)response.Result)
            {
                COMPU.Add(new Complementos_PCStudenItemViewModel { CodigoEstudiante = pc.CodigoEstudiante, Email = pc.Email, NombreComputadora = pc.NombreComputadora, ServiceTag = pc.ServiceTag, Cargador = pc.Cargador, UsuarioRed = pc.UsuarioRed });
            }
            // A null message hides the placeholder when at least one computer exists.
            NotPc = COMPU.Count == 0 ? "No tiene ninguna computadora registrada." : null;

            var response2 = await apiService.Get<Bicicleta>(param.URLBase, "/api", $"/Complementos_Student/GetBicicleta_stud?id={codigoEstudiante}", user.TokenType, user.AccessToken);
            // A bicycle failure shows the error but leaves IsvisibleConex false and keeps the
            // computers that were already loaded.
            if (!response2.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response2.Message);
                return;
            }

            BICICLETA1.Clear();
            foreach (var bicicleta in (List<Bicicleta>)response2.Result)
            {
                BICICLETA1.Add(bicicleta);
            }
            NotBicicleta = BICICLETA1.Count == 0 ? "No tiene ninguna bicicleta registrada." : null;
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Each read builds a new RelayCommand that wraps Refresh.
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// IsRefreshing stays true for the whole reload and is reset afterwards, including when the
        /// load returns early on a failure.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadComplementos();
            IsRefreshing = false;
        }
    }
}
