/*
 * Wraps one employee row so that selecting it opens that employee's permissions page.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using QuasaTia.Services;
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class Seguridad_EmpleadoItemViewModel : Seguridad_Empleado
    {
        #region Atributos
        private NavigationService navigationService;

        #endregion

        #region Constructores
        public Seguridad_EmpleadoItemViewModel()
        {
            this.navigationService = new NavigationService();
        }

        #endregion

        public ICommand SelectEmpleadosCommand
        {

            get
            {
                return new RelayCommand(SelectEmpleados);
            }
        }
        /// <summary>
        /// Assigns MainViewModel.RolesUser before navigating so the page finds it.
        /// RolesUserViewModel starts loading the account's data in its constructor, and navigation
        /// does not wait for that load.
        /// </summary>
        private async void SelectEmpleados()
        {
            MainViewModel mainViewModel = MainViewModel.GetInstance();
            mainViewModel.RolesUser = new RolesUserViewModel(this.UserName);
            await this.navigationService.Navigate("RolesUserPage");


        }
    }
}
