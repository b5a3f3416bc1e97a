/*
 * Loads a student's classes and modules through two calls to the same endpoint that differ only in
 * condi, and exposes them as two collections with a colored first-letter badge per row. The
 * constructor starts LoadClases without awaiting it, and Refresh awaits it under IsRefreshing.
 * LoadClases first hides every message panel. It shows IsvisibleConex when there is no connection
 * or the first request fails. After both requests succeed, it shows the "no classes" or "no
 * modules" message for each collection that came back empty. The token and base URL come from the
 * first stored user and parameter row.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;

namespace QuasaTia.ViewModels
{
    public class ClasesStudentViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        public string NombreF;
        /// <summary>
        /// Text shown by the IsVisibleAsiganatura panel; NotMod below holds the text for the
        /// IsVisible panel.
        /// </summary>
        public string NotCla;
        public string NotMod;

        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<ClasesNotasEstudenItemViewModel> CLASES { get; set; }
        public ObservableCollection<ClasesStudentItemViewModel> MODULOS { get; set; }

        private bool isRefreshing = false;
        private bool isVisible = false;
        private bool isVisiAsig = false;
        private bool isvisibleConex = false;
        private bool _isIndicator = false;


        private string codigoEstudiante;
        private string fullNameEncabezado;

        public string nombreEst;
        public string NombreEst
        {
            get
            {
                return nombreEst;
            }
            set
            {
                if (nombreEst != value)
                {
                    nombreEst = value;
                    OnPropertyChanged("NombreEst");
                }
            }
        }


        /// <summary>
        /// LoadClases sets it only when MODULOS is empty, so it drives the "no modules" message
        /// rather than the main content.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }
                }
            }
        }

        /// <summary>
        /// Shows the connection-error panel: set when there is no connectivity or the first request
        /// fails.
        /// </summary>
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
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsvisibleConex"));
                    }
                }
            }
        }

        public bool IsVisibleAsiganatura
        {
            get
            {
                return isVisiAsig;
            }
            set
            {
                if (isVisiAsig != value)
                {
                    isVisiAsig = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisibleAsiganatura"));
                    }
                }
            }
        }

        public bool IsRefreshing
        {
            get => isRefreshing;

            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
        }

        public bool IsIndicator
        {
            get => _isIndicator;

            set
            {
                if (_isIndicator != value)
                {
                    _isIndicator = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsIndicator"));
                    }
                }
            }
        }

        public ClasesStudentViewModel(string codigoEstudiante, string fullNameEncabezado)
        {
            this.codigoEstudiante = codigoEstudiante;
            this.fullNameEncabezado = fullNameEncabezado;
            // Both message panels start hidden.
            IsVisible = false;
            IsVisibleAsiganatura = false;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            CLASES = new ObservableCollection<ClasesNotasEstudenItemViewModel>();
            MODULOS = new ObservableCollection<ClasesStudentItemViewModel>();
            // Started without awaiting; the constructor returns while the requests run.
            LoadClases();
        }

        public string NotAsignatura
        {
            get
            {
                return NotCla;
            }
            set
            {
                if (NotCla != value)
                {
                    NotCla = value;
                    OnPropertyChanged("NotAsignatura");
                }
            }
        }

        public string NotModulo
        {
            get
            {
                return NotMod;
            }
            set
            {
                if (NotMod != value)
                {
                    NotMod = value;
                    OnPropertyChanged("NotModulo");
                }
            }
        }
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //****************************
        //PETICION LOAD CLASES ESTUDIANTE 
        //****************************
        private async Task LoadClases()
        {
            // Reset every panel so a refresh does not keep messages from an earlier load.
            IsvisibleConex = false;
            IsVisibleAsiganatura = false;
            IsVisible = false;

            IsIndicator = true;

            //Revision internet
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //PETICION 1 CLASES
            string controller = $"/Asignaturas_Modulos/GetSP_NotasAsignaturas?CodigoEstudiante={codigoEstudiante}&condi={1}";
            // Set only after the connectivity check, so with no connection NombreEst stays unset.
            NombreEst = fullNameEncabezado;

            //Reuqerimiento
            var response = await apiService.Get<NotasAsignaturas>(param.URLBase, "/api", controller, user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsIndicator = false;
                IsvisibleConex = true;
                return;
            }

            // Rows come back as a list of NotasAsignaturas and fill CLASES.
            ReloadAsignaturas((List<NotasAsignaturas>)response.Result);

            //PETICION 2 MODULOS
            string controller2 = $"/Asignaturas_Modulos/GetSP_NotasAsignaturas?CodigoEstudiante={codigoEstudiante}&condi={2}";

            // Same endpoint with condi 2 returns the module rows.
            var response2 = await apiService.Get<Clases_Student>(param.URLBase, "/api", controller2, user.TokenType, user.AccessToken);

            // Unlike the first request, a failure here leaves IsvisibleConex false, and the
            // classes already loaded stay shown.
            if (!response2.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response2.Message);
                IsIndicator = false;
                return;
            }

            ReloadModulos((List<Clases_Student>)response2.Result);
            
            // The empty-list messages are checked only after both requests succeed.
            if (CLASES.Count == 0)
            {
                NotAsignatura = "No hay Clases Matrículadas.";
                IsVisibleAsiganatura = true;
            }

            IsIndicator = false;

            //Msj de que no hay datos
            if (MODULOS.Count == 0)
            {
                NotModulo = "No hay modulos matrículados.";
                IsVisible = true;
            }

        }

        /// <summary>
        /// Clears and refills CLASES, giving each row its subject's first letter and a random
        /// opaque color. r.Next(255) yields 0 to 254 per channel, so 255 is never picked. A null or
        /// empty Asignatura makes Substring throw.
        /// </summary>
        private void ReloadAsignaturas(List<NotasAsignaturas> result)
        {
            CLASES.Clear();
            // A new Random on each reload, so the badge colors change on every refresh.
            Random r = new Random();

            foreach (var clase in result)
            {
                System.Drawing.Color colorRamdon = System.Drawing.Color.FromArgb(r.Next(255), r.Next(255), r.Next(255));

                this.CLASES.Add(new ClasesNotasEstudenItemViewModel
                {

                    Asignatura = clase.Asignatura,
                    CodigoActividadAcademica = clase.CodigoActividadAcademica,
                    CodigoEstudiante = clase.CodigoEstudiante,
                    TipoActividad = clase.TipoActividad,
                    TipoActividadAcademica = clase.TipoActividadAcademica,
                    Nota = clase.Nota,
                    PrimeraLetra = clase.Asignatura.Substring(0, 1),
                    ColorRound = colorRamdon,
                    
                });

            }
        }

        /// <summary>
        /// Same mapping as ReloadAsignaturas, but into MODULOS, with the same first-letter and
        /// color rules.
        /// </summary>
        private void ReloadModulos(List<Clases_Student> result)
        {
            MODULOS.Clear();
            Random r = new Random();

            foreach (var modulos in result)
            {
                System.Drawing.Color colorRamdon = System.Drawing.Color.FromArgb(r.Next(255), r.Next(255), r.Next(255));

                this.MODULOS.Add(new ClasesStudentItemViewModel
                {

                    Asignatura = modulos.Asignatura,
                    CodigoActividadAcademica = modulos.CodigoActividadAcademica,
                    CodigoEstudiante = modulos.CodigoEstudiante,
                    TipoActividad = modulos.TipoActividad,
                    TipoActividadAcademica = modulos.TipoActividadAcademica,
                    Nota = modulos.Nota,
                    PrimeraLetra = modulos.Asignatura.Substring(0, 1),
                    ColorRound = colorRamdon,

                });

            }
        }

         //***************************
        //REFRESCAR SOLICITUDES
        //***************************

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// IsRefreshing clears once LoadClases returns, whichever path it left by.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadClases();
            IsRefreshing = false;
        }
    }
}
