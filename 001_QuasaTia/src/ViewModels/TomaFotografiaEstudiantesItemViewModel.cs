/*
 * A row in the student photo list. Its command puts a CamaraPMViewModel built from this row's
 * code, image URL and first names on the shared MainViewModel, then navigates to the camera page
 * that reads it.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using QuasaTia.Models;
using QuasaTia.Services;
using Xamarin.Forms;
using MvvmHelpers;

namespace QuasaTia.ViewModels
{
	public class TomaFotografiaEstudiantesItemViewModel : ListadoEstudiantesFoto
	{

		private NavigationService navigationService;
		#region Constructor
		public TomaFotografiaEstudiantesItemViewModel()
        {
			navigationService = new NavigationService();
        }
        #endregion

        public ICommand SelectStudenttakePicture
		{
			get
			{
				return new RelayCommand(SelectStudenttake);
			}
		}

		private async void SelectStudenttake()
		{

			MainViewModel mainViewModel = MainViewModel.GetInstance();
			mainViewModel.CamaraPM = new CamaraPMViewModel(CodigoEstudiante, ImageUrl, Nombres);
			await navigationService.Navigate("CamaraProcesoMatricula");
		}
	}
}
