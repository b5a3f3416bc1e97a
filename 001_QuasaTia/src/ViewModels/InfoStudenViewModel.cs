/*
 * Shows one student's name, a photo address built from the student code, and that student's
 * enrollment-process requirements from the API. Each requirement item gets a random color and the
 * first letter of its name for a round badge. Loading starts in the constructor and runs again
 * through RefreshCommandREqui.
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


namespace QuasaTia.ViewModels
{
    public class InfoStudenViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region OnPropertyChanged
        private string nombreEst;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Filled by ReloadRequisitos, which clears it first, so the binding keeps the same
        /// instance.
        /// </summary>
        public ObservableCollection<procesoMatriculaNewItemViewModel> Requisit { get; set; }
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

        public string FullNameEst
        {
            get { return nombreEst; }
            set
            {
                if (nombreEst != value)
                {
                    nombreEst = value;
                    OnPropertyChanged("FullNameEst");
                }
            }
        }
        private string url;
        public string urlImage
        {
            get { return url; }
            set
            {
                if (url != value)
                {
                    url = value;
                    OnPropertyChanged("urlImage");
                }
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));

            }
        }
        #endregion
        private bool isRefreshing = false;
        private string cod_Estudiante;
        private string nombre;
        /// <summary>
        /// The photo address is the student code plus ".jpg", added to a fixed path. Requisit is
        /// created before loadRequisitos starts. That call is not awaited, so the constructor
        /// returns while the load is still running.
        /// </summary>
        public InfoStudenViewModel(string cod_Estudiante, string nombre)
        {
            this.FullNameEst = nombre;
            this.urlImage = $"https://empleados.university.example/DesktopModules/Upload/fotosestudiantes/{cod_Estudiante}.jpg";
            this.cod_Estudiante = cod_Estudiante;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            this.Requisit = new ObservableCollection<procesoMatriculaNewItemViewModel>();
            loadRequisitos();
        }

        private async Task loadRequisitos()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            //Obteniendo IP y BaseDatos guardados en local.
            var parametrosGuardados = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Operacion=proc is sent as a fixed query value, together with the student code.
            var controller = string.Format($"/Requisitos/GetSp_ProcesoMatriculaStudent?codigoEstd={cod_Estudiante}&Operacion=proc");

            var response = await this.apiService.Get<ProcesoMatriculaNew>(
                parametrosGuardados.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // Every kind of failure is reported as the student not being found.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", "Estudiante no encontrado");
                return;
            }

            ReloadRequisitos((List<ProcesoMatriculaNew>) response.Result);
        }

        /// <summary>
        /// A new Random is made for each reload, and Next(255) gives values from 0 to 254 for each
        /// channel, so the badge colors change on every refresh. FromArgb with three values makes
        /// an opaque color. PrimeraLetra takes the first character, so "Pago" gives "P". An empty
        /// RequisitoMatricula would make Substring throw.
        /// </summary>
        private void ReloadRequisitos(List<ProcesoMatriculaNew> requi)
        {
            this.Requisit.Clear();
            System.Random rand = new System.Random();
            foreach (var item in requi)
            {
                System.Drawing.Color randomColor = System.Drawing.Color.FromArgb(rand.Next(255), rand.Next(255), rand.Next(255));
                this.Requisit.Add(new procesoMatriculaNewItemViewModel
                {
                    Codigo = item.Codigo,
                    Descripcion = item.Descripcion,
                    Estado = item.Estado,
                    Orden = item.Orden,
                    RequisitoMatricula = item.RequisitoMatricula,
                    UrlImage = item.UrlImage,
                    ColorRound = randomColor,
                    PrimeraLetra = String.Format("{0}", item.RequisitoMatricula.Substring(0, 1))

                });
            }
        }

        public ICommand RefreshCommandREqui => new RelayCommand(Refresh);
        /// <summary>
        /// Awaits the load, so IsRefreshing stays true until the requirements are back or an error
        /// message has been closed.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await this.loadRequisitos();
            this.IsRefreshing = false;
        }
    }

}
