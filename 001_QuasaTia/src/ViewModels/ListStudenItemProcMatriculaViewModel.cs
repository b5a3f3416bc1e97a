/*
 * A row in the enrollment-process student list. Its command puts a new InfoStudenViewModel for
 * this row's student code and names on the shared MainViewModel, then navigates to
 * InfoStudentPage.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class ListStudenItemProcMatriculaViewModel : ProcMatriculaCompletadosPendientes
    {

        private NavigationService navigationService;
        public ListStudenItemProcMatriculaViewModel()
        {
            navigationService = new NavigationService();
        }
        public ICommand ListStudentProcMatriculaCommand => new RelayCommand(SelectStudent);
        private async void SelectStudent()
        {
            MainViewModel mainViewModel = MainViewModel.GetInstance();
            mainViewModel.InfoStudent = new InfoStudenViewModel(CodigoEstudiante, Nombres);
            await navigationService.Navigate("InfoStudentPage");
        }

    }
}
