/*
 * Loads the employee list for a security screen from the web API and shows it both as a flat item
 * collection and as groups keyed by the first letter of Nombres. Every request uses the token of
 * the first stored user row and the base URL of the first stored parameter row. The constructor
 * starts a full load without awaiting it, RefreshCommand repeats that load, and
 * SearchStudentCommand queries a filter endpoint instead. Both paths end in ReloadUsuarios, which
 * rebuilds LISEMPLEADOS and then regroups it into MyItems on the UI thread. Lost connectivity and
 * failed responses are reported in a dialog and leave the current lists as they were.
 */
using GalaSoft.MvvmLight.Command;
using MvvmHelpers;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
	public class Seguridad_EmpleadoViewModel : INotifyPropertyChanged
	{
		#region Atributos
		private ApiService apiService;
		private DataService dataService;
		private DialogService dialogService;
		private NavigationService navigationService;
		#endregion

		#region Propiedades
		/// <summary>
		/// Flat list rebuilt on every load; LoadDataAsync builds the groups from it.
		/// </summary>
		public ObservableCollection<Seguridad_EmpleadoItemViewModel> LISEMPLEADOS { get; set; }

		/// <summary>
		/// Cleared on each reload but never filled here; the grouped result of a load goes to
		/// MyItems.
		/// </summary>
		public ObservableCollection<Grouping<string, Seguridad_Empleado>> ItemsGrouped { get; set; }
		#endregion

		#region Constructor
		public Seguridad_EmpleadoViewModel()
        {
			apiService = new ApiService();
			dialogService = new DialogService();
			navigationService = new NavigationService();
			dataService = new DataService();

			LISEMPLEADOS = new ObservableCollection<Seguridad_EmpleadoItemViewModel>();
			ItemsGrouped = new ObservableCollection<Grouping<string, Seguridad_Empleado>>();

			// Not awaited, so the constructor returns before any data arrives and the lists fill
			// in later.
			LoadUsuarios();
		}
		#endregion

		#region Refreshing
		public event PropertyChangedEventHandler PropertyChanged;
		bool isRefreshing = false;

		public bool IsRefreshing
		{
			get
			{
				return isRefreshing;
			}
			set
			{
				// Raises PropertyChanged only on a real change, so setting the same value twice
				// sends one notification.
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

		#region Methods
		private async Task LoadUsuarios()
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
				return;
			}

			// The first stored user and parameter rows supply the token and base URL for this
			// request.
			var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
			var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
			// The id and username query values are fixed literals, not values read from the stored
			// user.
			var controller = $"/Seguridad/GetListUsuarios?id={1}&username={"d"}";
			var response = await apiService.Get<Seguridad_Empleado>(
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

			// The result is cast to a list, so on success the API service must return a
			// List<Seguridad_Empleado>.
			var Usuarios = (List<Seguridad_Empleado>)response.Result;

			ReloadUsuarios(Usuarios);
		}

		private void ReloadUsuarios(List<Seguridad_Empleado> result)
		{
			// Both collections are cleared before refilling, so each load replaces the earlier
			// results instead of appending to them.
			LISEMPLEADOS.Clear();
			ItemsGrouped.Clear();
			foreach (var empleado in result)
			{
				LISEMPLEADOS.Add(new Seguridad_EmpleadoItemViewModel
				{
					Apellidos = empleado.Apellidos,
					Cod_Rol = empleado.Cod_Rol,
					DisplayName = empleado.DisplayName,
					Cod_Usuario = empleado.Cod_Usuario,
					Email = empleado.Email,
					Nombres = empleado.Nombres,
					UserName = empleado.UserName
				});
			}
			// Not awaited; the grouping is queued and completes after this method returns.
			LoadDataAsync();
		}

		/// <summary>
		/// A range collection, so the grouped view is swapped in with one ReplaceRange call;
		/// MyItems exposes it as a plain ObservableCollection.
		/// </summary>
		private readonly ObservableRangeCollection<Grouping<string, Seguridad_Empleado>> _myItems = new ObservableRangeCollection<Grouping<string, Seguridad_Empleado>>();
		public ObservableCollection<Grouping<string, Seguridad_Empleado>> MyItems => _myItems;

		public async Task LoadDataAsync()
		{
			// The query is deferred and runs only when ReplaceRange enumerates it on the main
			// thread. For example, Ana, Luis and Andrés sort to Ana, Andrés, Luis and give groups
			// A (Ana, Andrés) and L (Luis). An empty Nombres throws on [0].
			var sorted = from item in LISEMPLEADOS
						 orderby item.Nombres
						 group item by item.Nombres[0].ToString() into itemGroup
						 select new Grouping<string, Seguridad_Empleado>(itemGroup.Key, itemGroup);
			// BeginInvokeOnMainThread only queues the work, so the awaited task can finish before
			// the replacement happens on the UI thread.
			await Task.Run(() =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					_myItems.ReplaceRange(sorted);
				});
			});
		}
		#endregion

		public ICommand RefreshCommand
		{
			get
			{
				return new RelayCommand(Refresh);
			}
		}

		/// <summary>
		/// Declared async void so it can back a RelayCommand; IsRefreshing is cleared only after
		/// the load and any error dialog it awaits have finished.
		/// </summary>
		public async void Refresh()
		{
			IsRefreshing = true;
			await LoadUsuarios();

			IsRefreshing = false;
		}

		//barra busqueda
		public string Filter { get; set; }

		/// <summary>
		/// Follows the same flow as LoadUsuarios but calls the filter endpoint; URL encoding keeps
		/// spaces or ampersands in the filter from breaking the query.
		/// </summary>
		private async void LoadEmpleadosFilter(string filtroEmpl)
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				await dialogService.ShowMessage("Error", "Check you internet connection.");
				return;
			}

			var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
			var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
			var controller = $"/Seguridad/GetSP_Filtro_Usuario?filtro={System.Net.WebUtility.UrlEncode(filtroEmpl)}";
			var response = await apiService.Get<Seguridad_Empleado>(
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

			var Usuarios = (List<Seguridad_Empleado>)response.Result;

			ReloadUsuarios(Usuarios);
		}

		public ICommand SearchStudentCommand
		{
			get
			{
				return new RelayCommand(SearchStudent);
			}
		}

		/// <summary>
		/// A null Filter becomes an empty string and surrounding spaces are trimmed; the search
		/// itself is not awaited.
		/// </summary>
		public void SearchStudent()
		{
			var filtroEmpl = Filter ?? string.Empty;
			LoadEmpleadosFilter(filtroEmpl.Trim());
		}

	}
}
