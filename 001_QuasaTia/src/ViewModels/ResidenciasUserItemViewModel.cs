/*
 * Sends a user's residence-building permission to the server as soon as the EdificioAsiganado flag
 * changes. The setter stores the value and notifies bindings. It then reads the stored user and
 * parameter rows from SQLite and posts a request whose estado depends on the new value. The
 * pending response goes to the dialog service together with DeshacerEdificioAsiganado, which flips
 * the flag back and notifies again without posting.
 */
using System.ComponentModel;
using System.Linq;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    /// <summary>
    /// CodigoEdificio and UsuarioEmp come from ResidenciasUser and are read into the request, so
    /// they must be set before EdificioAsiganado.
    /// </summary>
    public class ResidenciasUserItemViewModel : ResidenciasUser, INotifyPropertyChanged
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
        public ResidenciasUserItemViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.dataService = new DataService();
            this.navigationService = new NavigationService();
        }

        #endregion

        #region Propiedades
        /// <summary>
        /// The flag starts false, so assigning true counts as a change and sends a request, even
        /// inside an object initializer. Assigning false to a new instance sends nothing.
        /// </summary>
        private bool edificioAsiganado = false;

        #endregion

        #region Propiedades
        public bool EdificioAsiganado
        {
            get { return this.edificioAsiganado; }
            set
            {
                if (this.edificioAsiganado != value)
                {
                    this.edificioAsiganado = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EdificioAsiganado)));

                    // Needs at least one stored user row and one parameter row. FirstOrDefault
                    // yields null on an empty table, and the member reads below would then throw.
                    User User_local = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    Parameter Parameter_local = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

                    // True sends estado "1" and false sends estado "2". Both go to the same
                    // endpoint with the building code and the account held in UsuarioEmp.
                    if (this.edificioAsiganado == true)
                    {
                        ResidenciasReques Solicitud = new ResidenciasReques
                        {
                            estado = "1",
                            codigoEdificio = CodigoEdificio,
                            username = UsuarioEmp,
                        };

                        var url = $"/Seguridad/PostSP_Residencias_Permiso_User";

                       // A setter cannot await, so Post is called without await and the returned
                       // response is handed on as it is.
                       var response = this.apiService.Post<ResidenciasReques>(
                       Parameter_local.URLBase,
                       "/api",
                       url,
                       User_local.TokenType,
                       User_local.AccessToken,
                       Solicitud);
                        this.dialogService.ComprobarGuardado(response, this.DeshacerEdificioAsiganado);
                    }
                    else
                    {
                        ResidenciasReques Solicitud = new ResidenciasReques
                        {
                            estado = "2",
                            codigoEdificio = CodigoEdificio,
                            username = UsuarioEmp,
                        };

                        var url = $"/Seguridad/PostSP_Residencias_Permiso_User";

                      var response = this.apiService.Post<ResidenciasReques>(
                      Parameter_local.URLBase,
                      "/api",
                      url,
                      User_local.TokenType,
                      User_local.AccessToken,
                      Solicitud);
                        this.dialogService.ComprobarGuardado(response, this.DeshacerEdificioAsiganado);
                    }
                }
                   
            }
          
        }

        /// <summary>
        /// Writes the field instead of the property so the revert does not run the setter again and
        /// post a second request. The event still fires so bound controls show the restored value.
        /// </summary>
        private void DeshacerEdificioAsiganado()
        {
            this.edificioAsiganado = !this.edificioAsiganado;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EdificioAsiganado)));
        }

        #endregion

    }
}
