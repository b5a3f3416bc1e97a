/*
 * Loads the list of students for photo capture from the API into ListadoEstudiantes. Every load
 * goes through LoadListadoEstudiantes with a filter and an option code: the constructor passes "S"
 * with "1", refresh passes an empty filter with "1", and search passes the trimmed FilterStudent
 * with "2". A successful response replaces the whole list, while an offline or failed call shows a
 * dialog and keeps the old rows.
 */
using GalaSoft.MvvmLight.Command;
using MvvmHelpers;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
	public class TomaFotografiaEstudiantesViewModel : INotifyPropertyChanged
	{
		#region Atributos
		private ApiService apiService;
		private DialogService dialogService;
		private NavigationService navigationService;
		#endregion

		#region Evento
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
		#region Propiedades
		public string FilterStudent { get; set; }
		//lista
		public ObservableCollection<TomaFotografiaEstudiantesItemViewModel> ListadoEstudiantes { get; set; }
		bool isRefreshing = false;
		public bool IsRefreshing
		{
			get
			{
				return isRefreshing;
			}
			set
			{
				if (isRefreshing != value)
				{
					isRefreshing = value;
					if (PropertyChanged != null)
					{
						PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
					}

				}
			}
		}
		#endregion

		#region Constructor
		public TomaFotografiaEstudiantesViewModel()
        {
			navigationService = new NavigationService();
			apiService = new ApiService();
			dialogService = new DialogService();
			ListadoEstudiantes = new ObservableCollection<TomaFotografiaEstudiantesItemViewModel>();
			// Not awaited, so the list fills in after construction has completed.
			LoadListadoEstudiantes("S", "1");
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Returns a Task so refresh and search can await it and keep IsRefreshing on until it
        /// ends.
        /// </summary>
        private async Task LoadListadoEstudiantes(string filtro, string opcion)
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
				return;
			}

			var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
			var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
			// URL encoding keeps spaces and symbols in the filter from breaking the query; for
			// example, 'Ana M' is sent as 'Ana+M'.
			var controller = $"/ImagesEst/GetPA_ListadoEstudiantesTomaPic?opcion={opcion}&filtro={System.Net.WebUtility.UrlEncode(filtro)}";
			var response = await apiService.Get<ListadoEstudiantesFoto>(
				param.URLBase,
				"/api",
				controller,
				user.TokenType,
				user.AccessToken);

			if (!response.IsSuccess)
			{
				await dialogService.ShowMessage("Error", response.Message);
				return;
			}
			var estudiantes = (List<ListadoEstudiantesFoto>)response.Result;
			ReloadListado(estudiantes);
		}

		private void ReloadListado(List<ListadoEstudiantesFoto> result)
		{
			// Cleared first so each load replaces the rows; only the five fields listed below are
			// copied into each item.
			ListadoEstudiantes.Clear();
			foreach (var listado in result)
			{
				ListadoEstudiantes.Add(new TomaFotografiaEstudiantesItemViewModel
				{
					Apellidos = listado.Apellidos,
					CodigoEstudiante = listado.CodigoEstudiante,
					EmailEAP = listado.EmailEAP,
					ImageUrl = listado.ImageUrl,
					Nombres = listado.Nombres
				});
			}
		}
		#endregion

		public ICommand RefreshCommand
		{
			get
			{
				return new RelayCommand(Refresh);
			}
		}

		public async void Refresh()
		{
			IsRefreshing = true;

			await LoadListadoEstudiantes(("") ,"1");

			IsRefreshing = false;
		}

		public ICommand SearchStudentCommand
		{
			get
			{
				return new RelayCommand(SearchStudent);
			}
		}

		public async void SearchStudent()
		{
			IsRefreshing = true;

			// A null FilterStudent is treated as empty before it is trimmed.
			await LoadListadoEstudiantes((FilterStudent ?? string.Empty).Trim(),"2");

			IsRefreshing = false;
		}

	}
}
