/*
 * Photographs a student with the device camera, previews the photo, lets the user discard it, and
 * uploads it to the server. TakePicture keeps the captured MediaFile in a shared field and
 * switches three visibility flags so the view goes from the add prompt to the preview.
 * DeletePicture reverses those flags and drops the file. EnviarSolicitud starts GuardarFotografia,
 * which needs that file to be present. It reads the file's bytes and posts them with the student
 * code, using the first stored user's token and the first stored parameter row's base URL. It then
 * returns to the previous page whatever the server answers.
 */
using GalaSoft.MvvmLight.Command;
using Microcharts;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;
using static System.Net.Mime.MediaTypeNames;

namespace QuasaTia.ViewModels
{
    public class CamaraPMViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Student code given at construction; it names the album folder for the photo and travels
        /// in the upload payload.
        /// </summary>
        private string codigoEstudiante;
        private string imageUrl;

        /// <summary>
        /// Display name, cut to its first 25 characters by the constructor.
        /// </summary>
        public string nombre
        {
            set; get;
        }

        private DialogService dialogService;
        private NavigationService navigationService;
        private ApiService apiService;

        ImageSource imageSource;
        /// <summary>
        /// Photo captured by TakePicture; null before any capture and after DeletePicture, and
        /// GuardarFotografia refuses to upload while it is null.
        /// </summary>
        MediaFile file;
        private bool isRunning;
        /// <summary>
        /// Bytes read from file just before upload; the same array fills both image fields of the
        /// payload.
        /// </summary>
        byte[] imageArray;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name when it is omitted;
        /// copying the handler to a local avoids a race if the last subscriber leaves between the
        /// check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        /// <summary>
        /// Initial state shows the add prompt and hides the preview; TakePicture and DeletePicture
        /// switch these three flags together.
        /// </summary>
        bool otraPicture = false;
        private bool _isVisibleAñadir = true;
        private bool _isVisibleFoto = false;

        //CONTRUCTOR
        public CamaraPMViewModel(string codigoEstudiante, string imageUrl, string nombre)
        {
            this.codigoEstudiante = codigoEstudiante;
            this.imageUrl = imageUrl;
            // Throws if nombre is null. Example: a 30-character name keeps characters 0 to 24; a
            // 10-character name is kept whole.
            if (nombre.Length > 25)
            {
                this.nombre = nombre.Substring(0, 25);
            }
            else
            {
                this.nombre = nombre;
            }

            navigationService = new NavigationService();

            apiService = new ApiService();
            dialogService = new DialogService();
        }

        

        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                // Only a different value raises PropertyChanged, so a repeated assignment does not
                // refresh bound views.
                if (imageSource != value)
                {
                    imageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageSource)));
                }
            }
        }

        
        public bool IsVisibleAñadir
        {
            get => _isVisibleAñadir;

            set
            {
                if (_isVisibleAñadir != value)
                {
                    _isVisibleAñadir = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisibleAñadir"));
                    }
                }
            }
        }

        public bool OtraPicture
        {
            get => otraPicture;

            set
            {
                if (otraPicture != value)
                {
                    otraPicture = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("OtraPicture"));
                    }
                }
            }
        }

        public bool IsVisibleFoto
        {
            get => _isVisibleFoto;

            set
            {
                if (_isVisibleFoto != value)
                {
                    _isVisibleFoto = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisibleFoto"));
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


        //****************************
        //TomarFoto
        //***************************
        public ICommand TakePictureCommand { get { return new RelayCommand(TakePicture); } }

        /// <summary>
        /// Each read of TakePictureCommand builds a new RelayCommand around this method, which
        /// returns to the caller at its first await.
        /// </summary>
        async void TakePicture()
        {
            // The media plugin must be initialized before its availability flags are read.
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await dialogService.ShowMessage("No camera", " :( No camera avaliable");
                return;
            }
            // Returns null when the user cancels, which leaves the view unchanged. The photo is
            // saved to the album under a folder named after the student code, may be cropped,
            // comes from the rear camera, and is scaled so its longer side is at most 1024 pixels.
            file = await CrossMedia.Current.TakePhotoAsync(
            new StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                Directory = codigoEstudiante.ToString(),
                AllowCropping = true,
                DefaultCamera = CameraDevice.Rear,
                MaxWidthHeight = 1024,
                PhotoSize = PhotoSize.MaxWidthHeight,
            });

            if (file != null)
            {
                // The delegate opens a fresh stream from the file each time the image loads,
                // rather than holding one stream open.
                ImageSource = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    return stream;
                });
                // Show the preview, hide the add prompt and flag that a picture exists.
                IsVisibleFoto = true;
                IsVisibleAñadir = false;
                OtraPicture = true;
                
            }
        }
        //**************************
        //Eliminar FOTO
        //*************************
        public ICommand DeletePictureCommand { get { return new RelayCommand(DeletePicture); } }

        /// <summary>
        /// Undoes TakePicture's view state; clearing file makes a later upload stop at the "take a
        /// photo" message.
        /// </summary>
        private void DeletePicture()
        {
            IsVisibleFoto = false;
            IsVisibleAñadir = true;
            OtraPicture = false; 
            file = null;
        }

        public ICommand EnviarSolicitudCommand { get { return new RelayCommand(EnviarSolicitud); } }

        /// <summary>
        /// Starts the upload without awaiting it; progress and results reach the user through
        /// IsRunning and dialogs.
        /// </summary>
        private void EnviarSolicitud()
        {
            GuardarFotografia();
        }

        private async void GuardarFotografia()
        {
            // Each exit path below sets IsRunning back to false before leaving.
            IsRunning = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                IsRunning = false;
                return;
            }

            // Takes the first stored user and parameter row; both must exist, since their members
            // are read without null checks.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            if (file != null)
            {
                // Reads the whole photo into memory before disposing the file.
                imageArray = FilesHelper.ReadFully(file.GetStream());
                file.Dispose();
            }
            else
            {
                await dialogService.ShowMessage("Notificación", $"Debes tomar una fotografia del estudiante.");
                IsRunning = false;
                return;
            }

            // The same byte array goes into ImageArray and ImageArrayDoc, and both path fields are
            // sent empty.
            TomaFotografiaPM Sol = new TomaFotografiaPM
            {
                ImageArray = imageArray,
                i_Codigo = codigoEstudiante,
                ImageArrayDoc = imageArray,
                i_RutaImage = "",
                i_RutaImageDoc = "",
            };

            string controller = $"/ImagesEst/SP_PostTomaFotografia";
            // Posts the payload with the base URL, the /api prefix, the controller path and the
            // stored token type and access token.
            var response = await apiService.PostSinList<TomaFotografiaPM>(param.URLBase, "/api", controller, user.TokenType, user.AccessToken, Sol);
            // On failure the user is told and the page still closes, so trying again means opening
            // the camera page again.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "Error al guardar la imagen intente nuevamente.");
                IsRunning = false;
                await navigationService.Back();
                return;
            }
            await dialogService.ShowMessage("Notificación", $"La imagen fue guardada de manera correcta");
            IsRunning = false;
            await navigationService.Back();

        }

        
    }
}
