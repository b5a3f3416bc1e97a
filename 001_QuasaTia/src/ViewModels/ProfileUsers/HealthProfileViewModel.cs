/*
 * Shows one student's follow-up profile. The constructor copies the student's code, age, name,
 * ranking and personal email into bound properties, builds the photo URL and starts the first
 * load. LoadtipoSeguimiento reads the stored user and server parameters from the local SQLite
 * store, asks the API for the student's follow-up summary with opcion 1, and hands the list to
 * ReloadResumen, which rebuilds cardItemsProfile. Refresh repeats the same load with IsRefreshing
 * set around it. Each card item carries the student's name, so its own command can open detail
 * pages for the same student.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using QuasaTia.Models;
using QuasaTia.Services;
using System.ComponentModel;
using QuasaTia.Data;
using Xamarin.Forms.Internals;
using QuasaTia.Classes;
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;

namespace QuasaTia.ViewModels.ProfileUsers
{
    [Preserve(AllMembers = true)]
    public class HealthProfileViewModel : INotifyPropertyChanged
    {
        #region SERVICES

        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region ATTRIBUTES
        /// <summary>
        /// Card items bound by the view; the collection is created once in the constructor, and
        /// later loads clear and refill it in place so bindings stay attached.
        /// </summary>
        public ObservableCollection<ListadoSeguimientoItemViewModel> cardItemsProfile { get; set; }

        private string codigoEstudiante;
        private int? edad;
        private string estudiante;
        private string ranking;
        /// <summary>
        /// Personal email of the student, shown through State.
        /// </summary>
        private string CorreoPersonal;

        public string CodigoEst { get; set; }

        public string RankingEst { get; set; }


        public int? EdadEst { get; set; }

        public string ProfileImage { get; set; }

        public string ProfileName { get; set; }

        public string State { get; set; }
        public string Country { get; set; }

        public string Age { get; set;  }

        public string Weight{ get; set; }

        public string Height { get; set; }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                // Raises the change only when the value really changes, so setting true twice
                // notifies once.
                if (this.isRefreshing != value)
                {
                    this.isRefreshing = value;
                    OnPropertyChanged(nameof(IsRefreshing));
                }
            }
        }

        #endregion



        #region C O N S T R U C T O R S

        public HealthProfileViewModel(string codigoEstudiante, int? edad, string estudiante, string ranking, string correoPersonal)
        {
            this.codigoEstudiante = codigoEstudiante;
            this.edad = edad;
            this.estudiante = estudiante;
            this.ranking = ranking;
            this.CorreoPersonal = correoPersonal;
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();            
            this.cardItemsProfile = new ObservableCollection<ListadoSeguimientoItemViewModel>();

            // The photo address is the fixed photo folder plus the student code and ".jpg"; for
            // code "A123" the last segment is "A123.jpg".
            ProfileImage = string.Format(
                        "https://empleados.example/DesktopModules/Upload/fotosestudiantes/{0}", codigoEstudiante + ".jpg");

            ProfileName = this.estudiante;
            // State carries the personal email, not a region.
            State = this.CorreoPersonal;            
            RankingEst = this.ranking;
            CodigoEst = this.codigoEstudiante;
            EdadEst = this.edad;

           


            // The returned Task is not awaited here, so the constructor returns at the first await
            // inside the load and the cards fill in later.
            LoadtipoSeguimiento();
        }
        #endregion


        #region EVENTS
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private async Task LoadtipoSeguimiento()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parametros = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Requires at least one stored user and parameter row, since the first of each is
            // dereferenced without a check. opcion 1 with CodigoSeguimientoOpc 0 asks for the
            // summary list, while DetalleTipoSeguimientoViewModel uses opcion 2 with a chosen
            // option code.
            string controller = $"/SeguimientoEstudiantes/API_APPSIS_SeguimientoEstudiante?CodigoEstudiante={codigoEstudiante}&username={user.UserName}&opcion={"1"}&CodigoSeguimientoOpc={"0"}";

            var response = await apiService.Get<HealthProfile>(
                parametros.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // On failure the error message is shown and the current cards are left as they were.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            // The cast requires response.Result to be a List<HealthProfile>.
            this.ReloadResumen((List<HealthProfile>)response.Result);
        }

        public ICommand RefreshCommandREqui
        {
            get
            {
                // Each read of the property builds a new RelayCommand wrapping Refresh.
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// async void so RelayCommand can call it; IsRefreshing stays true until the load finishes,
        /// on the failure path too, and then drops back to false.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await this.LoadtipoSeguimiento();
            this.IsRefreshing = false;
        }

        private void ReloadResumen(List<HealthProfile> responseResult)
        {
            // Clearing first makes a refresh replace the cards rather than append to them; an
            // empty response leaves an empty list.
            cardItemsProfile.Clear();
            foreach (var ent in responseResult)
            {
                // NombreEstudiante comes from this view model, not from the response, so each card
                // can pass the student's name to the pages it opens.
                cardItemsProfile.Add(new ListadoSeguimientoItemViewModel
                {
                    NombreItem = ent.NombreItem,
                    Descripcion = ent.Descripcion,
                    CodigoEstudiante = ent.CodigoEstudiante,
                    Detalle = ent.Detalle,
                    DescripcionLarga = ent.DescripcionLarga,
                    Estado = ent.Estado,
                    Imagen = ent.Imagen,
                    OpcionDetalle = ent.OpcionDetalle,
                    NombreEstudiante = estudiante,                    
                });
            }

        }

    }
}
