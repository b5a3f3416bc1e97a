/*
 * Builds a menu of options for one student. The constructor records the student code, name and
 * email, derives the photo address from the code, creates the services and collections, and starts
 * LoadAccesos. LoadAccesos checks connectivity, reads the first stored user and parameter rows,
 * and requests the menu options for the signed-in employee. ReloadMenu turns each option into a
 * menu item that carries the student's code and name. A failed request or an empty menu shows a
 * message and navigates back, and Refresh runs the same load again while IsRefreshing is raised.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QuasaTia.ViewModels
{
    public class DatosStudentViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        public event PropertyChangedEventHandler PropertyChanged;
        private bool isVisiblePrueba;

        /// <summary>
        /// Raises PropertyChanged only when the value changes.
        /// </summary>
        public bool IsVisiblePrueba {
            get { return isVisiblePrueba; }

            set
            {
                if (isVisiblePrueba == value) return;
                isVisiblePrueba = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisiblePrueba)));
            }
        }
        private void OcultarBotones()
        {

        }

        /// <summary>
        /// Holds the DisplayName of the option being processed; ReloadMenu overwrites it on every
        /// iteration, so afterwards it keeps the last one.
        /// </summary>
        public string opcion;

        public ObservableCollection<DatosStudentItemViewModel> DATOS { get; set; }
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
        public ObservableCollection<MenuDatosEstudiantesItemViewModelList> MenuOpc { get; set; }
        /// <summary>
        /// Fills MenuOpc from the API; when the device is offline it only shows a message, and the
        /// menu keeps its previous items.
        /// </summary>
        private async Task LoadAccesos()
        {
            //Validación para la conexión a internet
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Notificación",
                    "Revisa tú conexión a internet e intenta nuevamente. ");

                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //Consumiendo el API de la Aplicación el GET de los accesos y/o opciones del menú
            string controller = string.Format($"/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={user.CodigoEmpleado}&I_username={user.UserName}&i_operacion={8}");

            // The query carries the employee code and user name of the first stored user, plus a
            // fixed operation value.
            var response = await this.apiService.Get<MenuOpciones>(param.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Notificación",
                    "El menú no fue cargado de manera correcta por favor intente nuevamente");
                // A failed request shows a notice and returns to the previous page.
                await this.navigationService.Back();
                return;
            }

            this.ReloadMenu((List<MenuOpciones>)response.Result);
            // The count is checked after ReloadMenu, so an empty result clears the menu, shows a
            // notice and navigates back.
            if (this.MenuOpc.Count == 0)
            {
                await this.dialogService.ShowMessage("Notificación",
                    "No cuenta con nigun acceso a la APP, favor solicirtarlo a la cuenta de soporte@escuela.example");
                await this.navigationService.Back();
                return;
            }
        }
        /// <summary>
        /// Clears MenuOpc and adds one item per option. DisplayName is split on '/': "A/B" gives
        /// DisplayName "A" and SplitInfo "B", so every DisplayName needs at least one '/' and one
        /// character. PrimeraLetra is the first character of the unsplit name.
        /// </summary>
        private void ReloadMenu(List<MenuOpciones> result)
        {
            this.MenuOpc.Clear();
            // One Random instance serves every item in this reload.
            Random random = new Random();
            foreach (var opciones in result)
            {
                opcion = opciones.DisplayName;
                var Display = opcion.Split('/');

                // Next(255) returns 0 to 254, so each red, green and blue component falls in that
                // range; with three arguments, FromArgb uses full alpha.
                System.Drawing.Color randomColor = System.Drawing.Color.FromArgb(random.Next(255), random.Next(255), random.Next(255));

                this.MenuOpc.Add(new MenuDatosEstudiantesItemViewModelList
                {
                    Codigo = opciones.Codigo,
                    Cod_Opcion = opciones.Cod_Opcion,
                    DisplayName = Display[0],
                    Logo = opciones.Logo,
                    PrimeraLetra = opciones.DisplayName.Substring(0, 1),
                    ColorRound = randomColor,
                    CodigoEstudiante = codigoEstudiante,
                    FullName = fullName,
                    SplitInfo = Display[1],

                });
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh, false);
            }
        }

        /// <summary>
        /// IsRefreshing is set back to false after every normal return of LoadAccesos, including
        /// the offline and failure exits.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;

            await this.LoadAccesos();

            this.IsRefreshing = false;
        }

        /// <summary>
        /// Set by the constructor and copied into each menu item as FullName.
        /// </summary>
        public string fullName
        {
            get;
            set;
        }

        public string Image
        {
            get;
            set;
        }

        public string CorreoPersonal
        {
            get;
            set;
        }
        bool isRefreshing = false;
        string codigoEstudiante;


        public DatosStudentViewModel(string codigoEstudiante, string fullName, string CorreoPersonal)
        {
            this.CorreoPersonal = CorreoPersonal;
            this.codigoEstudiante = codigoEstudiante;
            this.fullName = fullName;
            // The photo address is a fixed server folder plus the student code followed by ".jpg".
            IMAGE = string.Format($"https://empleados.escuela.example/DesktopModules/Upload/fotosestudiantes/{codigoEstudiante + ".jpg"}");
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            DATOS = new ObservableCollection<DatosStudentItemViewModel>();
            MenuOpc = new ObservableCollection<MenuDatosEstudiantesItemViewModelList>();
            // Started without being awaited, so the constructor returns before the menu has
            // loaded.
            LoadAccesos();
        }



        /// <summary>
        /// Backing fields for IMAGE, NAME and RANKING.
        /// </summary>
        private string image;
        private string name;
        private string ranking;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local and checks it for null before raising the event.
            var changed = PropertyChanged;
            if (changed != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public string IMAGE // Nombre y foto menú estudiante
        {
            get { return image; }
            set
            {
                // Raises the notification only when the address actually changes.
                if (image != value) { image = value; OnPropertyChanged("IMAGE"); }
            }
        }
        public string NAME
        {
            get { return name; }
            set
            {
                if (name != value) { name = value; OnPropertyChanged("NAME"); }
            }
        }
        public string RANKING
        {
            get { return ranking; }
            set
            {
                if (ranking != value) { ranking = value; OnPropertyChanged("RANKING"); }
            }
        }
    }
}
