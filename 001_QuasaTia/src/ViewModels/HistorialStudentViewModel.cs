/*
 * Loads one student's academic history for display. Three sequential API calls fill the per-term
 * averages, the ranking and the class list. The first term row supplies the summary averages, and
 * flags switch in the offline and empty-list views. Loading starts from the constructor and runs
 * again through RefreshCommand.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuasaTia.ViewModels
{
    public class HistorialStudentViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Attributes
        public string NombreF;
        /// <summary>
        /// These backing fields are public, so writing them directly skips change notification; the
        /// properties below are what raise it.
        /// </summary>
        public string rankStuden;

        public string periodoGlobal;

        public string periodoUltTrimetre;
        public string cantidadPeriodos;

        /// <summary>
        /// Shown when there is no connection or the history request fails.
        /// </summary>
        public bool IsvisibleConex //vista de conexion(internet)
        {
            get
            {
                return this.isvisibleConex;
            }
            set
            {
                if (this.isvisibleConex != value)
                {
                    this.isvisibleConex = value;
                    OnPropertyChanged("IsvisibleConex");
                }
            }
        }

        private bool isRefreshing = false;
        private bool isvisibleConex = false;
        /// <summary>
        /// Starts true so a loading indicator shows from construction. Once the first request
        /// finishes it is set to false, and nothing sets it back to true.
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
        /// <summary>
        /// Shown when the history request returns no term rows.
        /// </summary>
        private bool isvisibleProm = false;

        public bool IsvisibleProm
        {
            get
            {
                return this.isvisibleProm;
            }
            set
            {
                if (this.isvisibleProm != value)
                {
                    this.isvisibleProm = value;
                    OnPropertyChanged("IsvisibleProm");
                }
            }
        }
        /// <summary>
        /// Shown when the class list request returns no rows.
        /// </summary>
        private bool isvisibleClase = false;

        public bool IsvisibleClase
        {
            get
            {
                return this.isvisibleClase;
            }
            set
            {
                if (this.isvisibleClase != value)
                {
                    this.isvisibleClase = value;
                    OnPropertyChanged("IsvisibleClase");
                }
            }
        }

        public string codigoEstudiante { get; set; }
        public string fullName { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Names longer than 25 characters are cut to their first 25. The ranking passed in is
        /// shown only until the ranking request replaces it. LoadHistorial is not awaited, so the
        /// constructor returns while loading is still running.
        /// </summary>
        public HistorialStudentViewModel(string codigoEstudiante, string fullName, string ranking)
        {
            //Este es el historial del estudiante que sele selecciona de la lista.
            RANKING = ranking;
            this.codigoEstudiante = codigoEstudiante;
            if (fullName.Length > 25)
            {
                this.fullName = fullName.Substring(0, 25); ;
            }
            else
            {
                this.fullName = fullName;
            }

            //Guardando historial en el observableCollection.
            this.HISTORIAL = new ObservableCollection<HistorialStudentItemViewModel>();
            this.HISTORIAListado = new ObservableCollection<HistorialListadoItemViewModel>();


            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            LoadHistorial();
        }
        #endregion

        #region OnPropertyChanged
        public string RANKING
        {
            get { return rankStuden; }
            set
            {
                if (rankStuden != value)
                {
                    rankStuden = value;
                    OnPropertyChanged("RANKING");
                }
            }
        }

        public string PeriodoGlobal
        {
            get { return periodoGlobal; }
            set
            {
                if (periodoGlobal != value)
                {
                    periodoGlobal = value;
                    OnPropertyChanged("PeriodoGlobal");
                }
            }
        }

        public string PeriodoUltTrimetre
        {
            get { return periodoUltTrimetre; }
            set
            {
                if (periodoUltTrimetre != value)
                {
                    periodoUltTrimetre = value;
                    OnPropertyChanged("PeriodoUltTrimetre");
                }
            }
        }
        public string CantidadPeriodos
        {
            get { return cantidadPeriodos; }
            set
            {
                if (cantidadPeriodos != value)
                {
                    cantidadPeriodos = value;
                    OnPropertyChanged("CantidadPeriodos");
                }
            }
        }


        /// <summary>
        /// Raises PropertyChanged for the given name, used by the properties that pass their name
        /// as a string.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));

            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region ObservablesRelated
        /// <summary>
        /// Each collection is created once; the reload helpers clear and refill the same instances,
        /// so the bindings stay attached.
        /// </summary>
        public ObservableCollection<HistorialStudentItemViewModel> HISTORIAL { get; set; }
        public ObservableCollection<HistorialListadoItemViewModel> HISTORIAListado { get; set; }
        #endregion

        #region Properties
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
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }

                }
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// The empty-state flags are reset first so a refresh starts clean. The calls run in order:
        /// history, ranking, then class list. Any failure shows the server message and returns, so
        /// later steps are skipped; for example, a failed ranking call leaves the class list as it
        /// was.
        /// </summary>
        private async Task LoadHistorial()
        {
            this.IsvisibleConex = false;
            this.IsvisibleProm = false;
            this.IsvisibleClase = false;
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                this.IsIndicator = false;
                this.IsvisibleConex = true;
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            //Obteniendo IP y BaseDatos guardados en local.
            var parametrosGuardados = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var controller = string.Format("/Estudiantes/GetHistorial_Promedio?id={0}", codigoEstudiante);

            // Get returns a list result, which is cast to List<HistorialAcademico> for
            // ReloadHistorial.
            var response = await this.apiService.Get<HistorialAcademico>(
                parametrosGuardados.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                this.IsIndicator = false;
                this.IsvisibleConex = true;
                return;
            }

            // The indicator is cleared once the history data is in, before the ranking and class
            // list finish loading.
            this.IsIndicator = false;
            ReloadHistorial((List<HistorialAcademico>)response.Result);

            // An empty history still goes on to request the ranking and the class list.
            if (this.HISTORIAL.Count == 0)
            {
                this.IsvisibleProm = true;
            }

            string controllerRanking = string.Format("/Estudiantes/GetSP_Ranking_Est?codigoEstudiante={0}", codigoEstudiante);

            var responseRanking = await this.apiService.GetSinList<RankingEst>(
                parametrosGuardados.URLBase,
                "/api",
                controllerRanking,
                user.TokenType,
                user.AccessToken);

            if (!responseRanking.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responseRanking.Message);
                this.IsIndicator = false;
                return;
            }

            var rank = (RankingEst)responseRanking.Result;
            RANKING = rank.Ranking.ToString();
            // Counts term rows, not distinct years; for example, six rows give "6".
            CantidadPeriodos = this.HISTORIAL.Count.ToString();

            //-------------------------------Listado de las clases--------------------
            string controller2 = string.Format("/HistorialList/GetHistorialList?codigoEstudiante={0}", codigoEstudiante);

            var response2 = await this.apiService.Get<HistorialList>(
                parametrosGuardados.URLBase,
                "/api",
                controller2,
                user.TokenType,
                user.AccessToken);

            if (!response2.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response2.Message);
                return;
            }

            ReloadHistorialListado((List<HistorialList>)response2.Result);

            if (this.HISTORIAListado.Count == 0)
            {
                this.IsvisibleClase = true;
            }
        }

        /// <summary>
        /// Copies each class row field by field into a new item view model, after clearing the
        /// previous rows.
        /// </summary>
        private void ReloadHistorialListado(List<HistorialList> result)
        {
            this.HISTORIAListado.Clear();
            foreach (var item in result)
            {
                this.HISTORIAListado.Add(new HistorialListadoItemViewModel
                {
                    Ano = item.Ano,
                    Periodo = item.Periodo,
                    Calificacion = item.Calificacion,
                    DescripcionActividad = item.DescripcionActividad,
                    Clase = item.Clase,
                    CodigoActividadAcademica = item.CodigoActividadAcademica,
                    Creditos = item.Creditos,
                    DescripcionActividadIngles = item.DescripcionActividadIngles,
                    TipoActividadAcademica = item.TipoActividadAcademica
                });
            }
        }

        /// <summary>
        /// Only the first row (count == 0) sets the summary text, so the API's row order decides
        /// which term is shown. For example, a PromGlobal of 85.5 becomes "85.5 %". An empty result
        /// leaves the previous summary values in place.
        /// </summary>
        private void ReloadHistorial(List<HistorialAcademico> result)
        {
            this.HISTORIAL.Clear();

            int count=0;
            foreach (var item in result)
            {
                this.HISTORIAL.Add(new HistorialStudentItemViewModel
                {
                    Ano = item.Ano,
                    Periodo = item.Periodo,
                    PromedioTrimestre = item.PromedioTrimestre,
                    PromGlobal = item.PromGlobal,
                });
                if (count == 0)
                {
                    this.PeriodoGlobal = $"{item.PromGlobal} %";
                    this.PeriodoUltTrimetre = $"{item.PromedioTrimestre} %";
                }
                count++;
            }
        }
        #endregion

        #region RefreshCommand
        public ICommand RefreshCommand => new RelayCommand(Refresh);
        /// <summary>
        /// Awaits the whole load, so IsRefreshing stays true until the last request finishes or
        /// fails.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await LoadHistorial();
            this.IsRefreshing = false;
        }
        #endregion
    }
}
