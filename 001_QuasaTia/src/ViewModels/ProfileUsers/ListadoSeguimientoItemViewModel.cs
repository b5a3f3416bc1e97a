/*
 * A follow-up card whose command opens the view that matches the card. SelectTipoSeguimiento
 * checks OpcionDetalle first: "Anot" opens the notes popup, and "Tracking" sets up the tracking
 * view model on the shared MainViewModel and navigates to its page. Only the remaining cards fall
 * through to Detalle. Detalle "SI" builds a detail view model on MainViewModel and pushes the
 * detail popup; any other value shows Descripcion and DescripcionLarga in a platform-specific
 * dialog.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;
using QuasaTia.ViewModels.SeguimientoEst;

namespace QuasaTia.ViewModels.ProfileUsers
{
    public class ListadoSeguimientoItemViewModel : HealthProfile
    {
        #region SERVICES
        NavigationService navigationService;
        #endregion
                
        #region C O N S T R U C T O R S
        public ListadoSeguimientoItemViewModel()
        {
            this.navigationService = new NavigationService();
        }
        #endregion

        #region C O M M A N D S

        public ICommand SelectTipoSeguimientoCommand
        {
            get
            {
                return new RelayCommand(SelectTipoSeguimiento);
            }
        }

        /// <summary>
        /// async void so RelayCommand can call it. Example: a card with OpcionDetalle "Tracking"
        /// and Detalle "SI" opens the tracking page, because the Tracking test returns before
        /// Detalle is read.
        /// </summary>
        private async void SelectTipoSeguimiento()
        {

            //ANOTACIONES
            if (OpcionDetalle == "Anot")
            {
                AnotacionesPage popup = new AnotacionesPage(CodigoEstudiante, NombreEstudiante);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup, true);
                return;
            }

            //TRACKING ANOTACIONES
            if (OpcionDetalle == "Tracking")
            {         
                MainViewModel mainViewModel = MainViewModel.GetInstance();
                // The tracking view model is stored on MainViewModel before navigating, and its
                // constructor has already started loading the notes.
                mainViewModel.TrackingAnotacionEstudiante = new TrackingAnotaciones.TrackingAnotacionesViewModel(CodigoEstudiante, NombreEstudiante);                                                               
                await this.navigationService.Navigate("TrackingAnotacionesPage");                
                return;
            }


            if (Detalle == "SI")
            {
                MainViewModel mainViewModel = MainViewModel.GetInstance();
                // The detail view model is likewise set up, and its load started, before the popup
                // is pushed.
                mainViewModel.DetalleTipoSeguimiento = new DetalleTipoSeguimientoViewModel(CodigoEstudiante, Descripcion, NombreItem, DescripcionLarga, OpcionDetalle);
                PopPupDetalleSeguimientoEstudiante popup = new PopPupDetalleSeguimientoEstudiante();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup, true);
            }
            else
            {
                // DevicePlatform.ToString() yields "iOS" on iOS devices; every other platform
                // takes the action-sheet branch.
                var platform = Xamarin.Essentials.DeviceInfo.Platform;
                var Plataforma = platform.ToString();

                if (Plataforma == "iOS")
                {
                    // Both texts are joined with a newline in one alert; ToString is called on
                    // each, so neither may be null on this path.
                    await Application.Current.MainPage.DisplayAlert("INFORMACIÓN", Descripcion.ToString()  + "\n" + DescripcionLarga.ToString(), "OK");
                }
                else
                {
                   // On other platforms both texts are shown as the action sheet's buttons, with
                   // "OK" as cancel and no destructive button.
                   await Application.Current.MainPage.DisplayActionSheet("INFORMACIÓN", "OK", null, Descripcion, DescripcionLarga);
                }

            }


        }




        #endregion
    }
}
