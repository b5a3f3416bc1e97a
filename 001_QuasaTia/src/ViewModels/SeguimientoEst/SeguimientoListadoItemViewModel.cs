/*
 * One row of the assigned-student list. SelectStudentCommand builds a HealthProfileViewModel from
 * the row's code, age, name, ranking and personal email, stores it on the shared MainViewModel as
 * SeguimientoOpciones, then navigates to "ResutadoEstudiantes". The view model is stored before
 * navigating, and its constructor has already started the profile load.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;
using QuasaTia.ViewModels.ProfileUsers;

namespace QuasaTia.ViewModels.SeguimientoEst
{
    public class SeguimientoListadoItemViewModel : QuasaTia.Classes.SeguimientoListadoEstudiante
    {
        #region SERVICES
        NavigationService navigationService;
        #endregion



        #region C O N S T R U C T O R S
        public SeguimientoListadoItemViewModel()
        {
            this.navigationService = new NavigationService();
        }
        #endregion

        #region C O M M A N D S
        public ICommand SelectStudentCommand
        {
            get
            {
                return new RelayCommand(SelectStudent);
            }
        }
        private async void SelectStudent()
        {           
            MainViewModel mainViewModel = MainViewModel.GetInstance();
            mainViewModel.SeguimientoOpciones = new HealthProfileViewModel(CodigoEstudiante,Edad,Estudiante,Ranking,CorreoPersonal);
            await this.navigationService.Navigate("ResutadoEstudiantes");

        }
        #endregion



    }
}
