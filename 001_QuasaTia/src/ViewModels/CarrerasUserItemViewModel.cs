/*
 * Row that, when selected, puts a new AniosCarreraViewModel built from its CodigoCarrera and
 * Usuario on the shared MainViewModel and navigates to AniosCarreraPage.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class CarrerasUserItemViewModel : CarrerasSelbenia
    {

        private NavigationService navigationService;

        public CarrerasUserItemViewModel()
        {
            navigationService = new NavigationService();
        }

        public ICommand SelectCarreraAsignadaCommand
        {
            get
            {
                return new RelayCommand(SelectCarreraAsignada);
            }
        }

        async void SelectCarreraAsignada()
        {
            var mainViewModel = MainViewModel.GetInstance();
            // Assigned before Navigate so it is in place when the page opens.
            mainViewModel.aniosCarrera = new AniosCarreraViewModel(this.CodigoCarrera, this.Usuario);
            await navigationService.Navigate("AniosCarreraPage");
        }


    }
}
