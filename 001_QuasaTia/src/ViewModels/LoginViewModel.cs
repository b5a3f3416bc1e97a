/*
 * Drives the login screen. Login validates the entered email and password, marks the view busy,
 * checks connectivity and then hands off to LoadUser. LoadUser makes three calls in order
 * (credential check, token request, then user fetch with that token) and stops with a dialog at
 * the first failure. On success it stores the user and its token in SQLite, sets that user as
 * CurrentUser on the MainViewModel singleton and replaces the main page with MasterPage. IsRunning
 * and IsEnabled work as a busy pair, and every return path in LoadUser restores IsRunning to false
 * and IsEnabled to true.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;
namespace QuasaTia.ViewModels
{
    public class LoginViewModel : INotifyPropertyChanged
    {
        #region Services
        ApiService apiService;
        DialogService dialogService;
        NavigationService navigationService;
        DataService dataService;
        #endregion


        #region Attributes
        string email;
        string password;
        bool isRunning;
        bool isEnabled;
        bool isRemembered;
        bool isInvalidEmail;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<LoginViewModel> Users { get; set; }
        #region properties
        /// <summary>
        /// This setter and the ones below raise PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        public string Email
        {
            get { return email; }
            set
            {
                if (email!=value)
                {
                    email = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Email)));
                }
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Password)));
                }
            }
        }



        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                if (isRunning!=value)
                {
                    isRunning = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
                }
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled!=value)
                {
                    isEnabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
        }

        public bool IsRemembered
        {
            get { return isRemembered; }
            set
            {
                if (isRemembered!=value)
                {
                    isRemembered = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRemembered)));
                }
            }
        }

        
        #endregion
        /// <summary>
        /// Starts enabled and not remembered, so the login button is usable at once and the saved
        /// user is flagged as remembered only if the view sets IsRemembered.
        /// </summary>
        public LoginViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            Users = new ObservableCollection<LoginViewModel>();
            IsEnabled = true;
            IsRemembered = false;
        }
        /// <summary>
        /// Runs as async void and is called from Login without being awaited, so Login does not
        /// wait for it and exceptions raised here never reach Login.
        /// </summary>
        private async void LoadUser()
        {
            var parameters = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var userRequest = new UserRequest2
            {
                Email = email,
                Password = password
            };
            // The first call checks the entered email and password; any failed response is
            // reported as a wrong user name or password.
            Response response2 = await apiService.GetUserByEmail2<UserRequest2>(parameters.URLBase, "/api", "/Users/Login", userRequest);

            if (!response2.IsSuccess)
            {
                IsRunning = false;
                IsEnabled = true;
                await dialogService.ShowMessage("Error",
                  "Usuario o Contraseña Incorrecta");
                return;
            }

            // The token is requested with the entered Email and this fixed string rather than the
            // typed password; the typed password is checked only by the call above.
            string PassQuemado = "<SERVICE_PASSWORD>";
            var token = await apiService.GetToken(parameters.URLBase, Email, PassQuemado);
            
            // Two token failures are handled differently: a null token gets a generic message,
            // while a token without an AccessToken shows the server's ErrorDescription. Both clear
            // Password.
            if (token == null)
            {
                IsRunning = false;
                IsEnabled = true;
                await dialogService.ShowMessage("Error",
                  "Usuario o Contraseña Incorrecta.");
                Password = null;
                return;
            }

            if (string.IsNullOrEmpty(token.AccessToken))
            {
                IsRunning = false;
                IsEnabled = true;
                await dialogService.ShowMessage("Error",
                    token.ErrorDescription);
                 Password = null;
                return;
            }

            string controller = string.Format("/Tbl_Usuario/{0}",email);
            // Fetches the full user record using the bearer token just obtained; the result is
            // cast to User further down.
            Response response = await apiService.GetUserByEmail<UserRequest2>(
                                       parameters.URLBase,
                                       "/api",
                                       "/Users/Login",
                                       token.TokenType,
                                       token.AccessToken,
                                       userRequest);

            if (!response.IsSuccess)
            {
                IsRunning = false;
                IsEnabled = true;
                await dialogService.ShowMessage(
                   "Error",
                   "Ocurrio un problema al recuperar la información del usuario, intente mas tarde.");
                return;
            }
            

            // Email is cleared only after all three calls succeed, so every failure path keeps it
            // and the user can retry without retyping it.
            Email = null;

            IsRunning = false;
            IsEnabled = true;
            
            var user = (User)response.Result;

            // Cod_Rol is converted to its string form and written back before saving. Password is
            // set to null so it is not stored in SQLite next to the token.
            string roles = user.Cod_Rol.ToString();
            user.IsRemembered = IsRemembered;
            user.Password = null;
            user.AccessToken = token.AccessToken;
            user.TokenType = token.TokenType;
            user.TokenExpires = token.Expires;
            user.Cod_Rol = roles;
            // Saves the session; other view models later read TokenType, AccessToken and
            // CodigoEmpleado from the first stored user row.
            DataSQLite.Instancia.AddUsers(user.CodigoEmpleado, user.UserName, user.Email, user.Nombres, user.Apellidos, user.DisplayName,
                user.TokenId, user.Cod_Rol, user.CodigoEmpleado, user.AccessToken, user.TokenType,
                     user.TokenExpires, user.Password, user.IsRemembered);
            Password = null;
            // CurrentUser is set before SetMainPage, so code reached from MasterPage, such as the
            // logout menu entries, finds a user already in place.
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.CurrentUser = user;
            navigationService.SetMainPage("MasterPage");
        }



        public ICommand LoginCommand
        {
            get { return new RelayCommand(Login); }
        }

        /// <summary>
        /// Empty fields are rejected before the busy flags are set, so these two messages leave the
        /// view enabled.
        /// </summary>
        private async void Login()
        {
            if (string.IsNullOrEmpty(Email))
            {
                await dialogService.ShowMessage("Notificación", "Ingresa tu nombre de usuario");
                return;
            }

            if (string.IsNullOrEmpty(Password))
            {
                await dialogService.ShowMessage("Notificación", "Ingresa tu contraseña");
                return;
            }

            IsRunning = true;
            IsEnabled = false;

            // The connection is checked after entering the busy state, so this path has to restore
            // IsRunning and IsEnabled itself.
            var connected = CrossConnectivity.Current.IsConnected;
            if (!connected)
            {
                IsRunning = false;
                IsEnabled = true;
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var login = new Login
            {
                Cod_Usu = email,
                Pass_usu = password
               
            };

            LoadUser();
        }


        public bool IsInvalidEmail
        {
            get
            {
                return this.isInvalidEmail;
            }

            set
            {
                if (this.isInvalidEmail == value)
                {
                    return;
                }

                this.isInvalidEmail = value;
                this.OnPropertyChanged("IsInvalidEmail");
            }
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the name of the calling member when no argument
        /// is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
