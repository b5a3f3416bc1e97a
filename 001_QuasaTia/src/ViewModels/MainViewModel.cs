/*
 * Holds the app-wide MainViewModel singleton, which other view models reach through GetInstance.
 * Each screen's view model is a settable property here. Menu handlers create a new view model,
 * assign it to the matching property and then navigate, so each visit starts from a fresh
 * instance. The singleton also keeps the session's CurrentUser and builds the side-menu list when
 * it is constructed.
 */
using System.Collections.ObjectModel;
using QuasaTia.Models;
using Plugin.Connectivity;
using QuasaTia.Services;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Classes;
using QuasaTia.Data;
using Device = Xamarin.Forms.Device;
using Application = Xamarin.Forms.Application;
using Models = QuasaTia.Models;
using ViewModels = QuasaTia.ViewModels;
using QuasaTia.Pages;
using QuasaTia.ViewModels.ProfileUsers;
using QuasaTia.ViewModels.SeguimientoEst;
using QuasaTia.ViewModels.TrackingAnotaciones;

namespace QuasaTia.ViewModels
{
    public class MainViewModel
    {
        
        #region Services
        DataService dataService;
        #endregion
        public MenuOpcionesViewModel MenuOpcinesApp { get; set; }
        public SelectStudentViewModel SelectStudent { get; set; }
        public DatosStudentViewModel DatosStudent { get; set; }
        public InfoStudenViewModel InfoStudent { get; set; }
        public LoginViewModel Login { get; set; }
        #region Properties
        public User CurrentUser { get; set; }
        public Requisitos CurrentRequisitos { get; set; }
        #endregion
        public ObservableCollection<MenuItemViewModel> Menu { get; set; }
        public HistorialStudentViewModel HISTORIALStudent { get; set; }
        public FaltaStudentViewModel SelectStudentFalta { get; set; }
        public ModulosAHStudentViewModel ModulosAH { get; set; }
        public ClasesStudentViewModel ClasesStudent { get; set; }
        public QuasaTia.Models.Complementos_StudenViewModel complementosStudent { get; set; }
        public ClinicaStudentViewModel ClinicaStudent { get; set; }
        public CargosBecasStudenViewModel CargosBecas { get; set; }
        public ListStudenProcMatriculaViewModel CPMatricula { get; set; }
        public ProcMatriculaViewModel ProcMatricula { get; set; }
        public RolesUserViewModel RolesUser { get; set; }
        public Seguridad_EmpleadoViewModel EmpleadosList { get; set; }
        public CamaraPMViewModel CamaraPM { get; set; }
        public AniosCarreraViewModel aniosCarrera { get; set; }
        public Asignatura_Asignada_UserViewModel AsignaturasCarrera { get; set; }
        public RolAreaViewModel RolesXArea { get; set; }
        public PermisosStudentViewModel PermisosStudent { get; set; }
        public GestionErroresViewModel AyudaUser { get; set; }
        public TomaFotografiaEstudiantesViewModel TakePic { get; set; }
        public HealthProfileViewModel SeguimientoOpciones { get; set; }
        public DetalleTipoSeguimientoViewModel DetalleTipoSeguimiento { get; set; }
        public SubMenuSeguimientoEstudiantesViewModel SubMenuSeguimiento { get; set; }
        public TrackingAnotacionesViewModel TrackingAnotacionEstudiante { get; set; }
        public CalculoPromedioViewModel CalculoPromClases { get; set; }


        /// <summary>
        /// Sinleton para que se mantenga durante la apertura de la app
        /// </summary>
        private static MainViewModel instance;
        /// <summary>
        /// instance is assigned first, so any call to GetInstance made during construction gets
        /// this object instead of creating a second one. Creating a MainViewModel directly also
        /// replaces any earlier singleton.
        /// </summary>
        public MainViewModel()
        {
            instance = this;
            dataService = new DataService();

            this.Login = new LoginViewModel();

          

            LoadMenu();
        }
        /// <summary>
        /// The side menu has two fixed entries. Their PageName values are the ones
        /// MenuItemViewModel.Navigate checks, so renaming one here requires the same change there.
        /// </summary>
        private void LoadMenu()
        {
            Menu = new ObservableCollection<MenuItemViewModel>();

            //Opciones del Menu Lateral
            Menu.Add(new MenuItemViewModel
            {

                Icon = "ic_acerca.png",
                PageName = "AyudaPage",
                Title = "Ayuda",
            });
            Menu.Add(new MenuItemViewModel
            {
                Icon = "ic_salir.png",
                PageName = "LoginPage",
                Title = "Cerrar Sesión",
            });
        }

        /// <summary>
        /// Creates the instance on first use and returns the same object on every later call.
        /// </summary>
        public static MainViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new MainViewModel();
            }
            return instance;
        }
    }
}
