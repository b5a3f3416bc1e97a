/*
 * One subject row whose AsignaturaAsignada flag is saved to the server whenever it changes. The
 * setter posts CodigoActividadAcademica and Empleado_user to PostSP_Asignaturas_Permiso_User, with
 * estado "1" when turned on or "2" when turned off. It uses the first stored user and parameter.
 * DialogService.ComprobarGuardado receives the response together with DeshacerAsignaturaAsignada,
 * which reverts the flag without a new post.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Classes;

namespace QuasaTia.ViewModels
{
    public class Asignatura_Asignada_UserItemViewModel : Asignatura_Asignada, INotifyPropertyChanged
    {
        #region Atributes
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Starts false, so an item created with a true value counts as a change and sends one
        /// post.
        /// </summary>
        private bool asignaturaAsignada;
        #endregion

        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region constructors
        public Asignatura_Asignada_UserItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        #endregion

        #region Properties
        public bool AsignaturaAsignada
        {
            get { return asignaturaAsignada; }
            set
            {
                // An equal value skips both the notification and the request.
                if (asignaturaAsignada != value)
                {
                    asignaturaAsignada = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AsignaturaAsignada)));
                    var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault(); ;


                    // The branches differ only in estado. CodigoAsignatura and username come from
                    // inherited members that the parent list fills in before this flag.
                    if (asignaturaAsignada == true)
                    {
                        var body = new Asignatura_User_Request
                        {
                            CodigoAsignatura = CodigoActividadAcademica,
                            estado = "1",
                            username = Empleado_user
                        };

                        var controllerAsignado = String.Format("/Seguridad/PostSP_Asignaturas_Permiso_User");
                        var responseAsignado = apiService.Post<Asignatura_User_Request>(parameter.URLBase, "/api", controllerAsignado, user.TokenType, user.AccessToken, body);
                        dialogService.ComprobarGuardado(responseAsignado, DeshacerAsignaturaAsignada);
                    }
                    else
                    {
                        var body = new Asignatura_User_Request
                        {
                            CodigoAsignatura = CodigoActividadAcademica,
                            estado = "2",
                            username = Empleado_user
                        };

                        var controllerNoAsignado = String.Format("/Seguridad/PostSP_Asignaturas_Permiso_User");
                        var responseNoAsignado = apiService.Post<Asignatura_User_Request>(parameter.URLBase, "/api", controllerNoAsignado, user.TokenType, user.AccessToken, body);
                        dialogService.ComprobarGuardado(responseNoAsignado, DeshacerAsignaturaAsignada);
                    };
                }

            }
        }

        /// <summary>
        /// Writes the field directly and raises PropertyChanged, so the view shows the previous
        /// state again while the setter's post logic is bypassed.
        /// </summary>
        private void DeshacerAsignaturaAsignada()
        {
            asignaturaAsignada = !asignaturaAsignada;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AsignaturaAsignada)));
        }




        #endregion





    }
}
