/*
 * Row that, when selected, puts a ModulosAHStudentViewModel built from its student code and
 * academic activity code and type on the shared MainViewModel, then navigates to
 * EvaluacionPorModulo.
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
    public class ClasesStudentItemViewModel : Clases_Student
    {

        private NavigationService navigationService;
        public ClasesStudentItemViewModel()
        {
            navigationService = new NavigationService();

        }
    
        public ICommand SelectModuloCommand
        {
            get
            {
                return new RelayCommand(SelectModuloStudent);
            }
        }

        async void SelectModuloStudent()
        {
            var mainViewModel = MainViewModel.GetInstance();
            // Set before navigating so the target page's view model is ready when it opens.
            mainViewModel.ModulosAH = new ModulosAHStudentViewModel(this.CodigoEstudiante, this.CodigoActividadAcademica, this.TipoActividadAcademica);
            await navigationService.Navigate("EvaluacionPorModulo");
        }

    }
}
