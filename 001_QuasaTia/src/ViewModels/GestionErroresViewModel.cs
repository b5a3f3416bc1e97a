/*
 * Backs a support screen where the user either reports an app error with an attached photo or
 * sends a suggestion, switched by OPCION, which swaps the visible panels. Picking a photo stores
 * it in file and updates the preview and button flags; deleting it restores them. Saving checks
 * connectivity, reads the first stored user and parameter rows from local SQLite, validates the
 * text (and, for errors, the photo), posts one GestionErrorSug record, then navigates back. A
 * separate command opens a user manual page, chosen by the user's role or by the area the API
 * returns.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Input;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;

namespace QuasaTia.ViewModels
{
    public class GestionErroresViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion
        #region Attributes
        /// <summary>
        /// Plain auto-properties with no change notification: the view can write them through
        /// bindings, but setting them from code will not refresh the view. They are read only when
        /// saving.
        /// </summary>
        public string TxtErorores { get; set; }
        public string TxtRecomendacion { get; set; }
        /// <summary>
        /// Starts as true so that the constructor's OPCION = false passes the setter's inequality
        /// check and actually turns on the error panel.
        /// </summary>
        private bool opcion = true;
        private bool isVisibleErrores = false;
        private bool isVisibleSugerencias = false;
        private bool isRunning;
        private bool isVisibleFoto = false;
        /// <summary>
        /// The add-photo button starts visible; it is hidden while a photo is attached and shown
        /// again by DeletePicture.
        /// </summary>
        private bool _isVisibleAñadir = true;
        private bool otraPicture = false;
        private ImageSource imageSource;
        /// <summary>
        /// Last photo picked from the gallery. SugerenciaError reads it in error mode, and
        /// DeletePicture drops the reference.
        /// </summary>
        private MediaFile file;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null invocation. CallerMemberName fills in the calling
        /// property's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        #region Contructor
        /// <summary>
        /// ProblemaConexion is async void and is not awaited, so the constructor finishes while the
        /// notice is still on screen. Setting OPCION afterwards puts the screen in error-report
        /// mode.
        /// </summary>
        public GestionErroresViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            ProblemaConexion();
            this.OPCION = false;
        }

        /// <summary>
        /// false means error-report mode (error panel shown), true means suggestion mode
        /// (suggestion panel shown). The setter does nothing when the value is unchanged.
        /// </summary>
        public bool OPCION
        {
            get { return this.opcion; }
            set
            {
                if (this.opcion != value)
                {
                    this.opcion = value;
                    // The two checks are mutually exclusive, so exactly one panel is visible after
                    // any change.
                    if (!this.opcion)
                    {
                        this.IsVisibleErrores = true;
                        this.IsVisibleSugerencias = false;
                    }
                    if (this.opcion)
                    {
                        this.IsVisibleErrores = false;
                        this.IsVisibleSugerencias = true;
                    }
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(OPCION)));
                    }

                }
            }
        }

        public bool IsVisibleErrores
        {
            get { return this.isVisibleErrores; }
            set
            {
                if (this.isVisibleErrores != value)
                {
                    this.isVisibleErrores = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleErrores)));
                    }

                }
            }
        }

        public bool IsVisibleSugerencias
        {
            get { return this.isVisibleSugerencias; }
            set
            {
                if (this.isVisibleSugerencias != value)
                {
                    this.isVisibleSugerencias = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleSugerencias)));
                    }

                }
            }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
                }
            }
        }

        /// <summary>
        /// The comparison is by reference, so every new ImageSource from a new pick raises a
        /// notification.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return this.imageSource; }
            set
            {
                if (this.imageSource != value)
                {
                    this.imageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageSource)));
                }
            }
        }

        public bool IsVisibleFoto
        {
            get { return this.isVisibleFoto; }
            set
            {
                if (this.isVisibleFoto != value)
                {
                    this.isVisibleFoto = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleFoto)));
                    }

                }
            }
        }

        public bool IsVisibleAñadir
        {
            get { return this._isVisibleAñadir; }
            set
            {
                if (this._isVisibleAñadir != value)
                {
                    this._isVisibleAñadir = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleAñadir)));
                    }

                }
            }
        }

        /// <summary>
        /// Set to true once a photo is loaded and back to false by DeletePicture.
        /// </summary>
        public bool OtraPicture
        {
            get { return this.otraPicture; }
            set
            {
                if (this.otraPicture != value)
                {
                    this.otraPicture = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(OtraPicture)));
                    }

                }
            }
        }

        /// <summary>
        /// The expression-bodied property creates a new RelayCommand each time it is read.
        /// </summary>
        public ICommand TakePictureCommand2 => new RelayCommand(TakePicture2);
        private async void TakePicture2()
        {
            // Initialize must be awaited before the capability flags below are read.
            await CrossMedia.Current.Initialize();

            // If the device reports no camera or no photo-capture support, the picker is never
            // opened and the preview is hidden.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await this.dialogService.ShowMessage("No camera", " :( No camera avaliable");
                this.IsVisibleFoto = false;
                return;
            }

            // Opens the gallery picker with photos scaled to medium size. It returns null when the
            // user cancels, in which case none of the visibility flags change.
            file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Medium
            });

            if (file != null)
            {
                // The lambda calls GetStream each time the image is loaded, so a fresh stream is
                // opened for every load instead of one shared stream.
                ImageSource = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    return stream;
                });

                // Shows the preview, hides the add button and raises OtraPicture, which is the
                // state DeletePicture reverses.
                this.IsVisibleFoto = true;
                this.IsVisibleAñadir = false;
                this.OtraPicture = true;
            }
        }

        public ICommand DeletePictureCommand => new RelayCommand(DeletePicture);
        /// <summary>
        /// Restores the three flags to their starting values and drops the file reference.
        /// ImageSource keeps its last value, but it is hidden.
        /// </summary>
        private void DeletePicture()
        {
            this.IsVisibleFoto = false;
            this.IsVisibleAñadir = true;
            this.OtraPicture = false;
            this.file = null;
        }

        public ICommand GuardarErrorRecomendacionCommand => new RelayCommand(GuardarErrorRecomendacion);
        /// <summary>
        /// Starts the async save without awaiting it, so the command returns immediately.
        /// </summary>
        private void GuardarErrorRecomendacion()
        {
            SugerenciaError();
        }

        /// <summary>
        /// Photo bytes for an error report. The field is filled just before the post in error mode.
        /// </summary>
        private byte[] imageArray;

        /// <summary>
        /// IsRunning is raised first, and every early return lowers it again. Connection is checked
        /// before any local or remote access. The first user row provides the name, email and
        /// token, and the first parameter row provides the base URL.
        /// </summary>
        private async void SugerenciaError()
        {
            this.IsRunning = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Check you internet connection.");
                this.IsRunning = false;
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            //Obteniendo IP y BaseDatos guardados en local.
            var parametrosGuardados = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            if (!this.OPCION)
            {

                // Error mode needs both a description and a photo. Each check stops before
                // anything is sent.
                if (string.IsNullOrEmpty(this.TxtErorores))
                {
                    await this.dialogService.ShowMessage("Error", "Debes ingresar una Observacion");
                    this.IsRunning = false;
                    return;
                }

                if (file != null)
                {
                    // FilesHelper.ReadFully turns the photo stream into the byte array that is
                    // sent in ImageArray.
                    imageArray = FilesHelper.ReadFully(file.GetStream());
                }
                else
                {
                    await this.dialogService.ShowMessage("Notificación", "Toma una captura de tu problema.");
                    this.IsRunning = false;
                    return;
                }

                // cod_Ges_Rec is "0" in this branch and "1" in the suggestion branch. It is the
                // only field that tells the two record kinds apart on the same endpoint.
                var GES = new GestionErrorSug
                {
                    username = user.UserName,
                    email = user.Email,
                    estado = "A",
                    ImageArray = imageArray,
                    app = "1",
                    descripcion = this.TxtErorores,
                    cod_Ges_Rec = "0"

                };

                // string.Format with no arguments returns the path unchanged.
                var controller = string.Format("/GestionErroresSugerencias/PostSP_GestionErrores");

                // The request address is built from the stored base URL, the "/api" prefix and the
                // controller path. The token type and access token authorize it.
                var response = await this.apiService.PostSinList<GestionErrorSug>(
                    parametrosGuardados.URLBase,
                    "/api",
                    controller,
                    user.TokenType,
                    user.AccessToken,
                    GES);

                // On failure the file is kept and the screen stays open, so the user can retry
                // without picking the photo again.
                if (!response.IsSuccess)
                {
                    await this.dialogService.ShowMessage("Notificación", $"Error al guardar el registro.");
                    this.IsRunning = false;
                    return;
                }
                // The photo is disposed only after a successful post. The field still points at
                // it, but the screen navigates away right after.
                file.Dispose();
                await this.dialogService.ShowMessage("Notificación", $"Solicitud de problema fue enviado a Soporte.");

            }

            // Checked again instead of using else. A suggestion sends no image, so ImageArray
            // keeps its default.
            if (this.OPCION)
            {

                if (string.IsNullOrEmpty(this.TxtRecomendacion))
                {
                    await this.dialogService.ShowMessage("Error", "Debes ingresar una Observación");
                    this.IsRunning = false;
                    return;
                }

                var GES = new GestionErrorSug
                {
                    username = user.UserName,
                    email = user.Email,
                    estado = "A",
                    app = "1",
                    descripcion = this.TxtRecomendacion,
                    cod_Ges_Rec = "1"

                };

                var controller = string.Format("/GestionErroresSugerencias/PostSP_GestionErrores");

                var response = await this.apiService.PostSinList<GestionErrorSug>(
                    parametrosGuardados.URLBase,
                    "/api",
                    controller,
                    user.TokenType,
                    user.AccessToken,
                    GES);

                if (!response.IsSuccess)
                {
                    await this.dialogService.ShowMessage("Notificación", $"Error al guardar el registro.");
                    this.IsRunning = false;
                    return;
                }
                await this.dialogService.ShowMessage("Notificación", $"Recomendación fue enviada a soporte.");
            }
            // Reached only after a successful post. It clears the busy flag, then returns to the
            // previous page once the confirmation dialog is closed.
            this.IsRunning = false;
            await this.navigationService.Back();
        }

        public ICommand ManualusuarioCommand => new RelayCommand(Manualusuario);
        private void Manualusuario()
        {
            LoadManualUsuario();
        }

        /// <summary>
        /// Shows a notice recommending mobile data or a fast wifi network. Callers do not wait for
        /// it to close.
        /// </summary>
        private async void ProblemaConexion()
        {
            await this.dialogService.ShowMessage("Notificación", $"Para una mejor cobertura y acceder a la app de forma rápida deberá activar los datos móviles de su teléfono o conectarse a una red wifi de velocidad rápida óptima. Ya que con la red mobile de la institución puede experimentar lentitud al cargar la información en la app.");
        }

        /// <summary>
        /// Requires a connection. The role string is split on commas into the shared static
        /// Permisos.Reglasusuario before TieneRegla is asked about rule "1"; that rule opens the
        /// admin manual directly. Otherwise the API supplies the user's area, and the first area
        /// name found in it picks the manual page.
        /// </summary>
        [Obsolete]
        private async void LoadManualUsuario()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }


            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            //Obteniendo IP y BaseDatos guardados en local.
            var parametrosGuardados = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // For example, a Cod_Rol value of "2,5" is stored as ["2", "5"]. The list is static,
            // so it replaces whatever an earlier screen put there.
            Classes.Permisos.Reglasusuario = user.Cod_Rol.ToString().Split(',');

            if (Permisos.TieneRegla("1"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/admin.html"));
                return;
            }

            // The query carries the username and app=1. GetSinList returns a single ManualUsuario
            // rather than a list.
            var controller = string.Format("/GestionErroresSugerencias/GetSP_ManualUsuario?username={0}&app=1", user.UserName);
            var response = await this.apiService.GetSinList<ManualUsuario>(
                parametrosGuardados.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // Every kind of failure shows the same "no role assigned" message.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Notificación", $"No tiene ningun Rol Asignado.");
                return;
            }

            var manual = (ManualUsuario)response.Result;

            #region Manuales

            // Contains is an ordinal, case-sensitive substring match, and the checks run in this
            // order, so the first match wins. If no area name matches, nothing is opened and no
            // message is shown.
            if (manual.Area.Contains("admisiones"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Admisiones.html"));
                return;
            }
            if (manual.Area.Contains("Clinica"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Clinica.html"));
                return;
            }
            if (manual.Area.Contains("Comedor"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/comedor.html"));
                return;
            }
            if (manual.Area.Contains("Consejeria - ombudspersons"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Consejeria.html"));
                return;
            }

            if (manual.Area.Contains("Decanatura"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Decanatura.html"));
                return;
            }
            if (manual.Area.Contains("Directores de Carrera"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/DirectoresCarrera.html"));
                return;
            }
            if (manual.Area.Contains("IVE"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Ive.html"));
                return;
            }
            // This match requires the accented "Registró" exactly as written.
            if (manual.Area.Contains("Registró"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Registro.html"));
                return;
            }
            if (manual.Area.Contains("Tesoreria"))
            {
                Device.OpenUri(new Uri("https://mobile.university.example/manuales/Tesoreria.html"));
                return;
            }

            #endregion

        }

        #endregion

    }
}
