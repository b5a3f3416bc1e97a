/*
 * View model for one student's grades in one module. The constructor stores the student, module
 * and activity codes and starts loading at once, without awaiting. LoadModulo checks connectivity,
 * reads the stored user and parameters from SQLite, and calls four API endpoints in turn with one
 * shared query filter. The first failed response stops it with an error dialog; otherwise it fills
 * three observable collections and the summary properties. Descriptions are loaded before routine
 * work, because each routine-work row copies the column-visibility flags derived from them.
 * Refresh reruns the whole load while IsRefreshing is shown.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class ModulosAHStudentViewModel : BaseViewModel
    {
        private ApiService apiService;
        private DialogService dialogService;
        private string codigoEstudiante;
        private string codigoModulo;
        private string tipoActividad;
        private bool isRefreshing;
        private bool isIndicator;
        private bool isvisibleConex;
        private bool isVisibleResumen;
        private string asignatura;
        private string notaTotal;
        private string totalTrabRutinario;
        private string totalEvaOralEsc;
        /// <summary>
        /// Column headings for up to six criteria, taken from the descriptions. A null slot hides
        /// that column through the matching IsVisibleT property.
        /// </summary>
        private string[] t = new string[6];

        public ObservableCollection<EvaluacionPorModuloTRItemViewModel> DETALLECALIFICAION_TRA_RUT { get; set; }
        public ObservableCollection<EvaluacionEstrategiaAHItemViewModel> EVAESTRATEGIA { get; set; }
        public ObservableCollection<DescripcionNotaAHItemViewModel> DESCRIPCIONES { get; set; }

        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    NotifyPropertyChanged("IsRefreshing");
                }
            }
        }

        public bool IsIndicator
        {
            get
            {
                return isIndicator;
            }
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;
                    NotifyPropertyChanged("IsIndicator");
                }
            }
        }

        public bool IsvisibleConex
        {
            get
            {
                return isvisibleConex;
            }
            set
            {
                if (isvisibleConex != value)
                {
                    isvisibleConex = value;
                    NotifyPropertyChanged("IsvisibleConex");
                }
            }
        }

        public bool IsVisibleResumen
        {
            get
            {
                return isVisibleResumen;
            }
            set
            {
                if (isVisibleResumen != value)
                {
                    isVisibleResumen = value;
                    NotifyPropertyChanged("IsVisibleResumen");
                }
            }
        }

        public string Asignatura
        {
            get
            {
                return asignatura;
            }
            set
            {
                if (asignatura != value)
                {
                    asignatura = value;
                    NotifyPropertyChanged("Asignatura");
                }
            }
        }

        public string NotaTotal
        {
            get
            {
                return notaTotal;
            }
            set
            {
                if (notaTotal != value)
                {
                    notaTotal = value;
                    NotifyPropertyChanged("NotaTotal");
                }
            }
        }

        public string TotalTrabRutinario
        {
            get
            {
                return totalTrabRutinario;
            }
            set
            {
                if (totalTrabRutinario != value)
                {
                    totalTrabRutinario = value;
                    NotifyPropertyChanged("TotalTrabRutinario");
                }
            }
        }

        public string TotalEvaOralEsc
        {
            get
            {
                return totalEvaOralEsc;
            }
            set
            {
                if (totalEvaOralEsc != value)
                {
                    totalEvaOralEsc = value;
                    NotifyPropertyChanged("TotalEvaOralEsc");
                }
            }
        }

        /// <summary>
        /// These are computed from t and raise no change event on their own, so ReloadDescripciones
        /// announces them by name after replacing t.
        /// </summary>
        public string T1 => t[0];
        public string T2 => t[1];
        public string T3 => t[2];
        public string T4 => t[3];
        public string T5 => t[4];
        public string T6 => t[5];
        public bool IsVisibleT1 => t[0] != null;
        public bool IsVisibleT2 => t[1] != null;
        public bool IsVisibleT3 => t[2] != null;
        public bool IsVisibleT4 => t[3] != null;
        public bool IsVisibleT5 => t[4] != null;
        public bool IsVisibleT6 => t[5] != null;

        /// <summary>
        /// LoadModulo is not awaited, so the constructor returns while loading continues. The
        /// collections and properties fill in as the results arrive.
        /// </summary>
        public ModulosAHStudentViewModel(string codigoEstudiante, string codigoModulo, string tipoActividad)
        {
            this.codigoEstudiante = codigoEstudiante;
            this.codigoModulo = codigoModulo;
            this.tipoActividad = tipoActividad;
            apiService = new ApiService();
            dialogService = new DialogService();
            DETALLECALIFICAION_TRA_RUT = new ObservableCollection<EvaluacionPorModuloTRItemViewModel>();
            EVAESTRATEGIA = new ObservableCollection<EvaluacionEstrategiaAHItemViewModel>();
            DESCRIPCIONES = new ObservableCollection<DescripcionNotaAHItemViewModel>();
            LoadModulo();
        }

        private async Task LoadModulo()
        {
            // Hides the connection-error panel and shows the busy indicator before any request, so
            // a retry starts from a clean state.
            IsvisibleConex = false;
            IsIndicator = true;
            // Without a connection, only the dialog and the error panel change; data from an
            // earlier load stays in the collections.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }

            // Assumes a logged-in user and a parameter row are stored locally. The first row of
            // each supplies the token and the base URL.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // For example, student "A1", module "M2" and activity "3" give
            // "CodigoEstudiante=A1&CodigoModulo=M2&TipoActividad=3"; all four requests append this
            // same string.
            var filtro = $"CodigoEstudiante={codigoEstudiante}&CodigoModulo={codigoModulo}&TipoActividad={tipoActividad}";

            // The four requests are awaited one after another, so the total wait is the sum of all
            // four.
            var response = await apiService.Get<DescripcionNotaAH>(param.URLBase, "/api", $"/Asignaturas_Modulos/GetSP_DescripcionNotaAH?{filtro}", user.TokenType, user.AccessToken);
            var response2 = await apiService.Get<DetalleCalificacionesTrabRut>(param.URLBase, "/api", $"/Asignaturas_Modulos/GetSP_DetalleCalificacionesTrabRut?{filtro}", user.TokenType, user.AccessToken);
            var response3 = await apiService.Get<Detalle_CalificacionOE_AH>(param.URLBase, "/api", $"/Asignaturas_Modulos/GetSP_Detalle_CalificacionOE_AH?{filtro}", user.TokenType, user.AccessToken);
            var response4 = await apiService.Get<NotaFinalModuloAH>(param.URLBase, "/api", $"/Asignaturas_Modulos/GetSP_NotaFinalModuloAH?{filtro}", user.TokenType, user.AccessToken);
            // Responses are checked in request order: descriptions, routine work, oral/written
            // evaluations, final grade. The first failure supplies the message, and the results of
            // the successful ones are dropped.
            var error = new[] { response, response2, response3, response4 }.FirstOrDefault(r => !r.IsSuccess);
            // The indicator is turned off before branching, so it clears on both the error and the
            // success path.
            IsIndicator = false;
            if (error != null)
            {
                await dialogService.ShowMessage("Error", error.Message);
                IsvisibleConex = true;
                return;
            }

            // The casts assume each Result holds a List of the requested type. Descriptions must
            // load first because ReloadTrabajoRutinario reads IsVisibleT1 to IsVisibleT6.
            ReloadDescripciones((List<DescripcionNotaAH>)response.Result);
            ReloadTrabajoRutinario((List<DetalleCalificacionesTrabRut>)response2.Result);
            ReloadEstrategias((List<Detalle_CalificacionOE_AH>)response3.Result);
            var final = ((List<NotaFinalModuloAH>)response4.Result).FirstOrDefault();
            // The summary panel appears only when the final-grade endpoint returned a row, and
            // only the first row is read. With no row, the old summary strings remain but are
            // hidden.
            IsVisibleResumen = final != null;
            if (final != null)
            {
                Asignatura = final.Nombre;
                NotaTotal = final.NotaFinal;
                TotalTrabRutinario = final.PromedioTRJ;
                TotalEvaOralEsc = final.PromedioEVJ;
            }

            // The notice appears only when both grade lists are empty, even if descriptions or a
            // summary were loaded.
            if (DETALLECALIFICAION_TRA_RUT.Count == 0 && EVAESTRATEGIA.Count == 0)
            {
                await dialogService.ShowMessage("Notificación", "El módulo no tiene calificaciones registradas.");
            }
        }

        /// <summary>
        /// Keeps at most six descriptions. A new array replaces t, so headings left over from an
        /// earlier load become null. The list was just cleared, so its Count equals the loop
        /// position. For example, four descriptions fill t[0] to t[3], leave t[4] and t[5] null,
        /// and make IsVisibleT5 and IsVisibleT6 false. A seventh description is left out of both t
        /// and DESCRIPCIONES.
        /// </summary>
        private void ReloadDescripciones(List<DescripcionNotaAH> result)
        {
            DESCRIPCIONES.Clear();
            t = new string[6];
            foreach (var d in result.Take(6))
            {
                t[DESCRIPCIONES.Count] = d.Descripcion;
                DESCRIPCIONES.Add(new DescripcionNotaAHItemViewModel { CodigoModulo = d.CodigoModulo, Descripcion = d.Descripcion, Nota = d.Nota });
            }
            // Bindings refresh computed properties only when these change events fire, so each
            // string must match a property name exactly.
            foreach (var p in new[] { "T1", "T2", "T3", "T4", "T5", "T6", "IsVisibleT1", "IsVisibleT2", "IsVisibleT3", "IsVisibleT4", "IsVisibleT5", "IsVisibleT6" })
            {
                NotifyPropertyChanged(p);
            }
        }

        /// <summary>
        /// Each row receives a copy of the six visibility flags at the time it is built. The rows
        /// stay in step with the headings only because both are rebuilt on every load.
        /// </summary>
        private void ReloadTrabajoRutinario(List<DetalleCalificacionesTrabRut> result)
        {
            DETALLECALIFICAION_TRA_RUT.Clear();
            foreach (var r in result)
            {
                DETALLECALIFICAION_TRA_RUT.Add(new EvaluacionPorModuloTRItemViewModel
                {
                    CodigoModulo = r.CodigoModulo,
                    Grupo = r.Grupo,
                    SeccionCarrera = r.SeccionCarrera,
                    CodigoEstudiante = r.CodigoEstudiante,
                    Asistencia = r.Asistencia,
                    FechaNota = r.FechaNota,
                    TotalPorcDia = r.TotalPorcDia,
                    CalificacionXDia = r.CalificacionXDia,
                    N1 = r.N1, N2 = r.N2, N3 = r.N3, N4 = r.N4, N5 = r.N5, N6 = r.N6,
                    V1 = IsVisibleT1, V2 = IsVisibleT2, V3 = IsVisibleT3, V4 = IsVisibleT4, V5 = IsVisibleT5, V6 = IsVisibleT6,
                    AlertColorCalif = r.CalificacionXDia < 60 ? Xamarin.Forms.Color.Red : Xamarin.Forms.Color.Black,
                });
            }
        }

        /// <summary>
        /// Replaces the oral/written evaluation list with the new rows, keeping the server's order.
        /// </summary>
        private void ReloadEstrategias(List<Detalle_CalificacionOE_AH> result)
        {
            EVAESTRATEGIA.Clear();
            foreach (var e in result)
            {
                EVAESTRATEGIA.Add(new EvaluacionEstrategiaAHItemViewModel { CodigoModulo = e.CodigoModulo, Descripcion = e.Descripcion, Nota = e.Nota });
            }
        }

        /// <summary>
        /// Each read of this property returns a new RelayCommand bound to Refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// async void lets the command invoke it directly. IsRefreshing clears after LoadModulo
        /// returns, on its error paths as well as on success.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadModulo();
            IsRefreshing = false;
        }
    }
}
