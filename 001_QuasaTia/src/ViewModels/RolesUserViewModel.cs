/*
 * Drives the permissions screen for one employee account. It loads that account's area roles,
 * application roles, inactive-access flag, careers, residence buildings and assigned students, and
 * exposes each as a bindable collection or flag. The constructor starts LoadRolesAreas, which
 * calls the endpoints one after another and stops at the first failure, so the later collections
 * are not loaded. AccesoEst chooses which of the career, residence and student panels is visible,
 * and SearchStudent reloads the students with a text filter. The InactivosAD setter posts its
 * change with a revert callback, while the item view models post their own toggles.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System.ComponentModel;
using System.Windows.Input;
using QuasaTia.Models;
using System.Linq;
using QuasaTia.Services;
using System;
using QuasaTia.Views;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Classes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syncfusion.XForms.ComboBox;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace QuasaTia.ViewModels
{
    public class RolesUserViewModel : INotifyPropertyChanged
    {
        #region EventPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// The account whose permissions are shown. It goes into every query string and into the
        /// Usuario, UsuarioEmp or Usuario_Emp field of each item.
        /// </summary>
        private string userName;
        #endregion

        #region Propiedades
        /// <summary>
        /// Each collection is created once in the constructor and afterwards only cleared and
        /// refilled by its Reload method, so bindings keep the same instance.
        /// </summary>
        public ObservableCollection<RolesUserItemViewModel> ROLESUSER { get; set; }
        public ObservableCollection<RolesUserAreaViewModel> ROLESAREAS { get; set; }
        public ObservableCollection<CarrerasUserItemViewModel> CARRERASZAMO { get; set; }
        public ObservableCollection<ResidenciasUserItemViewModel> RESIDENCIASZAMO { get; set; }
        public ObservableCollection<StudentUsuarioItemViewModels> STUDENTZAMO { get; set; }
        #endregion
        #region Propiedades
        public int Cod_Rol { get; set; }
        #endregion
        #region Propiedades

        /// <summary>
        /// Backs IsRefreshing, which drives the pull-to-refresh indicator and is also raised while
        /// a student search runs.
        /// </summary>
        private bool isRefreshing = false;

        #endregion

        #region Constructores
        public RolesUserViewModel(string userName)
        {
            this.userName = userName;

            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();

            this.ROLESUSER = new ObservableCollection<RolesUserItemViewModel>();
            this.ROLESAREAS = new ObservableCollection<RolesUserAreaViewModel>();
            this.CARRERASZAMO = new ObservableCollection<CarrerasUserItemViewModel>();
            this.RESIDENCIASZAMO = new ObservableCollection<ResidenciasUserItemViewModel>();
            this.STUDENTZAMO = new ObservableCollection<StudentUsuarioItemViewModels>();
            // AccesoEst starts at 0, and its setter does not run at start because the value has
            // not changed. The career panel that 0 selects is therefore shown here directly.
            IsvisibleCarrera = true;


            // Not awaited, so the constructor returns at once and each collection fills when its
            // request completes.
            this.LoadRolesAreas();
        }
        #region Propiedades
        /// <summary>
        /// Panel selector: 0 shows careers, 1 shows residences and 2 shows students.
        /// </summary>
        private int accesoEst;
        #endregion

        #region Propiedades
        public int AccesoEst
        {
            get { return this.accesoEst; }
            set
            {
                if (this.accesoEst != value)
                {
                    this.accesoEst = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AccesoEst)));

                    // The values 0, 1 and 2 each leave exactly one panel visible. Any other value
                    // changes nothing, so the previous panel stays. For example, going from 1 to 2
                    // hides the residences and shows the students.
                    if (accesoEst == 0)
                    {
                        IsvisibleCarrera = true;
                        IsvisibleResidencia = false;
                        IsvisibleEstudent = false;
                    }
                    if (accesoEst == 1)
                    {
                        IsvisibleCarrera = false;
                        IsvisibleResidencia = true;
                        IsvisibleEstudent = false;
                    }
                    if (accesoEst == 2)
                    {
                        IsvisibleCarrera = false;
                        IsvisibleResidencia = false;
                        IsvisibleEstudent = true;
                    }
                }
            }
        }

        #endregion

        #region Propiedades
        private bool isvisibleResidencia;
        #endregion

        #region Propiedades
        /// <summary>
        /// Visibility flags like this one are set in the constructor and by the AccesoEst setter,
        /// and raise PropertyChanged only when the value actually differs.
        /// </summary>
        public bool IsvisibleResidencia
        {
            get { return this.isvisibleResidencia; }
            set
            {
                if (this.isvisibleResidencia != value)
                {
                    this.isvisibleResidencia = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsvisibleResidencia)));

                }
            }
        }

        #endregion

        #region Propiedades
        private bool isvisibleCarrera;
        #endregion

        #region Propiedades
        public bool IsvisibleCarrera
        {
            get { return this.isvisibleCarrera; }
            set
            {
                if (this.isvisibleCarrera != value)
                {
                    this.isvisibleCarrera = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsvisibleCarrera)));

                }
            }
        }

        #endregion

        #region Propiedades
        private bool isvisibleEstudent;
        #endregion

        #region Propiedades
        public bool IsvisibleEstudent
        {
            get { return this.isvisibleEstudent; }
            set
            {
                if (this.isvisibleEstudent != value)
                {
                    this.isvisibleEstudent = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsvisibleEstudent)));

                }
            }
        }

        #endregion

        /// <summary>
        /// Runs six requests in a fixed order: area roles, application roles, inactive flag,
        /// careers, residences and students. Every failure shows the server message and returns.
        /// For instance, a failed careers call leaves residences and students unloaded while the
        /// lists loaded before it stay filled.
        /// </summary>
        private async Task LoadRolesAreas()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }

            // Both rows must be present; FirstOrDefault returns null on an empty table and the
            // URLBase and token reads would throw.
            User User_local = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter Parameter_local = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Both area and username carry the account name here, with opcion=2. The single-area
            // screen sends the area description with opcion=1 and an empty username.
            var urlarea = $"/Seguridad/GetRolesAreas?area={userName}&opcion={2}&username={this.userName}";

            var responsearea = await this.apiService.Get<RolesAreas>(
                Parameter_local.URLBase,
                "/api",
                urlarea,
                User_local.TokenType,
                User_local.AccessToken);

            if (!responsearea.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responsearea.Message);
                return;
            }
            // ReloadRolesAreas runs before the application-role request, so the area list can
            // appear while the other calls are still pending.
            this.ReloadRolesAreas((List<RolesAreas>)responsearea.Result);


            var url = $"/Seguridad/GetRoles?username={this.userName}";

            var response = await this.apiService.Get<RolesApp>(
                Parameter_local.URLBase,
                "/api",
                url,
                User_local.TokenType,
                User_local.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }
            this.ReloadRoles((List<RolesApp>)response.Result);

            //////Obtnener la opcion si tiene inactivos o no
            
            var urlinactivo = $"/Seguridad/GetSP_Inactivos_Permisouser?username={this.userName}";
            // GetFirs returns a single value rather than a list; its Result is turned into text
            // and parsed below.
            var responseinactivo = await this.apiService.GetFirs(
                Parameter_local.URLBase,
                "/api",
                urlinactivo,
                User_local.TokenType,
                User_local.AccessToken);

            if (!responseinactivo.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responseinactivo.Message);
                return;
            }

            var inactivos = responseinactivo.Result.ToString();

            var AD = false;
            // int.Parse throws if the text is not an integer. A value of 1 maps to true, and any
            // other number, such as 0 or 2, maps to false.
            if (int.Parse(inactivos) == 1)
            {
                AD = true;
            }
            else
            {
                AD = false;
            }
            // Writes the backing field instead of InactivosAD so that loading the value does not
            // run the setter and post it back to the server. The event is raised by hand to update
            // the binding.
            this.inactivosAD = AD;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InactivosAD)));

            // The career request carries no username, so the full career list is loaded and the
            // account name is attached to each item afterwards.
            var urlCarreras = $"/Seguridad/GetSP_CarrerasSelbenia";

            var responseCarreras = await this.apiService.Get<CarrerasSelbenia>(
                Parameter_local.URLBase,
                "/api",
                urlCarreras,
                User_local.TokenType,
                User_local.AccessToken);

            if (!responseCarreras.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responseCarreras.Message);
                return;
            }
            this.ReloadRolesCarreras((List<CarrerasSelbenia>)responseCarreras.Result);

            // Returns every building with its EdificioAsiganado state for this account, which
            // ReloadRolesResidencias copies into the items.
            var urlResidencia = $"/Seguridad/GetSP_Edificios_User?username={this.userName}";

            var responseResidencias = await this.apiService.Get<ResidenciasUser>(
                Parameter_local.URLBase,
                "/api",
                urlResidencia,
                User_local.TokenType,
                User_local.AccessToken);

            if (!responseResidencias.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responseResidencias.Message);
                return;
            }
            this.ReloadRolesResidencias((List<ResidenciasUser>)responseResidencias.Result);

            // The initial student list uses a fixed filtro value with condicion=2, whereas a
            // search sends the typed filter with condicion=1.
            var urlStuden = $"/Seguridad/GetSp_EstudianteAsigando?username={this.userName}&filtro=j&condicion=2";

            var responsestudent = await this.apiService.Get<Student>(
                Parameter_local.URLBase,
                "/api",
                urlStuden,
                User_local.TokenType,
                User_local.AccessToken);

            if (!responsestudent.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", responsestudent.Message);
                return;
            }
            this.ReloadStudents((List<Student>)responsestudent.Result);

        }

        /// <summary>
        /// EdificioAsiganado is assigned last in the initializer. Initializers assign in source
        /// order, so when a true value runs the item setter and posts, CodigoEdificio and
        /// UsuarioEmp are already set.
        /// </summary>
        private void ReloadRolesResidencias(List<ResidenciasUser> result)
        {
            this.RESIDENCIASZAMO.Clear();
            foreach (var residencia in result)
            {
                this.RESIDENCIASZAMO.Add(new ResidenciasUserItemViewModel
                {
                    CodigoEdificio = residencia.CodigoEdificio,
                    CodigoTipoEdificio = residencia.CodigoTipoEdificio,
                    NombreEdificios = residencia.NombreEdificios,
                    UsuarioEmp = userName,
                    EdificioAsiganado = residencia.EdificioAsiganado
                });
            }
        }
        /// <summary>
        /// Career items receive only the code, the name and the account name; no assigned state is
        /// copied here.
        /// </summary>
        private void ReloadRolesCarreras(List<CarrerasSelbenia> result)
        {
            this.CARRERASZAMO.Clear();
            foreach (var carreras in result)
            {
                this.CARRERASZAMO.Add(new CarrerasUserItemViewModel
                {
                    CodigoCarrera = carreras.CodigoCarrera,
                    NombreCarrera = carreras.NombreCarrera,
                    Usuario = userName
                });
            }
        }
        /// <summary>
        /// RolAsignado comes last for the same reason as with residences: the item setter reads
        /// Cod_Rol, Usuario and Descripcion_Rol when it posts. Because the item declares
        /// RolAsignado with new, this assignment goes to the item's own setter.
        /// </summary>
        private void ReloadRolesAreas(List<RolesAreas> result)
        {
            this.ROLESAREAS.Clear();
            foreach (var role in result)
            {
                this.ROLESAREAS.Add(new RolesUserAreaViewModel
                {
                    Descripcion_Rol = role.Descripcion_Rol,
                    Cod_Rol = role.Cod_Rol,
                    Estado_Rol = role.Estado_Rol,
                    Nombre_Rol = role.Nombre_Rol,
                    Usuario = userName,
                    RolAsignado = role.RolAsignado
                });
            }
        }
        /// <summary>
        /// Builds the application-role items. RolAsignado is last so Cod_Rol and Usuario are
        /// already in place if the assignment triggers a post.
        /// </summary>
        private void ReloadRoles(List<RolesApp> result)
        {
            this.ROLESUSER.Clear();
            foreach (var role in result)
            {
                this.ROLESUSER.Add(new RolesUserItemViewModel
                {                
                    Cod_Rol = role.Cod_Rol,
                    Descripcion_Rol = role.Descripcion_Rol,                   
                    Estado_Rol = role.Estado_Rol,
                    Nombre_Rol = role.Nombre_Rol,
                    Usuario = userName,
                    RolAsignado = role.RolAsignado
                });
            }
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Notifies only on a real change, with an explicit null check in place of the
        /// null-conditional call used by the other properties.
        /// </summary>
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
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }
        #endregion

        #region Commandos
        /// <summary>
        /// Every read returns a fresh RelayCommand wired to Refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

       
        /// <summary>
        /// Reruns the whole LoadRolesAreas sequence, so every collection is rebuilt and the
        /// inactive flag is read again. IsRefreshing returns to false on the early-return paths
        /// too, because they do not throw.
        /// </summary>
        public async void Refresh()
        {
            this.IsRefreshing = true;
            await this.LoadRolesAreas();
            this.IsRefreshing = false;
        }

        #endregion
        #region Commandos
        public ICommand AbirPoPupRolCommand
        {
            get
            {
                return new RelayCommand(AbirPoPupRol);
            }
        }


        public void AbirPoPupRol()
        {
        }






        #endregion

        /// <summary>
        /// Searches the assigned-student endpoint with condicion=1 and refills STUDENTZAMO on
        /// success. With no connection it returns before touching IsRefreshing.
        /// </summary>
        private async void LoadStudents(string fitroStudent)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Check you internet connection.");
                return;
            }

            // IsRefreshing is cleared right after the request and before the success check, so the
            // indicator also stops when the call fails.
            this.IsRefreshing = true;

            User User_local = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter Parameter_local = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // WebUtility.UrlEncode escapes spaces and symbols, so "ana maria" becomes ana+maria.
            // It returns null for a null Filter, and a null interpolates as an empty filtro.
            var url = $"/Seguridad/GetSp_EstudianteAsigando?username={this.userName}&filtro={System.Net.WebUtility.UrlEncode(fitroStudent)}&condicion=1";

            var response = await this.apiService.Get<Student>(
                Parameter_local.URLBase,
                "/api",
                url,
                User_local.TokenType,
                User_local.AccessToken);

            this.IsRefreshing = false;

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }
            this.ReloadStudents((List<Student>)response.Result);
        }

        /// <summary>
        /// Clears the list and adds one StudentUsuarioItemViewModels per student, copying every
        /// Student field and adding the account name as Usuario_Emp.
        /// </summary>
        private void ReloadStudents(List<Student> students)
        {
            this.STUDENTZAMO.Clear();
            foreach (var student in students)
            {
                this.STUDENTZAMO.Add(new StudentUsuarioItemViewModels
                {

                    AnoCarrera = student.AnoCarrera,
                    AnoCarreraLetras = student.AnoCarreraLetras,
                    Apellidos = student.Apellidos,
                    Clase = student.Clase,
                    CodigoCarrera = student.CodigoCarrera,
                    CodigoEstudiante = student.CodigoEstudiante,
                    CorreoPersonal = student.CorreoPersonal,
                    Cuarto = student.Cuarto,
                    Edad = student.Edad,
                    Estudiante = student.Estudiante,
                    NombreCarrera = student.NombreCarrera,
                    Nombres = student.Nombres,
                    PaisNacimiento = student.PaisNacimiento,
                    Residencia = student.Residencia,
                    Telefono = student.Telefono,
                    Usuario_Emp = userName,
                    EstudianteAsignado = student.EstudianteAsignado

                });
            }
        }
        #region Propiedades
        /// <summary>
        /// Plain auto-property with no change notification; a binding writes the search text here
        /// and SearchStudent reads it.
        /// </summary>
        public string Filter { set; get; }
        #endregion

        #region Commandos
        public ICommand SearchStudentCommand
        {
            get
            {
                return new RelayCommand(SearchStudent);
            }
        }

        /// <summary>
        /// LoadStudents is async void, so this returns before the search finishes.
        /// </summary>
        public void SearchStudent()
        {
            this.LoadStudents(this.Filter);
        }

        #endregion
        #region Propiedades
        private bool inactivosAD;
        #endregion

        #region Propiedades
        /// <summary>
        /// True sends estado "1" and false sends estado "2" to PostSP_Asignar_inactivosPermisoUser
        /// for this account. LoadRolesAreas sets the backing field directly, so loading never
        /// reaches this setter.
        /// </summary>
        public bool InactivosAD
        {
            get { return this.inactivosAD; }
            set
            {
                if (this.inactivosAD != value)
                {
                    this.inactivosAD = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InactivosAD)));

                    // A stored user and parameter row are required; FirstOrDefault gives null on
                    // an empty table and the reads below would throw.
                    User User_local = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    Parameter Parameter_local = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

                    if (this.inactivosAD == true)
                    {
                        inactivos Solicitud = new inactivos
                        {
                            estado = "1",
                            username= this.userName,
                        };

                        var url = $"/Seguridad/PostSP_Asignar_inactivosPermisoUser";

                        // Not awaited, since a setter cannot await; the response and
                        // DeshacerInactivosAD go to ComprobarGuardado.
                        var response = this.apiService.Post<inactivos>(
                        Parameter_local.URLBase,
                        "/api",
                        url,
                        User_local.TokenType,
                        User_local.AccessToken,
                        Solicitud);
                        this.dialogService.ComprobarGuardado(response, this.DeshacerInactivosAD);
                    }
                    else
                    {
                        inactivos Solicitud = new inactivos
                        {
                            estado = "2",
                            username = this.userName,
                        };

                        var url = $"/Seguridad/PostSP_Asignar_inactivosPermisoUser";

                        var response = this.apiService.Post<inactivos>(
                             Parameter_local.URLBase,
                             "/api",
                             url,
                             User_local.TokenType,
                             User_local.AccessToken,
                             Solicitud);
                        this.dialogService.ComprobarGuardado(response, this.DeshacerInactivosAD);
                    }
                }
            }
        }

        /// <summary>
        /// Flips the field directly so the revert sends no request, then notifies so the switch
        /// shows the previous value.
        /// </summary>
        private void DeshacerInactivosAD()
        {
            this.inactivosAD = !this.inactivosAD;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InactivosAD)));
        }

        #endregion

    }
}
