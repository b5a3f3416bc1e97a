/*
 * Loads the roles of one area from the server and exposes them as RolAreaItemViewModel items for a
 * list with pull-to-refresh. The constructor stores the area description, creates the collection
 * and starts LoadRoles. LoadRoles checks connectivity, reads the stored user and server
 * parameters, calls GetRolesAreas and replaces the collection contents. Refresh runs the same load
 * between setting IsRefreshing to true and back to false.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.ComponentModel;
using System.Windows.Input;
using System.Linq;
using QuasaTia.Services;
using System;
using QuasaTia.Classes;
using QuasaTia.Models;
using System.Collections.Generic;
using QuasaTia.Data;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QuasaTia.ViewModels
{
    public class RolAreaViewModel : INotifyPropertyChanged
    {
        #region EventPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #region Atributos
        /// <summary>
        /// The area description given to the constructor. It is both the area value in the query
        /// and the Descripcion_Rol copied into every item.
        /// </summary>
        private string descripcion_Rol;
        #endregion

        #region Propiedades
         
        /// <summary>
        /// Created once in the constructor and afterwards only cleared and refilled, so the bound
        /// list keeps the same instance.
        /// </summary>
        public ObservableCollection<RolAreaItemViewModel> ROLESAREAS1 { get; set; }

        #endregion
        #region Propiedades

        private bool isRefreshing = false;

        #endregion

        #region Constructores
        public RolAreaViewModel(string descripcion_Rol)
        {
            this.descripcion_Rol = descripcion_Rol;

            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();


            this.ROLESAREAS1 = new ObservableCollection<RolAreaItemViewModel>();
            // Started without await, so the constructor returns before data arrives; the
            // collection notifies the view as items are added.
            this.LoadRoles();
        }

        private async Task LoadRoles()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }

            // Both local rows must exist; FirstOrDefault returns null on an empty table and the
            // calls below would throw.
            User User_local = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter Parameter_local = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Interpolating {1} and {""} gives opcion=1 and an empty username. For example, area
            // Ventas produces /Seguridad/GetRolesAreas?area=Ventas&opcion=1&username=.
            var url = $"/Seguridad/GetRolesAreas?area={this.descripcion_Rol}&opcion={1}&username={""}";

            var response = await this.apiService.Get<RolesArea1>(
                Parameter_local.URLBase,
                "/api",
                url,
                User_local.TokenType,
                User_local.AccessToken);

            // On failure the server message is shown and the current items are left untouched.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }
            // Result is typed as object, so it is cast back to the list of the type requested from
            // Get.
            this.ReloadRolesArea((List<RolesArea1>)response.Result);
          
        }
        /// <summary>
        /// Initializers assign in source order, and RolAsignado comes last. When a true value runs
        /// the item setter and posts, Cod_Rol and Descripcion_Rol are therefore already filled.
        /// </summary>
        private void ReloadRolesArea(List<RolesArea1> result)
        {
            this.ROLESAREAS1.Clear();
            foreach (var role in result)
            {
                this.ROLESAREAS1.Add(new RolAreaItemViewModel
                {
                    Descripcion_Rol = this.descripcion_Rol,
                    Cod_Rol = role.Cod_Rol,
                    Estado_Rol = role.Estado_Rol,
                    Nombre_Rol = role.Nombre_Rol,
                    RolAsignado = role.RolAsignado,
                });
            }
        }
        #endregion

        #region Propiedades
        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                if (this.isRefreshing != value)
                {
                    this.isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }
        #endregion

        #region Commandos
        /// <summary>
        /// Each read creates a new RelayCommand bound to Refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

       
        /// <summary>
        /// async void because it is a command target. LoadRoles returns rather than throws on a
        /// lost connection or a failed call, so IsRefreshing still drops back to false on those
        /// paths.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await this.LoadRoles();
            this.IsRefreshing = false;
        }

        #endregion

    }
}
