/*
 * A detail row that, when tapped, shows its Descripcion and DescripcionLarga. On iOS they are
 * joined by a newline in one alert with an OK button; elsewhere they appear as the two buttons of
 * an action sheet titled "INFORMACIÓN", with OK as cancel.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;

namespace QuasaTia.ViewModels.SeguimientoEst
{
    public class DetalleTipoSeguimientoItemViewModel : DetalleTipoSeguimiento
    {

        public ICommand SelectTipoSeguimientoCommand
        {
            get
            {
                // Each read returns a new RelayCommand around SelectTipoSeguimiento.
                return new RelayCommand(SelectTipoSeguimiento);
            }
        }

        private async void SelectTipoSeguimiento()
        {

            var platform = DeviceInfo.Platform;
            var Plataforma = platform.ToString();
            if (Plataforma == "iOS")
            {
                await Application.Current.MainPage.DisplayAlert("INFORMACIÓN", Descripcion + "\n" + DescripcionLarga, "OK");
            }
            else
            {
               await Application.Current.MainPage.DisplayActionSheet("INFORMACIÓN", "OK", null, Descripcion, DescripcionLarga);
            }

        }
    }
}
