/*
 * Loads a student's absence data from a web API and exposes it to a Xamarin.Forms view through
 * bindable properties and four observable collections. The constructor stores the student code and
 * starts LoadFaltas. LoadFaltas checks connectivity and reads the first stored user and parameter
 * record from local SQLite to get the base URL and token. It then makes five requests in a fixed
 * order: a summary POST that fills the headline counts, color and warning, then GETs that fill the
 * two summary lists, the absence history and the pending list. Any failed request shows a dialog
 * and stops the sequence, so later collections keep whatever an earlier load left. Refresh reruns
 * the same load while toggling IsRefreshing.
 */
namespace QuasaTia.ViewModels
{
    using GalaSoft.MvvmLight.Command;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Input;
    using Xamarin.Forms;
    using QuasaTia.Models;
    using QuasaTia.Services;
    using QuasaTia.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using Plugin.Connectivity;
    using QuasaTia.Classes;

    public class FaltaStudentViewModel : INotifyPropertyChanged
    {
        #region event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name. The string literals passed by the setters
        /// below must match the property names, or bindings will not update.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region services

        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;

        #endregion

        #region properties

        public ObservableCollection<FaltaStudentItemViewModel> FALTA { get; set; }
        public ObservableCollection<FaltaPendienteAprovarItemViewModel> FALTAPROVAR { get; set; }
        public ObservableCollection<FaltaStudentResumenItemViewModel> FALTARESUMEN { get; set; }
        public ObservableCollection<FaltaStudentResumen2ItemViewModel> FALTARESUMEN2 { get; set; }

        private bool isRefreshing = false;
        private bool isvisiblePendiente = false;
        private bool isvisiblehistorico = false;
        private bool isvisibleConex = false;

        /// <summary>
        /// Set false at the start of every load, and set true only when the whole sequence
        /// completes with an empty pending list. Like the other setters here, it notifies only when
        /// the value actually changes, so assigning the same value again raises nothing.
        /// </summary>
        public bool IsvisiblePendiente
        {
            get { return isvisiblePendiente; }
            set
            {
                if (isvisiblePendiente != value)
                {
                    isvisiblePendiente = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisiblePendiente)));
                    }
                }
            }
        }

        /// <summary>
        /// Turns true only after all requests succeed and the history list FALTA ends up empty.
        /// </summary>
        public bool IsvisibleHistorico
        {
            get { return isvisiblehistorico; }
            set
            {
                if (isvisiblehistorico != value)
                {
                    isvisiblehistorico = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleHistorico)));
                    }
                }
            }
        }

        /// <summary>
        /// Driven by Refresh around the reload, so a bound refresh indicator stays on until
        /// LoadFaltas has finished or returned early.
        /// </summary>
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
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }

        /// <summary>
        /// Becomes true when the offline check or the summary POST fails, and is reset to false
        /// when a new load starts.
        /// </summary>
        public bool IsvisibleConex
        {
            get { return isvisibleConex; }
            set
            {
                if (isvisibleConex != value)
                {
                    isvisibleConex = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleConex)));
                    }
                }
            }
        }

        #endregion

        #region eventResumen

        //Faltas Actuales
        private string FalAno;
        /// <summary>
        /// Reads and writes the backing field FalTotal, despite the comment above it. It holds the
        /// summary's Total as text.
        /// </summary>
        public string FALTATOTALES
        {
            get { return this.FalTotal; }
            set
            {
                if (this.FalTotal != value)
                {
                    this.FalTotal = value;
                    OnPropertyChanged("FALTATOTALES");
                }
            }
        }

        //Faltas Actuales
        private string FalTotal;
        /// <summary>
        /// Backed by FalAno and set from FaltaAnoActual of the summary. This is the count that
        /// drives the warnings and AColor in LoadFaltas.
        /// </summary>
        public string FALTANOACTUAL
        {
            get { return this.FalAno; }
            set
            {
                if (this.FalAno != value)
                {
                    this.FalAno = value;
                    OnPropertyChanged("FALTANOACTUAL");
                }
            }
        }

        //Faltas Actuales
        private string FalPeriodo;
        public string FALTAPERIODOACTUAL
        {
            get { return this.FalPeriodo; }
            set
            {
                if (this.FalPeriodo != value)
                {
                    this.FalPeriodo = value;
                    OnPropertyChanged("FALTAPERIODOACTUAL");
                }
            }
        }

        //Anio carrera
        private string anocarrera;
        /// <summary>
        /// Holds AnoCarrera as text. LoadFaltas compares it with the strings "1" to "4", so any
        /// other value gets neither a warning nor a color change.
        /// </summary>
        public string ANOCARRERA
        {
            get { return this.anocarrera; }
            set
            {
                if (this.anocarrera != value)
                {
                    this.anocarrera = value;
                    OnPropertyChanged("ANOCARRERA");
                }
            }
        }
        private bool _isVisibleResumen = false;
        /// <summary>
        /// Becomes true once the first GET succeeds and FALTARESUMEN is filled. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsVisibleResumen
        {
            get { return _isVisibleResumen; }
            set
            {
                if (_isVisibleResumen != value)
                {
                    _isVisibleResumen = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleResumen)));
                    }
                }
            }
        }

        /// <summary>
        /// Starts true so a busy indicator shows during the first load. Every path in this class
        /// only sets it to false, so later refreshes rely on IsRefreshing instead.
        /// </summary>
        private bool _isIndicator = true;
        public bool IsIndicator
        {
            get { return _isIndicator; }
            set
            {
                if (_isIndicator != value)
                {
                    _isIndicator = value;
                    OnPropertyChanged("IsIndicator");
                }
            }
        }

        //Faltas Pendiente por Aprobar
        private string faltaPendienteAprobar;
        /// <summary>
        /// Count of pending items as text, taken from FALTAPROVAR.Count after
        /// ReloadFaltasPendientes; for example, three items give "3".
        /// </summary>
        public string FaltaPendienteAprobar
        {
            get { return this.faltaPendienteAprobar; }
            set
            {
                if (this.faltaPendienteAprobar != value)
                {
                    this.faltaPendienteAprobar = value;
                    OnPropertyChanged("FaltaPendienteAprobar");
                }
            }
        }
        //Encabezado
        public string fullNameEncabezado { get; set; }

        #endregion

        #region Attributes

        string codigoEstudiante;
        /// <summary>
        /// Backing field of AColor. Because it is public, assigning it directly bypasses the change
        /// notification.
        /// </summary>
        public Color aCo;

        #endregion

        #region Constructor

        /// <summary>
        /// The header name is cut to its first 25 characters, so a 30-character name keeps
        /// characters 0 to 24. The name must not be null, since Length is read. LoadFaltas is
        /// started but its Task is not awaited, so the constructor returns while loading continues.
        /// </summary>
        public FaltaStudentViewModel(string codigoEstudiante, string fullNameEncabezado)
        {
            //Encabezado
            this.codigoEstudiante = codigoEstudiante;
            if (fullNameEncabezado.Length > 25)
            {
                this.fullNameEncabezado = fullNameEncabezado.Substring(0, 25);
            }
            else
            {
                this.fullNameEncabezado = fullNameEncabezado;
            }


            this.FALTA = new ObservableCollection<FaltaStudentItemViewModel>();
            this.FALTAPROVAR = new ObservableCollection<FaltaPendienteAprovarItemViewModel>();
            this.FALTARESUMEN = new ObservableCollection<FaltaStudentResumenItemViewModel>();
            this.FALTARESUMEN2 = new ObservableCollection<FaltaStudentResumen2ItemViewModel>();


            // The services must be assigned before LoadFaltas below, which uses dialogService and
            // apiService in its first steps.
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();

            this.LoadFaltas();
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Color showing the current year's absence count against the limit for the career year;
        /// only LoadFaltas sets it.
        /// </summary>
        public Color AColor
        {
            get
            {
                return aCo;
            }
            set
            {
                if (aCo != value)
                {
                    aCo = value;
                    OnPropertyChanged("AColor");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the full load as one chain: each request runs only after the previous one
        /// succeeded. Every reload method clears its collection before adding, so a completed run
        /// replaces all the data. A failure shows the server message and returns early, leaving the
        /// flags and collections of later steps as they were.
        /// </summary>
        private async Task LoadFaltas()
        {

            // Reset first so the empty-list and connection flags reflect only this run.
            IsvisibleConex = false;
            IsvisibleHistorico = false;
            IsvisiblePendiente = false;
            // When offline, no request is attempted; the indicator is hidden and the connection
            // flag is raised before returning.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }

            // Only the first stored user and parameter record are used. They supply the token
            // type, access token and base URL for every request below.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            Falta_Resumen2 o = new Falta_Resumen2
            {
                CodigoEstudiante = codigoEstudiante.ToString(),
            };

            // POSTs the student code in a Falta_Resumen2 body; the single result supplies the
            // headline counts.
            var response2 = await apiService.Post(parametro.URLBase, "/api", "/Estudiantes/GetFaltaResumenBycod2", user.TokenType, user.AccessToken, o);


            // This is the only request failure that also raises IsvisibleConex.
            if (!response2.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response2.Message);

                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }

            Falta_Resumen2 pa = ((Falta_Resumen2)response2.Result);



            FALTANOACTUAL = (pa.FaltaAnoActual).ToString();
            FALTAPERIODOACTUAL = (pa.FaltaPeriodoActual).ToString();
            FALTATOTALES = (pa.Total).ToString();
            ANOCARRERA = (pa.AnoCarrera).ToString();

            // Warns when 1 to 4 absences remain before the limit of 15 for career year 1. Counts
            // 11 to 14 qualify; for example, 12 gives 15 - 12 = 3 in the message.
            if ((ANOCARRERA == "1" && pa.FaltaAnoActual.ToString() == "11") || (ANOCARRERA == "1" && pa.FaltaAnoActual.ToString() == "12") || (ANOCARRERA == "1" && pa.FaltaAnoActual.ToString() == "13") || (ANOCARRERA == "1" && pa.FaltaAnoActual.ToString() == "14")) { await this.dialogService.ShowMessage("Notificación", "Solo requiere " + (15 - int.Parse(pa.FaltaAnoActual.ToString())) + " faltas para ser retirado."); }
            // Same rule for year 2 with a limit of 13: counts 9 to 12 qualify, and 10 leaves 3.
            if ((ANOCARRERA == "2" && pa.FaltaAnoActual.ToString() == "9") || (ANOCARRERA == "2" && pa.FaltaAnoActual.ToString() == "10") || (ANOCARRERA == "2" && pa.FaltaAnoActual.ToString() == "11") || (ANOCARRERA == "2" && pa.FaltaAnoActual.ToString() == "12")) { await this.dialogService.ShowMessage("Notificación", "Solo requiere " + (13 - int.Parse(pa.FaltaAnoActual.ToString())) + " faltas para ser retirado."); }
            // Year 3 with a limit of 11: counts 7 to 10 qualify, and 9 leaves 2.
            if ((ANOCARRERA == "3" && pa.FaltaAnoActual.ToString() == "7") || (ANOCARRERA == "3" && pa.FaltaAnoActual.ToString() == "8") || (ANOCARRERA == "3" && pa.FaltaAnoActual.ToString() == "9") || (ANOCARRERA == "3" && pa.FaltaAnoActual.ToString() == "10")) { await this.dialogService.ShowMessage("Notificación", "Solo requiere " + (11 - int.Parse(pa.FaltaAnoActual.ToString())) + " faltas para ser retirado."); }
            // Year 4 with a limit of 9: counts 5 to 8 qualify, and 8 leaves 1.
            if ((ANOCARRERA == "4" && pa.FaltaAnoActual.ToString() == "5") || (ANOCARRERA == "4" && pa.FaltaAnoActual.ToString() == "6") || (ANOCARRERA == "4" && pa.FaltaAnoActual.ToString() == "7") || (ANOCARRERA == "4" && pa.FaltaAnoActual.ToString() == "8")) { await this.dialogService.ShowMessage("Notificación", "Solo requiere " + (9 - int.Parse(pa.FaltaAnoActual.ToString())) + " faltas para ser retirado."); }

            // Picks AColor from three bands per career year. Year 1 uses up to 5, 6 to 10 and 11
            // to 15, mapped to the hex color, orange and red. A count above the top band, such as
            // 16 in year 1, matches no branch and leaves AColor as an earlier load set it.
            if (ANOCARRERA == "1" && pa.FaltaAnoActual <= 5) { AColor = Color.FromHex("#53d4a2"); }
            else if (ANOCARRERA == "1" && pa.FaltaAnoActual > 5 && pa.FaltaAnoActual <= 10) { AColor = Color.Orange; }
            else if (ANOCARRERA == "1" && pa.FaltaAnoActual > 10 && pa.FaltaAnoActual <= 15) { AColor = Color.Red; }

            // Year 2 bands: up to 4, 5 to 9, and 10 to 13.
            if (ANOCARRERA == "2" && pa.FaltaAnoActual <= 4) { AColor = Color.FromHex("#53d4a2"); }
            else if (ANOCARRERA == "2" && pa.FaltaAnoActual > 4 && pa.FaltaAnoActual <= 9) { AColor = Color.Orange; }
            else if (ANOCARRERA == "2" && pa.FaltaAnoActual > 9 && pa.FaltaAnoActual <= 13) { AColor = Color.Red; }

            // Year 3 bands: up to 4, 5 to 7, and 8 to 11.
            if (ANOCARRERA == "3" && pa.FaltaAnoActual <= 4) { AColor = Color.FromHex("#53d4a2"); }
            else if (ANOCARRERA == "3" && pa.FaltaAnoActual > 4 && pa.FaltaAnoActual <= 7) { AColor = Color.Orange; }
            else if (ANOCARRERA == "3" && pa.FaltaAnoActual > 7 && pa.FaltaAnoActual <= 11) { AColor = Color.Red; }

            // Year 4 bands: up to 3, 4 to 6, and 7 to 9.
            if (ANOCARRERA == "4" && pa.FaltaAnoActual <= 3) { AColor = Color.FromHex("#53d4a2"); }
            else if (ANOCARRERA == "4" && pa.FaltaAnoActual > 3 && pa.FaltaAnoActual <= 6) { AColor = Color.Orange; }
            else if (ANOCARRERA == "4" && pa.FaltaAnoActual > 6 && pa.FaltaAnoActual <= 9) { AColor = Color.Red; }



            // string.Format inserts the student code into the query string as is, without URL
            // encoding.
            var controller2 = string.Format("/Estudiantes/GetFaltaResumenBycod?id={0}", this.codigoEstudiante);

            var response20 = await this.apiService.Get<Falta_Resumen>(
                parametro.URLBase,
                "/api",
                controller2,
                user.TokenType,
                user.AccessToken);

            // Besides showing the message, this hides the indicator but leaves IsvisibleConex
            // false.
            if (!response20.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response20.Message);
                IsIndicator = false;

                return;
            }

            // The cast assumes Result holds a List<Falta_Resumen>; any other type would throw
            // InvalidCastException.
            var Resumen = (List<Falta_Resumen>)response20.Result;


            this.ReloadResumenFaltas(Resumen);
            // The indicator goes off and the summary shows as soon as the first list is ready,
            // before the remaining requests finish.
            IsIndicator = false;
            IsVisibleResumen = true;

            // Same path as the earlier POST, but sent as a GET with the code in the query and read
            // as a list for FALTARESUMEN2.
            var controller3 = string.Format("/Estudiantes/GetFaltaResumenBycod2?id={0}", this.codigoEstudiante);

            var response3 = await this.apiService.Get<Falta_Resumen2>(
                parametro.URLBase,
                "/api",
                controller3,
                user.TokenType,
                user.AccessToken);

            // From here on a failure only shows the message, because the indicator is already off.
            if (!response3.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response3.Message);

                return;
            }

            var Resumen2 = (List<Falta_Resumen2>)response3.Result;

            this.ReloadResumen2Faltas(Resumen2);

            var controller = string.Format("/Estudiantes/GetFaltaStudenBycod?id={0}", this.codigoEstudiante);

            var response = await this.apiService.Get<Faltas>(
                parametro.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);

                return;
            }

            var faltas = (List<Faltas>)response.Result;


            this.ReloadFaltas(faltas);

            var controllerpendientes = string.Format("/Estudiantes/GetSp_ReporteFaltaPendienteAprovar?codigoEstudiante={0}", this.codigoEstudiante);

            var responsePendiente = await this.apiService.Get<Faltas>(
                parametro.URLBase,
                "/api",
                controllerpendientes,
                user.TokenType,
                user.AccessToken);

            if (!responsePendiente.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responsePendiente.Message);

                return;
            }

            var faltasPendientes = (List<Faltas>)responsePendiente.Result;

            this.ReloadFaltasPendientes(faltasPendientes);

            // Set only when every request succeeded, so after a later failure it keeps its
            // previous value, which is null on the first load.
            FaltaPendienteAprobar = FALTAPROVAR.Count.ToString();

            // These flags become true when a list is empty, and stay false if any step above
            // returned early.
            if (FALTA.Count == 0)
            {
                IsvisibleHistorico = true;
            }

            if (FALTAPROVAR.Count == 0)
            {
                IsvisiblePendiente = true;
            }
        }

        /// <summary>
        /// Rebuilds FALTAPROVAR from the pending-approval results. Clearing first keeps a refresh
        /// from duplicating entries. count advances once per item and feeds AlertColor.
        /// </summary>
        private void ReloadFaltasPendientes(List<Faltas> result)
        {
            this.FALTAPROVAR.Clear();
            int count = 0;
            foreach (var o in result)
            {
                count++;
                this.FALTAPROVAR.Add(new FaltaPendienteAprovarItemViewModel
                {
                    CodigoEstudiante = o.CodigoEstudiante,
                    Cant = o.Cant,
                    DescripcionTipoAccion = o.DescripcionTipoAccion,
                    FechaAccion = o.FechaAccion,
                    TipoAccion = o.TipoAccion,
                    Total = o.Total,
                    AlertColor = count % 2 == 0 ? Color.Red : Color.Red,

                });
            }
        }

        /// <summary>
        /// Clears FALTARESUMEN2, then copies the three count fields of each Falta_Resumen2 into it;
        /// AnoCarrera is not carried over.
        /// </summary>
        private void ReloadResumen2Faltas(List<Falta_Resumen2> result)
        {
            this.FALTARESUMEN2.Clear();
            foreach (var o in result)
            {
                this.FALTARESUMEN2.Add(new FaltaStudentResumen2ItemViewModel
                {
                    FaltaAnoActual = o.FaltaAnoActual,
                    FaltaPeriodoActual = o.FaltaPeriodoActual,
                    Total = o.Total
                });
            }
        }

        /// <summary>
        /// Clears FALTARESUMEN, then maps each Falta_Resumen into it, copying the year and the four
        /// counts.
        /// </summary>
        private void ReloadResumenFaltas(List<Falta_Resumen> result)
        {
            this.FALTARESUMEN.Clear();
            foreach (var o in result)
            {
                this.FALTARESUMEN.Add(new FaltaStudentResumenItemViewModel
                {
                    Ano = o.Ano,
                    FaltaAnoActual = o.FaltaAnoActual,
                    FaltaPeriodoActual = o.FaltaPeriodoActual,
                    TotalAno = o.TotalAno,
                    TotalFalta = o.TotalFalta

                });
            }
        }

        /// <summary>
        /// Rebuilds the history list FALTA the same way as ReloadFaltasPendientes, from the same
        /// Faltas fields. An empty result leaves FALTA empty, which LoadFaltas turns into
        /// IsvisibleHistorico.
        /// </summary>
        private void ReloadFaltas(List<Faltas> result)
        {
            FALTA.Clear();
            int count = 0;
            foreach (var o in result)
            {
                count++;
                FALTA.Add(new FaltaStudentItemViewModel
                {
                    CodigoEstudiante = o.CodigoEstudiante,
                    Cant = o.Cant,
                    DescripcionTipoAccion = o.DescripcionTipoAccion,
                    FechaAccion = o.FechaAccion,
                    TipoAccion = o.TipoAccion,
                    Total = o.Total,
                    AlertColor = count % 2 == 0 ? Color.Green : Color.Green,

                });
            }
        }

        #region Other Commands

        /// <summary>
        /// Each read creates a new RelayCommand wrapping Refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Declared async void so it can serve as the command action. IsRefreshing drops back to
        /// false once LoadFaltas returns, whether it finished or stopped early on a failure.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;

            await LoadFaltas();

            this.IsRefreshing = false;
        }

        #endregion

        #endregion
    }

}
