/*
 * Backs one entry in a per-student options menu, where the inherited Codigo decides what
 * SelectOpcionStudentCommand opens. For most codes it builds that screen's view model from the
 * inherited CodigoEstudiante and FullName, stores it on the MainViewModel singleton and navigates
 * by page name. The Dat1 code works differently: it fetches the student's general data from the
 * API and shows it in an action sheet. ReloadRequisitos copies a Requisitos list into the DATOS
 * collection field by field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class MenuDatosEstudiantesItemViewModelList : MenuOpciones, INotifyPropertyChanged
    {
        private bool isenabled;
        #region Services
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// PropertyChanged is raised only when the value actually changes.
        /// </summary>
        public bool IsEnabled
        {
            get { return isenabled; }
            set
            {
                if (isenabled != value)
                {
                    isenabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
        }
        public ObservableCollection<DatosStudentItemViewModel> DATOS { get; set; }

        /// <summary>
        /// Only creates the services and an empty DATOS collection; nothing is loaded until an
        /// option is selected.
        /// </summary>
        public MenuDatosEstudiantesItemViewModelList()
        {

            navigationService = new NavigationService();
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            DATOS = new ObservableCollection<DatosStudentItemViewModel>();

        }
        public ICommand SelectOpcionStudentCommand
        {
            get { return new RelayCommand(SelectOpcion); }
        }
        /// <summary>
        /// Each code is checked with its own if, and because Codigo holds a single value, at most
        /// one branch runs. The comparison is case-sensitive, so "dat1" matches nothing and the
        /// command does nothing.
        /// </summary>
        private async void SelectOpcion()
        {

            if (Codigo == "Dat1")
            {
                loadRequisitos();
            }
            if (Codigo == "Matr1")
            {
                // In every branch the view model is stored on the singleton before navigation, so
                // it is in place before the page opens.
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.InfoStudent = new InfoStudenViewModel(this.CodigoEstudiante,this.FullName);
                await this.navigationService.Navigate("InfoStudentPage");
            }
            if (Codigo == "Falt1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.SelectStudentFalta = new FaltaStudentViewModel(this.CodigoEstudiante,this.FullName);
                await this.navigationService.Navigate("FaltaStudentPage");

            }
            if (Codigo == "Hist1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                // The history screen is the only one that also receives Ranking.
                mainViewModel.HISTORIALStudent = new HistorialStudentViewModel(this.CodigoEstudiante,this.FullName,this.Ranking);
               await this.navigationService.Navigate("HistorialStudentPage");

            }
            if (Codigo == "Clas1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.ClasesStudent = new ClasesStudentViewModel(this.CodigoEstudiante,this.FullName);
                await this.navigationService.Navigate("ClasesStudentPage");

            }
            if (Codigo == "Clin1")
            {
                var mainViewModel = MainViewModel.GetInstance();
               mainViewModel.ClinicaStudent = new ClinicaStudentViewModel(this.CodigoEstudiante,this.FullName);
                await this.navigationService.Navigate("ClinicaConsultaPage");

            }
           
            if (Codigo == "Perm1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.PermisosStudent = new PermisosStudentViewModel(this.CodigoEstudiante,this.FullName);
                await this.navigationService.Navigate("Permisos_StudentPage");

            }
            if (Codigo == "Comp1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.complementosStudent = new Models.Complementos_StudenViewModel(this.CodigoEstudiante,this.FullName);
                await this.navigationService.Navigate("ComplementosPage");
            }
            if (Codigo == "dola1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.CargosBecas = new CargosBecasStudenViewModel(this.CodigoEstudiante, this.FullName);
                await this.navigationService.Navigate("CargoBecas");
            }
        }
        /// <summary>
        /// Async void, started from SelectOpcion without being awaited. It returns early with a
        /// dialog when there is no connection or the response fails.
        /// </summary>
        private async void loadRequisitos()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var controller = string.Format("/Requisitos/GetSP_DatosGeneralesEstudiante?id={0}", CodigoEstudiante);
            // The result is cast to a single SP_DatosGeneralesEstudiante, unlike the list casts
            // used with Get elsewhere.
            Response response = await apiService.GetSinList<SP_DatosGeneralesEstudiante>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            SP_DatosGeneralesEstudiante Dat = (SP_DatosGeneralesEstudiante)response.Result;
            // Each field becomes an action-sheet button, and the age is converted with ToString
            // because buttons take strings. The dashed string separates the general data from the
            // identity document numbers. The button the user picks is ignored.
            await Application.Current.MainPage.DisplayActionSheet("Datos Generales", "Cancel", null, Dat.CodigoEstudiante, Dat.Estudiante, Dat.CodigoCarrera, Dat.NombreCarrera, Dat.NombrePais, Dat.edad_Est.ToString(), Dat.Residencia, Dat.Cuarto, Dat.Ranking, Dat.GrupoAH, Dat.Seccion, Dat.InstalacionApp, "----------------------------------------", Dat.PasaporteNumero, Dat.NumeroIdentidad, Dat.NumeroResidencia, Dat.RegistroNacimiento);
        }
        /// <summary>
        /// Clears first, so each call replaces the list instead of appending to it.
        /// </summary>
        private void ReloadRequisitos(List<Requisitos> requi)
        {
            DATOS.Clear();
            foreach (var req in requi)
            {
                DATOS.Add(new DatosStudentItemViewModel
                {
                    CodigoCarrera = req.CodigoCarrera,
                    NombreCarrera = req.NombreCarrera,
                    Residencia = req.Residencia,
                    Edad = req.Edad,
                    DAE = req.DAE,
                    Admisiones = req.Admisiones,
                    AnoCarrera = req.AnoCarrera,
                    AnoCarreraLetras = req.AnoCarreraLetras,
                    Apellidos = req.Apellidos,
                    Clase = req.Clase,
                    Clinica = req.Clinica,
                    PaisNacimiento = req.PaisNacimiento,
                    CodigoEstudiante = req.CodigoEstudiante,
                    Comedor = req.Comedor,
                    Telefono = req.Telefono,
                    Tesoreria = req.Tesoreria,
                    Compras = req.Compras,
                    CorreoPersonal = req.CorreoPersonal,
                    Cuarto = req.Cuarto,
                    Estudiante = req.Estudiante,
                    Fotografia = req.Fotografia,
                    Huella = req.Huella,
                    IT = req.IT,
                    Lavanderia = req.Lavanderia,
                    Nombres = req.Nombres,
                    Seguro = req.Seguro,
                    GrupoAH = req.GrupoAH,
                    Seccion = req.Seccion,
                    Ranking = req.Ranking,


                });
            }
        }
    }
}
