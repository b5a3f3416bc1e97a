/*
 * Loads the subjects of one career year for one user and exposes them as toggle items in
 * ASIGNATURASUSER. The constructor keeps the career code, year and user, then starts
 * LoadAsignaturaCarrera. That method checks connectivity, queries GetSP_Asignatura_user and passes
 * the returned list to ReloadAsignatura. The same three values are used for the query and copied
 * into every item. RefreshCommand repeats the load with IsRefreshing raised around it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using QuasaTia.Services;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using System.Linq;
using System.Threading.Tasks;
using QuasaTia.Data;
using QuasaTia.Classes;
using GalaSoft.MvvmLight.Command;

namespace QuasaTia.ViewModels
{
    public class Asignatura_Asignada_UserViewModel : INotifyPropertyChanged
    {
        #region Attributos
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<Asignatura_Asignada_UserItemViewModel> ASIGNATURASUSER { get; set; }
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private bool isRefreshing = false;
        private string codigoCarrera;
        /// <summary>
        /// Nullable year. A null value is formatted as an empty string, giving anio= with no number
        /// in the query.
        /// </summary>
        private int? anoCarrera;
        private string usuarioEmp;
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
        public Asignatura_Asignada_UserViewModel( string codigoCarrera, int? anoCarrera, string usuarioEmp)
        {
            this.codigoCarrera = codigoCarrera;
            this.anoCarrera = anoCarrera;
            this.usuarioEmp = usuarioEmp;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            ASIGNATURASUSER = new ObservableCollection<Asignatura_Asignada_UserItemViewModel>();
            // Not awaited, so the constructor finishes before the request does. MainViewModel can
            // therefore hold this object while its list is still empty.
            LoadAsignaturaCarrera();

        }
        private async Task LoadAsignaturaCarrera()
        {
            // Offline, the message is shown and the current list stays as it was.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            QuasaTia.Models.User user = QuasaTia.Data.DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            QuasaTia.Models.Parameter parameter = QuasaTia.Data.DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Example: usuarioEmp "ana", anoCarrera 2 and codigoCarrera "I01" give
            // /Seguridad/GetSP_Asignatura_user?username=ana&anio=2&cod_carrera=I01.
            var controller = String.Format("/Seguridad/GetSP_Asignatura_user?username={0}&anio={1}&cod_carrera={2}", usuarioEmp, anoCarrera, codigoCarrera );
            Response response = await apiService.Get<QuasaTia.Models.Asignatura_Asignada>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);

            // A failed response shows its message and leaves ASIGNATURASUSER unchanged.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // Assumes Result holds a List<Asignatura_Asignada>.
            List<QuasaTia.Models.Asignatura_Asignada> CarreraAsig = (List<QuasaTia.Models.Asignatura_Asignada> )response.Result;
            this.ReloadAsignatura(CarreraAsig);

        }

        /// <summary>
        /// Clears the collection, then adds one item per row, keeping the same instance so bindings
        /// stay attached. An empty result leaves the list empty.
        /// </summary>
        private void ReloadAsignatura(List<QuasaTia.Models.Asignatura_Asignada> result)
        {

            
            ASIGNATURASUSER.Clear();

            foreach (var item in result)
            {
                // AsignaturaAsignada is assigned last so that CodigoActividadAcademica and
                // Empleado_user are set before a true value makes the setter post.
                this.ASIGNATURASUSER.Add(new Asignatura_Asignada_UserItemViewModel
                {
                    Anio = item.Anio,
                    Asignatura = item.Asignatura,
                    CodigoActividadAcademica = item.CodigoActividadAcademica,
                    TipoActividadAcademica = item.TipoActividadAcademica,
                    Empleado_user = usuarioEmp.ToString(),
                    AsignaturaAsignada = item.AsignaturaAsignada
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
        /// IsRefreshing goes true before the awaited load and false after it, including when the
        /// load returns early on an error.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await LoadAsignaturaCarrera();
            this.IsRefreshing = false;
        }

        #endregion
    }
}
