/*
 * Represents one year of a career as a toggle whose changes are sent to the server straight away.
 * Turning AnioAsiganado on posts the year with estado "1", and turning it off posts estado "2",
 * both to PostAsignarCarreraAnios. Each request uses the first stored user's token and the first
 * stored parameter's base URL. The response is handed to DialogService.ComprobarGuardado together
 * with DeshacerAnioAsiganado as the undo action. SelectClasesAsignada opens the subject page for
 * the same career, year and user.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Views.FormsRegistro;

namespace QuasaTia.ViewModels
{
    public class AniosCarreraItemViewModel : Anios, INotifyPropertyChanged
    {
        #region Atributes
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Backing value for AnioAsiganado. It starts false, so an item built with a true value
        /// counts as a change and posts once.
        /// </summary>
        private bool isAniosAsignado;
        #endregion

        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region constructors
        public AniosCarreraItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        #endregion

        #region Properties
        public bool AnioAsiganado
        {
            get { return isAniosAsignado; }
            // Only a real change sends a request; assigning the current value again does nothing.
            // PropertyChanged is raised before the request body is built.
            set
            {
                if (isAniosAsignado != value)
                {
                    isAniosAsignado = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AnioAsiganado)));
                    var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault(); ;

                    // The two branches differ only in estado: "1" when the year becomes assigned,
                    // "2" when it is removed.
                    if (isAniosAsignado == true)
                    {
                        var body = new CarreraAnios
                        {
                            estado = "1",
                            anio = AnoCarrera.ToString(),
                            codigo_Carrera = CodigoCarrera,
                            username = usuarioEmp,
                        };

                        var controllerAsignado = String.Format("/Seguridad/PostAsignarCarreraAnios");
                        var responseAsignado = apiService.Post<CarreraAnios>(parameter.URLBase, "/api", controllerAsignado, user.TokenType, user.AccessToken, body);
                        dialogService.ComprobarGuardado(responseAsignado, DeshacerAnioAsiganado);
                    }
                    else
                    {
                        var body = new CarreraAnios
                        {
                            estado = "2",
                            anio = AnoCarrera.ToString(),
                            codigo_Carrera = CodigoCarrera.ToString(),
                            username = usuarioEmp,
                        };

                        var controllerNoAsignado = String.Format("/Seguridad/PostAsignarCarreraAnios");
                        var responseNoAsignado = apiService.Post<CarreraAnios>(parameter.URLBase, "/api", controllerNoAsignado, user.TokenType, user.AccessToken, body);
                        dialogService.ComprobarGuardado(responseNoAsignado, DeshacerAnioAsiganado);
                    };
                }

            }
        }

        /// <summary>
        /// Flips the field back and notifies the view without going through the setter, so the undo
        /// itself sends no request.
        /// </summary>
        private void DeshacerAnioAsiganado()
        {
            isAniosAsignado = !isAniosAsignado;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AnioAsiganado)));
        }

        public ICommand SelectClasesAsignadaCommand
        {
            get
            {
                return new RelayCommand(SelectClasesAsignada);
            }
        }

        /// <summary>
        /// Stores the next page's view model on the MainViewModel singleton before navigating, so
        /// it is in place when Asignatura_Asignada_Page is shown. That view model starts loading
        /// its subjects in its own constructor.
        /// </summary>
        private async void SelectClasesAsignada()
        {
            MainViewModel.GetInstance().AsignaturasCarrera = new Asignatura_Asignada_UserViewModel(CodigoCarrera, AnoCarrera, usuarioEmp);
            await navigationService.Navigate("Asignatura_Asignada_Page");
        }



        #endregion





    }
}
