/*
 * Represents one application role granted to a user; changing RolAsignado sends the change to
 * /Seguridad/AsignarRoles immediately. The setter notifies first. It then builds the request from
 * Cod_Rol, Usuario and the user and parameters stored in SQLite, and passes the response and
 * DeshacerRolAsignado to the dialog service. RolesUserViewModel fills these items from the
 * GetRoles result.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.ComponentModel;
using System.Linq;
using QuasaTia.Services;
using System;
using QuasaTia.Views;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Classes;
using Syncfusion.XForms.ComboBox;
using Newtonsoft.Json;
using System.Net.NetworkInformation;

namespace QuasaTia.ViewModels
{
    /// <summary>
    /// Cod_Rol, Usuario and the other role data come from RolesApp and are read when the setter
    /// posts.
    /// </summary>
    public class RolesUserItemViewModel : RolesApp, INotifyPropertyChanged
    {
        #region EventPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #endregion

        #region Constructores
        public RolesUserItemViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.dataService = new DataService();
            this.navigationService = new NavigationService();
        }

        #endregion

        #region Propiedades
        /// <summary>
        /// Starts false, so assigning true in an object initializer already sends a request.
        /// Cod_Rol and Usuario must come earlier in that initializer.
        /// </summary>
        private bool rolAsignado;
        #endregion

        private async void LoadRoles()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
        }

        #region Propiedades
        public bool RolAsignado
        {
            get { return this.rolAsignado; }
            set
            {
                if (this.rolAsignado != value)
                {
                    this.rolAsignado = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RolAsignado"));

                    // Needs one stored user and one parameter row; FirstOrDefault returns null for
                    // an empty table and the following member reads would throw.
                    User User_local = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    Parameter Parameter_local = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

                    // True sends estado 1 and false sends estado 2, with the account from Usuario.
                    // Area is the literal text "NULL", not a null reference.
                    if (this.rolAsignado == true)
                    {
                        AsignarRoles Solicitud = new AsignarRoles
                        {
                            estado = 1,
                            Codrol = Cod_Rol,
                            Username = Usuario,
                            Usucrea = User_local.UserName,
                            Usumodifica = User_local.UserName,
                            Area = "NULL"
                        };

                        var url = $"/Seguridad/AsignarRoles";

                        // A setter cannot await, so the call result is passed on directly to
                        // ComprobarGuardado with the revert method.
                        var response = this.apiService.Post<AsignarRoles>(
                        Parameter_local.URLBase,
                        "/api",
                        url,
                        User_local.TokenType,
                        User_local.AccessToken,
                        Solicitud);
                        this.dialogService.ComprobarGuardado(response, this.DeshacerRolAsignado);
                    }
                    else
                    {
                        AsignarRoles Solicitud = new AsignarRoles
                        {
                            estado = 2,
                            Codrol = Cod_Rol,
                            Username = Usuario,
                            Usucrea = "",
                            Usumodifica = User_local.UserName,
                            Area = "NULL"
                        };

                        var url = $"/Seguridad/AsignarRoles";

                        var response = this.apiService.Post<AsignarRoles>(
                             Parameter_local.URLBase,
                             "/api",
                             url,
                             User_local.TokenType,
                             User_local.AccessToken,
                             Solicitud);
                        this.dialogService.ComprobarGuardado(response, this.DeshacerRolAsignado);
                    }
                }
            }
        }

        /// <summary>
        /// Reverts through the field so no second request is posted, then notifies so the bound
        /// control shows the old state.
        /// </summary>
        private void DeshacerRolAsignado()
        {
            this.rolAsignado = !this.rolAsignado;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RolAsignado)));
        }

        #endregion

    }
}
