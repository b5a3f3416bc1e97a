/*
 * Handles a tap on one entry of the main options list by dispatching on the inherited Codigo. The
 * student, enrollment and security codes first put a new view model on the MainViewModel singleton
 * and then navigate. The photo and tracking codes only navigate, and Sal1 logs out.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;
using QuasaTia.ViewModels.SeguimientoEst;

namespace QuasaTia.ViewModels
{
    public class MenuOpcionesItemViewModel : MenuOpciones
    {
        NavigationService navigationService;
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        public MenuOpcionesItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
        }
        public ICommand SelectOpcionCommand
        {
            get { return new RelayCommand(SelectOpcion); }
        }
        private async void SelectOpcion()
        {
            if (Codigo == "Est1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.SelectStudent = new SelectStudentViewModel();

                await this.navigationService.Navigate("SelectStudentPage");
            }
            if (Codigo == "Mat1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.ProcMatricula = new ProcMatriculaViewModel();
                await this.navigationService.Navigate("ProcMatriculaPage");
            }
            if (Codigo == "Seg01")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.EmpleadosList = new Seguridad_EmpleadoViewModel();
                await this.navigationService.Navigate("EmpleadosListPage");
            }
            // No view model is assigned on the singleton for this page or the next one before
            // navigating.
            if (Codigo == "FotStu1")
            {
                await this.navigationService.Navigate("TomaFotografiaPage");
            }
            if (Codigo == "Segui17")
            {
                await this.navigationService.Navigate("Estudiantes_SeguimientoPage");

            }
            // This logout sets Application.Current.MainPage to a new LoginPage directly, whereas
            // the side menu goes through NavigationService. Both paths clear IsRemembered and
            // delete the stored user.
            if (Codigo == "Sal1")
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.CurrentUser.IsRemembered = false;
                DataSQLite.Instancia.BorrarUsuario();
                Xamarin.Forms.Application.Current.MainPage = new LoginPage();
            }
        }

    }
}
