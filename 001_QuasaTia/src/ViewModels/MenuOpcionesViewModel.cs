/*
 * Loads the options the logged-in employee may use and exposes them as MenuOpc. The constructor
 * starts LoadAccesos without awaiting it, and Refresh runs it again while toggling IsRefreshing.
 * LoadAccesos reads the stored user and parameter row, asks the security endpoint for the
 * employee's menu and passes the result to ReloadMenu, which rebuilds MenuOpc by splitting each
 * DisplayName. IsVisible is set to true when there is no connection and back to false only after a
 * non-empty menu loads.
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
using QuasaTia.Pages;
using QuasaTia.ViewModels.ProfileUsers;
using QuasaTia.ViewModels.SeguimientoEst;
using QuasaTia.ViewModels.TrackingAnotaciones;

namespace QuasaTia.ViewModels
{
    public class MenuOpcionesViewModel : INotifyPropertyChanged
    {
        #region Services
        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion
        public ObservableCollection<MenuOpcionesItemViewModel> MenuOpc { get; set; }
        bool isRefreshing = false;
        /// <summary>
        /// A public field that ReloadMenu overwrites on every loop pass, so after a load it holds
        /// the last entry's full DisplayName.
        /// </summary>
        public string opcion;
        bool isVisible = false;
        public event PropertyChangedEventHandler PropertyChanged;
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
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }
                }
            }
        }
        public MenuOpcionesViewModel()
        {
            dataService = new DataService();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            MenuOpc = new ObservableCollection<MenuOpcionesItemViewModel>();
            LoadAccesos();
        } 
        /// <summary>
        /// A failed response or an empty result leaves IsVisible at its previous value. The
        /// empty-result message appears after MenuOpc has already been cleared.
        /// </summary>
        private async Task LoadAccesos()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                IsVisible = true;
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // CodigoEmpleado and UserName come from the stored session, and the operation argument
            // is always the constant 7.
            string controller = string.Format("/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={0}&I_username={1}&i_operacion={2}", user.CodigoEmpleado, user.UserName, 7);
            Response response = await apiService.Get<MenuOpciones>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "El menú no fue cargado de manera correcta por favor intente nuevamente");
                return;
            }
            ReloadMenu((List<MenuOpciones>)response.Result);
            if (MenuOpc.Count == 0)
            {
                await dialogService.ShowMessage("Notificación", "No cuenta con nigun acceso a la APP, favor solicirtarlo a la cuenta de soporte@campus.example");
                return;
            }
            IsVisible = false;

        }
        /// <summary>
        /// Each DisplayName must contain '/'. For example, "Estudiantes/Ver lista" gives a
        /// DisplayName of "Estudiantes" and a SplitInfo of "Ver lista". A value without '/' makes
        /// op[1] throw IndexOutOfRangeException, and any text after a second '/' is dropped.
        /// </summary>
        private void ReloadMenu(List<MenuOpciones> result)
        {
            MenuOpc.Clear();
            foreach (MenuOpciones Menu in result)
            {
                opcion = Menu.DisplayName;
                string[] op = opcion.Split('/');
                MenuOpc.Add(new MenuOpcionesItemViewModel
                {
                    Codigo = Menu.Codigo,
                    Cod_Opcion = Menu.Cod_Opcion,
                    DisplayName = op[0],
                    Logo = Menu.Logo,
                    SplitInfo = op[1],
                });
            }
        }
        public ICommand RefreshCommand
        {
            get { return new RelayCommand(Refresh); }
        }

        /// <summary>
        /// IsRefreshing returns to false once LoadAccesos completes on any return path, including
        /// the early offline and error returns.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadAccesos();
            IsRefreshing = false;
        }

    }
}
