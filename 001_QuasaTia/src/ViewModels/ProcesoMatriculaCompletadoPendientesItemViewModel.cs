/*
 * Represents one student row in a list of completed and pending enrollment steps, and selecting it
 * opens that student's details. The command's action builds a new InfoStudenViewModel from this
 * row's code and names, stores it on the shared MainViewModel, then navigates to the info page.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using QuasaTia.Services;


namespace QuasaTia.ViewModels
{
    public class ProcesoMatriculaCompletadoPendientesItemViewModel : Models.ProcMatriculaCompletadosPendientes
    {
        private NavigationService navigationService;


        public ProcesoMatriculaCompletadoPendientesItemViewModel()
        {
            navigationService = new NavigationService();
        }
        public ICommand ListStudentProcMatriculaCommand
        {
            get
            {
                return new RelayCommand(SelectStudent);
            }
        }

        private async void SelectStudent()
        {
            MainViewModel mainViewModel = MainViewModel.GetInstance();

            // Set before navigation starts, so the shared instance already holds this student's
            // data.
            mainViewModel.InfoStudent = new InfoStudenViewModel(this.CodigoEstudiante, this.Nombres);

            await navigationService.Navigate("InfoStudentPage");
        }
    }
}
