/*
 * A student row for the selection list that adds a details-visibility flag and a command that
 * opens the student's data menu. Selecting a row hides the details, puts a DatosStudentViewModel
 * built from this row's code, name and personal email on the shared MainViewModel, and then
 * navigates.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.ComponentModel;
using System.Windows.Input;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
	public class StudentItemViewModel : Student, INotifyPropertyChanged
	{
		#region Atributos
		private bool isVisibleDatos;
		private NavigationService navigationService;
		#endregion

		#region Propiedades
		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsVisibleDatos
		{
			get { return isVisibleDatos; }
			set
			{
				if (isVisibleDatos != value)
				{
					isVisibleDatos = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleDatos)));
				}
			}
		}
		#endregion

		#region Constructor
		public StudentItemViewModel()
        {
			navigationService = new NavigationService();
		}
		#endregion

		public ICommand SelectStudentCommand
		{
			get
			{
				return new RelayCommand(SelectStudent);
			}
		}

		/// <summary>
		/// The view model is set on MainViewModel before navigation, so the page that reads it
		/// already has its data when it appears.
		/// </summary>
		private async void SelectStudent()
		{
			IsVisibleDatos = false;
			MainViewModel mainViewModel = MainViewModel.GetInstance();
			mainViewModel.DatosStudent = new DatosStudentViewModel(CodigoEstudiante, FullName, CorreoPersonal);
			await navigationService.Navigate("MenuDatosEstudiantes");
		}
	}
}
