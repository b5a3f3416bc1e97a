/*
 * Drives a grade-average calculator for one student. On construction, LoadPromedio fetches the
 * student's accumulated credits, current credits and accumulated grade points. It computes the
 * term average needed for a starting desired global average of 80, then loads the per-activity
 * list and sums its totals into the term figure. CalculoPromCommand recomputes the needed average
 * after PromGlobalDeseado is edited, reusing the figures from that load. Setting IsVisibleLoading
 * to true saves one activity grade from CodActividad and NotaAct; CalculoPromedio then reloads the
 * list and turns IsVisibleLoading back off.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using QuasaTia.Views;
using QuasaTia.Services;
using QuasaTia.Classes;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Models;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System.Collections.Generic;
using System.Linq;
using QuasaTia.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace QuasaTia.ViewModels
{
    public class CalculoPromedioViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        #endregion

        #region Atributos
        private ObservableCollection<ClasesCalculoPromedio> dealerInformation;
        private decimal promNesesario;
        private decimal promGlobalDeseado;
        public event PropertyChangedEventHandler PropertyChanged;
        private string CodigoEstudiante;
        private string fullName;
        private string NotasProm;
        /// <summary>
        /// Running sum of item Total values, reset to 0 before each list load. A null Total makes
        /// the sum null for the rest of that load.
        /// </summary>
        private decimal? PromTrimestre;
        /// <summary>
        /// CreditoAcumulado, CreditoActual and NotaAcumulada are set only by LoadPromedio, with
        /// null server values replaced by 0. CalculoPromDeseado reuses them.
        /// </summary>
        private decimal? CreditoAcumulado;
        private decimal? CreditoActual;
        private decimal? NotaAcumulada;
        #endregion

        #region Commands
        public ICommand CalculoPromCommand
        {
            get
            {
                return new RelayCommand(CalculoPromDeseado);
            }
        }

        #endregion


        public ObservableCollection<CalculoPromedioItemViewModel> ClasesProm { get; set; }
        public ObservableCollection<ClasesCalculoPromedio> DealerInformation
        {
            get { return dealerInformation; }
            set { dealerInformation = value; }
        }

        /// <summary>
        /// Copies the handler into a local before the null check, so the call uses the same
        /// delegate that was checked.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Result of the needed-average formula. It raises a change only when the value differs.
        /// </summary>
        public decimal PromNesesario
        {
          
            get { return promNesesario ; }
            set { 
                if(promNesesario != value)
                {
                    promNesesario = value;
                    OnPropertyChanged("PromNesesario");
                }
             }
        }
        /// <summary>
        /// Desired global average. LoadPromedio sets it to 80, and CalculoPromDeseado clamps it
        /// before use.
        /// </summary>
        public decimal PromGlobalDeseado
        {

            get { return promGlobalDeseado; }
            set { 
                if(promGlobalDeseado != value)
                {
                    promGlobalDeseado = value;
                    OnPropertyChanged("PromGlobalDeseado");
                }
            }
        }

        #region IsVibibleLoading
        public bool _isVisibleLoading = false;
        /// <summary>
        /// Works as a trigger as well as a flag. A change to true starts InsertarNota, and every
        /// exit of the save path sets it back to false. While it is true, setting true again is not
        /// a change, so a second save cannot start until the first one ends.
        /// </summary>
        public bool IsVisibleLoading
        {
            get { return _isVisibleLoading; }
            set
            {
                if (_isVisibleLoading != value)
                {
                    _isVisibleLoading = value;
                    if(_isVisibleLoading == true)
                    {
                        // InsertarNota is not awaited; the setter continues to the notification
                        // without waiting for the save to finish.
                        InsertarNota();
                    }
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleLoading)));
                    }
                }
            }
        }

        public String PromTrimestreText
        {
            get { return NotasProm; }
            set {
                if (NotasProm != value)
                {
                    NotasProm = value;
                    OnPropertyChanged("PromTrimestreText");
                }
            }
        }

        private bool _isIndicator = false;
        /// <summary>
        /// Marks the initial load as in progress. LoadPromedio clears it on every way out.
        /// </summary>
        public bool IsIndicator
        {
            get { return _isIndicator; }
            set
            {
                if (_isIndicator != value)
                {
                    _isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }

        private bool _isVisible = false;
        /// <summary>
        /// Turns true only after LoadPromedio has loaded both the global figures and the activity
        /// list.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisible)));
                    }
                }
            }
        }

      
       

        #endregion


        #region Constructors
        public CalculoPromedioViewModel(string codigoEstudiante,  string fullName)
        {
            // Only the student code is kept, and every request in this class is built from it.
            this.CodigoEstudiante = codigoEstudiante;
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            ClasesProm = new ObservableCollection<CalculoPromedioItemViewModel>();
            // LoadPromedio is async void, so the constructor returns before any data arrives.
            LoadPromedio();
        }

        private async void LoadPromedio()
        {
            // Reset so that ReloadAsignaturas sums from zero.
            this.PromTrimestre = 0;
            IsIndicator = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                return;
            }

           

            QuasaTia.Models.User user = QuasaTia.Data.DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            QuasaTia.Models.Parameter parameter = QuasaTia.Data.DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var controllerGlobal = String.Format("/CalculoPromediosController/Get_Pa_EstCalculoPromedioDeseado?codigoEstudiante={0}", CodigoEstudiante);
            // GetSinList returns a single PromGlobal in Result rather than a list.
            Response responseGlobal = await apiService.GetSinList<QuasaTia.Classes.PromGlobal>(parameter.URLBase, "/api", controllerGlobal, user.TokenType, user.AccessToken);

            if (!responseGlobal.IsSuccess)
            {
                await dialogService.ShowMessage("Error", responseGlobal.Message);
                IsIndicator = false;
                return;
            }

            PromGlobal Prom = (QuasaTia.Classes.PromGlobal)responseGlobal.Result;

            // Missing values count as 0, so the formula below works with numbers.
            this.CreditoAcumulado = Prom.CreditoAcumulado ?? 0;
            this.CreditoActual = Prom.CreditoActual ?? 0;
            this.NotaAcumulada = Prom.NotaAcumulada ?? 0;

            //Logica
            PromGlobalDeseado = 80;

            // Needed term average = ((CreditoAcumulado + CreditoActual) * desired - NotaAcumulada)
            // / CreditoActual. Example: 20 accumulated credits, 10 current, 1500 accumulated
            // points and a desired 80 give 30 * 80 = 2400, minus 1500 = 900, divided by 10 = 90.
            // With no current credits the result is 0 instead of a division.
            var TotalN = CreditoAcumulado + CreditoActual;
            var Total = (TotalN * PromGlobalDeseado);
            var T2 = Total - NotaAcumulada;
            var T3 = CreditoActual > 0 ? T2 / CreditoActual : 0;

            // Formatting with "N" and parsing the text back rounds the value to the culture's
            // default number of decimals. Where that is two, 90.456 becomes 90.46.
            PromNesesario = decimal.Parse(String.Format("{0:N}", T3));


            var controller = String.Format("/CalculoPromediosController/Get_SP_Pa_EstCalculoPromedioActividad?codigoEstudiante={0}", CodigoEstudiante);
            // Second request: the per-activity rows for the same student.
            Response response = await apiService.Get<QuasaTia.Models.ClasesCalculoPromedio>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsIndicator = false;
                return;
            }

            List<ClasesCalculoPromedio> clases = response.Result as List<ClasesCalculoPromedio>;
            this.ReloadAsignaturas(clases);
            // ReloadAsignaturas has summed PromTrimestre by this point. A null sum formats as an
            // empty number.
            PromTrimestreText = String.Format("Promedio Trimestre: {0:N}", PromTrimestre);
            IsVisible = true;
            IsIndicator = false;

        }

        /// <summary>
        /// Reloads only the activity list and the term sum after a grade is saved. The global
        /// figures and PromNesesario are left as they were.
        /// </summary>
        private async void CalculoPromedio()
        {
            this.PromTrimestre = 0;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                // Every exit clears IsVisibleLoading so that the next save can be triggered.
                IsVisibleLoading = false;
                return;
            }

            QuasaTia.Models.User user = QuasaTia.Data.DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            QuasaTia.Models.Parameter parameter = QuasaTia.Data.DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var controller = String.Format("/CalculoPromediosController/Get_SP_Pa_EstCalculoPromedioActividad?codigoEstudiante={0}", this.CodigoEstudiante);
            Response response = await apiService.Get<QuasaTia.Models.ClasesCalculoPromedio>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsIndicator = false;
                IsVisibleLoading = false;
                return;
            }

            List<ClasesCalculoPromedio> clases = response.Result as List<ClasesCalculoPromedio>;
            this.ReloadAsignaturas(clases);
            PromTrimestreText = String.Format("Promedio Trimestre: {0:N} ", PromTrimestre);
            IsVisibleLoading = false;

        }


        /// <summary>
        /// CodActividad and NotaAct must be set before IsVisibleLoading becomes true, since
        /// InsertarNota reads them at that moment.
        /// </summary>
        public String CodActividad;
        public decimal? NotaAct;
        /// <summary>
        /// Posts the grade with the first stored user and parameter. On failure it shows the
        /// message and ends the loading state. On success, CalculoPromedio refreshes the list,
        /// which also clears IsVisibleLoading.
        /// </summary>
        private async void InsertarNota()
        {
            QuasaTia.Models.User user = QuasaTia.Data.DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            QuasaTia.Models.Parameter parameter = QuasaTia.Data.DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            InsertarNotaCalculo CalculoN = new InsertarNotaCalculo
            {
                CodigoActividad = CodActividad,
                CodigoEstudiante = CodigoEstudiante.ToString(),
                nota = this.NotaAct
            };

            Response response = await apiService.PostSinList<QuasaTia.Classes.InsertarNotaCalculo>(parameter.URLBase, "/api", "/CalculoPromediosController/POST_SP_EstCalculoPromedioActividadInsert", user.TokenType, user.AccessToken, CalculoN);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsVisibleLoading = false;
                return;
            }

            // Not awaited, so InsertarNota returns while the reload is still running.
            CalculoPromedio();
        }

        //Metodo Reload
        private void ReloadAsignaturas(List<QuasaTia.Models.ClasesCalculoPromedio> result)
        {
            // Replaces the rows in the same collection and adds each Total to PromTrimestre, so
            // callers reset PromTrimestre to 0 first. For example, totals 30, 25 and 20 give 75.
            ClasesProm.Clear();

            foreach (var item in result)
            {
                this.ClasesProm.Add(new CalculoPromedioItemViewModel
                {

                    CodigoActividadAcademica = item.CodigoActividadAcademica,
                    Creditos = item.Creditos,
                    DescripcionActividad = item.DescripcionActividad,
                    Nota = item.Nota,
                    Total = item.Total

                });
              

                PromTrimestre = PromTrimestre + item.Total;
            }

        }

        #endregion


        #region Nesesario
        /// <summary>
        /// Clamps the desired average before the formula: above 100 becomes 100, and below 0
        /// becomes 1. Before LoadPromedio has filled the credit figures, CreditoActual is null, the
        /// comparison with 0 is false and the result is 0.
        /// </summary>
        public void CalculoPromDeseado()
        {

            if (PromGlobalDeseado > 100)
            {
                this.PromGlobalDeseado = 100;
            }

            if (PromGlobalDeseado < 0)
            {
                this.PromGlobalDeseado = 1;
            }

            var TotalN = CreditoAcumulado + CreditoActual;
            var Total = TotalN * PromGlobalDeseado;
            var T2 = Total - NotaAcumulada;
            var T3 = CreditoActual > 0 ? T2 / CreditoActual : 0;

            // Same rounding as in LoadPromedio. Setting PromNesesario notifies the view only when
            // the value changes.
            PromNesesario = decimal.Parse(String.Format("{0:N}", T3));
        }
        #endregion
    }
}
