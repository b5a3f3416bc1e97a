/*
 * A student row whose EstudianteAsignado flag writes straight to the server. Turning the flag on
 * or off posts a permission request for this student and Usuario_Emp to the same endpoint, with
 * estado "1" for on and "2" for off. The result of the post goes to
 * DialogService.ComprobarGuardado together with an undo callback that flips the flag back without
 * calling the API again. The credentials and base URL are read from the first stored user and
 * parameter rows at the moment of each change.
 */
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class StudentUsuarioItemViewModels : Student, INotifyPropertyChanged
    {

        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Evento
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        public StudentUsuarioItemViewModels()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Backing field. DeshacerEstudianteAsignado writes it directly so that reverting does not
        /// trigger another post.
        /// </summary>
        private bool estudianteAsignado;
        public bool EstudianteAsignado
        {
            get { return estudianteAsignado; }
            set
            {
                // Setting the same value does nothing, so re-binding an unchanged value sends no
                // request.
                if (estudianteAsignado != value)
                {
                    estudianteAsignado = value;
                    // The UI is notified before the request is sent, so the control shows the new
                    // state while the save is pending.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EstudianteAsignado)));

                    var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

                    if (estudianteAsignado == true)
                    {
                        var request = new Estudiante_request
                        {
                            estado = "1",
                            codigoEstudiante = this.CodigoEstudiante,
                            username = this.Usuario_Emp
                        };
                        var controller = $"/Seguridad/PostSP_Estudiantes_PermisoUser";
                        // Post is not awaited; whatever it returns is handed straight to
                        // ComprobarGuardado.
                        var response = apiService.Post<Estudiante_request>(
                            param.URLBase,
                            "/api",
                            controller,
                            user.TokenType,
                            user.AccessToken,
                            request);
                        dialogService.ComprobarGuardado(response, DeshacerEstudianteAsignado);
                    }
                    else
                    {
                        // The same request as the branch above, except estado is "2", the value
                        // sent when the flag is cleared.
                        var request = new Estudiante_request
                        {
                            estado = "2",
                            codigoEstudiante = this.CodigoEstudiante,
                            username = this.Usuario_Emp
                        };
                        var controller = $"/Seguridad/PostSP_Estudiantes_PermisoUser";
                        var response = apiService.Post<Estudiante_request>(
                            param.URLBase,
                            "/api",
                            controller,
                            user.TokenType,
                            user.AccessToken,
                            request);
                        dialogService.ComprobarGuardado(response, DeshacerEstudianteAsignado);
                    }
                }
            }
        }

        /// <summary>
        /// Undo callback: it inverts the backing field and raises the notification without going
        /// through the setter, so when ComprobarGuardado invokes it, no opposite change is posted.
        /// </summary>
        private void DeshacerEstudianteAsignado()
        {
            estudianteAsignado = !estudianteAsignado;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EstudianteAsignado)));
        }
        #endregion
    }
}
