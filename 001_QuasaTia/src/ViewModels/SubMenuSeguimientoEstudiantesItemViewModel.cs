/*
 * A menu entry for one student's follow-up options. Its command builds the view model for the
 * chosen option on the shared MainViewModel and then navigates to the matching page. Codigo
 * "CalProm17" opens the grade-average page and "HistAca17" opens the history page, both using this
 * entry's CodigoEstudiante and FullName; any other code does nothing.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using QuasaTia.Models;
using QuasaTia.Services;
using Xamarin.Forms;
using MvvmHelpers;
using QuasaTia.Classes;
using QuasaTia.Data;
namespace QuasaTia.ViewModels
{
	public class SubMenuSeguimientoEstudiantesItemViewModel : MenuOpciones
	{

		private NavigationService navigationService;
		private ApiService apiService;
		private DataService dataService;
		private DialogService dialogService;

		public SubMenuSeguimientoEstudiantesItemViewModel()
		{
			apiService = new ApiService();
			dialogService = new DialogService();
			navigationService = new NavigationService();
			dataService = new DataService();
		}
		#region Propiedades

		public ICommand SelectOpcionCommand
		{
			get
			{
				return new RelayCommand(SelectOpcion);
			}
		}

		/// <summary>
		/// Each view model is assigned before navigation so the page finds it ready; the history
		/// view model also receives a fixed "0" argument.
		/// </summary>
		private async void SelectOpcion() 
		{
			if (Codigo == "CalProm17")
			{
				MainViewModel mainViewModel = MainViewModel.GetInstance();
				mainViewModel.CalculoPromClases = new CalculoPromedioViewModel(CodigoEstudiante, FullName);
				await navigationService.Navigate("CalculoPromedioPage");
			}
			if (Codigo == "HistAca17")
			{
				MainViewModel mainViewModel = MainViewModel.GetInstance();
				mainViewModel.HISTORIALStudent = new HistorialStudentViewModel(CodigoEstudiante, FullName, "0" );
				await navigationService.Navigate("HistorialSeguimientoPage");
			}
		}
        #endregion
    }
}
