/*
 * Represents one side-menu entry and handles taps on it. LoginPage logs out by clearing the
 * remembered flag and the stored user, and AyudaPage puts a new help view model on the
 * MainViewModel singleton before navigating. Any other PageName does nothing.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Data;
using QuasaTia.Pages;
using QuasaTia.Services;
using QuasaTia.ViewModels;

namespace QuasaTia.ViewModels
{
    public class MenuItemViewModel
    {
        NavigationService navigationService;
        DataService dataService;
        public MenuItemViewModel()
        {
            navigationService = new NavigationService();
            dataService = new DataService();
        }
        public string Icon { get; set; }

        public string Title { get; set; }

        public string PageName { get; set; }

        public ICommand NavigateCommand
        {
            get { return new RelayCommand(Navigate); }
        }

        private async void Navigate()
        {
            var mainViewModel = MainViewModel.GetInstance();
           
                // Logout reads CurrentUser, so a user must already be set. The stored user row is
                // deleted before LoginPage becomes the main page.
                if (PageName == "LoginPage")
                {
                    mainViewModel.CurrentUser.IsRemembered = false;
                DataSQLite.Instancia.BorrarUsuario();
                    navigationService.SetMainPage("LoginPage");
                }
                else
            {
                switch (PageName)
                {
                    case "AyudaPage":
                        mainViewModel.AyudaUser = new GestionErroresViewModel();
                        await navigationService.Navigate(PageName);
                    
                    break;

                 
                }
            }
        }
    }
}
