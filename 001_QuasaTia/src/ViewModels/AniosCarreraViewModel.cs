/*
 * Loads the years of one career for one user and exposes them as toggle items. The constructor
 * stores the career code and user, then starts LoadAniosCarrera. That method checks connectivity,
 * calls GetSP_AnosCarrera and, on success, passes the list to ReloadAnios to rebuild ANIOSZAMO.
 * RefreshCommand runs the same load with IsRefreshing set around it for the view's refresh
 * indicator.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using QuasaTia.Services;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using System.Linq;
using QuasaTia.Data;
using QuasaTia.Classes;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
using System.Threading.Tasks;

namespace QuasaTia.ViewModels
{
    public class AniosCarreraViewModel : INotifyPropertyChanged
    {
        #region Attributos
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Bound list. ReloadAnios clears and refills this same instance instead of replacing it,
        /// so the property needs no change notification.
        /// </summary>
        public ObservableCollection<AniosCarreraItemViewModel> ANIOSZAMO { get; set; }
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private bool isRefreshing = false;
        private string codigoCarrera;
        private string usuario;
        #endregion
        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    this.isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }

       

       

       

        #region Constructores
        public AniosCarreraViewModel(string codigoCarrera, string usuario)
        {
            this.codigoCarrera = codigoCarrera;
            this.usuario = usuario;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            ANIOSZAMO = new ObservableCollection<AniosCarreraItemViewModel>();
            // Started without awaiting, so the constructor returns at once and the list fills in
            // later. Any error dialog also appears after construction.
            LoadAniosCarrera();

        }
        private async Task LoadAniosCarrera()
        {
            // With no connection the message is shown and ANIOSZAMO keeps its previous contents.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            QuasaTia.Models.User user = QuasaTia.Data.DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            QuasaTia.Models.Parameter parameter = QuasaTia.Data.DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Both values go into the query string as they are. For example, usuario "ana" and
            // codigoCarrera "I01" give /Seguridad/GetSP_AnosCarrera?username=ana&cod_carrera=I01.
            var controller = String.Format("/Seguridad/GetSP_AnosCarrera?username={0}&cod_carrera={1}", usuario, codigoCarrera);
            Response response = await apiService.Get<QuasaTia.Models.Anios>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);

            // A failed response shows its message and leaves the current list untouched.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // The cast expects Get to have stored a List<Anios> in Result.
            List<QuasaTia.Models.Anios> anosCarreras = (List <QuasaTia.Models.Anios>)response.Result;
            this.ReloadAnios(anosCarreras);

        }

        private void ReloadAnios(List<QuasaTia.Models.Anios> result)
        {

                ANIOSZAMO.Clear();

            // Each item gets this view model's career code and user, because its toggle setter
            // needs them to build its request.
            foreach (var item in result)
            {
                // AnioAsiganado is set last in the initializer. Its setter builds the request from
                // AnoCarrera, CodigoCarrera and usuarioEmp, so these are already filled in when a
                // true value triggers a post.
                this.ANIOSZAMO.Add(new AniosCarreraItemViewModel
                {
                    AnoCarrera = item.AnoCarrera,
                    AnoCarreraLetras = item.AnoCarreraLetras,
                    CodigoCarrera = codigoCarrera.ToString(),
                    usuarioEmp = usuario.ToString(),
                    AnioAsiganado = item.AnioAsiganado
                });
                
            }

         
           
        }


        #endregion

        #region Commands
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// The early returns inside the load return normally, so IsRefreshing is still set back to
        /// false on those paths.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await LoadAniosCarrera();
            this.IsRefreshing = false;
        }

        #endregion
    }
}
