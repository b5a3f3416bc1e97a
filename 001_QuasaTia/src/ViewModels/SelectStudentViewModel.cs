/*
 * Loads the students visible to the stored user from the web API and shows them as a flat list
 * and, through MyItems, grouped by the first letter of Estudiante. The constructor starts a full
 * load without awaiting it, RefreshCommand repeats that load, and SearchStudentCommand calls a
 * per-student endpoint with the trimmed filter. Both loads feed ReloadStudents, which rebuilds
 * Students and then regroups it on the UI thread. IsIndicator covers the first load and
 * IsRefreshing covers refresh and search, and the load paths clear these flags as they finish.
 * GetInstance returns one shared instance, created on first use.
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
	public class SelectStudentViewModel : INotifyPropertyChanged
	{

		#region Atributos
		private ApiService apiService;
		private DataService dataService;
		private DialogService dialogService;
		private NavigationService navigationService;

		/// <summary>
		/// Backing field for GetInstance; it holds the first instance that method creates.
		/// </summary>
		private static SelectStudentViewModel instance;
		#endregion

		#region Propiedades

		public ObservableCollection<StudentItemViewModel> Students { get; set; }

		public ObservableCollection<Grouping<string, Student>> ItemsGroupedStudent { get; set; }
		#endregion


		#region Constructor
		public SelectStudentViewModel()
		{
			// Set before the load starts, so the busy indicator shows until LoadStudentsALL clears
			// it on any of its exits.
			IsIndicator = true;
			apiService = new ApiService();
			dialogService = new DialogService();
			navigationService = new NavigationService();
			dataService = new DataService();
			Students = new ObservableCollection<StudentItemViewModel>();
			ItemsGroupedStudent = new ObservableCollection<Grouping<string, Student>>();

			LoadStudentsALL();
		}
		#endregion

		#region Barra Busqueda
		public string Filter { get; set; }

		/// <summary>
		/// Searches by the given text. It is async void, so callers cannot await it, and it
		/// switches IsRefreshing on and off itself.
		/// </summary>
		private async void LoadStudents(string fitroStudent)
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				await dialogService.ShowMessage("Error", "Check you internet connection.");
				IsIndicator = false;
				IsRefreshing = false;
				return;
			}
			// Switched on only after the connectivity check, so the spinner never appears on the
			// offline path.
			IsRefreshing = true;
			var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
			var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
			// The filter becomes an escaped path segment, so 'Ana M' is sent as 'Ana%20M'; the
			// stored user name and a fixed condition value go in the query string.
			var controller = $"/Estudiantes/{Uri.EscapeDataString(fitroStudent)}?username={user.UserName}&condicion=1";
			var response = await apiService.Get<Student>(
				param.URLBase,
				"/api",
				controller,
				user.TokenType,
				user.AccessToken);

			if (!response.IsSuccess)
			{
				// Every failed response is shown as a student-not-found notice, and the server's
				// message is not displayed.
				await dialogService.ShowMessage("Notificación", "Estudiante no encontrado");
				IsIndicator = false;
				IsRefreshing = false;
				return;
			}

			var StudentUser = (List<Student>)response.Result;

			ReloadStudents(StudentUser);
			// An empty successful result gets the same not-found notice; by this point the lists
			// have already been cleared.
			if (Students.Count == 0)
			{
				await dialogService.ShowMessage("Notificación", "Estudiante no encontrado");
				IsRefreshing = false;
				return;
			}
			IsRefreshing = false;
		}

		/// <summary>
		/// Full load for the stored user. It returns a Task so Refresh can await it.
		/// </summary>
		private async Task LoadStudentsALL()
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
				IsIndicator = false;
				return;
			}

			var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
			var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
			var controller = $"/Estudiantes?username={user.UserName}";
			var response = await apiService.Get<Student>(
				param.URLBase,
				"/api",
				controller,
				user.TokenType,
				user.AccessToken);

			// Cleared as soon as a response arrives, before success is checked, so the spinner
			// also stops on an error.
			IsRefreshing = false;
			if (!response.IsSuccess)
			{
				await dialogService.ShowMessage("Error", response.Message);
				IsIndicator = false;
				return;
			}

			var StudentUser = (List<Student>)response.Result;

			ReloadStudents(StudentUser);
			IsIndicator = false;
		}

		private void ReloadStudents(List<Student> students)
		{
			// Both collections are emptied first, so each result replaces the earlier one.
			ItemsGroupedStudent.Clear();
			Students.Clear();
			foreach (var student in students)
			{
				Students.Add(new StudentItemViewModel
				{
					AnoCarrera = student.AnoCarrera,
					AnoCarreraLetras = student.AnoCarreraLetras,
					Apellidos = student.Apellidos,
					Clase = student.Clase,
					CodigoCarrera = student.CodigoCarrera,
					CodigoEstudiante = student.CodigoEstudiante,
					CorreoPersonal = student.CorreoPersonal,
					Cuarto = student.Cuarto,
					Edad = student.Edad,
					Estudiante = student.Estudiante,
					NombreCarrera = student.NombreCarrera,
					Nombres = student.Nombres,
					PaisNacimiento = student.PaisNacimiento,
					Residencia = student.Residencia,
					Telefono = student.Telefono
				});
			}
			// Not awaited; the regrouping is queued and completes after this method returns.
			LoadDataAsync();
		}

		private bool isRefreshing = false;
		private bool isIndicator = false;
		public event PropertyChangedEventHandler PropertyChanged;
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
		public bool IsIndicator
		{
			get
			{
				return isIndicator;
			}
			set
			{
				if (isIndicator != value)
				{
					isIndicator = value;
					if (PropertyChanged != null)
					{
						PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
					}
				}
			}
		}

		private readonly ObservableRangeCollection<Grouping<string, Student>> _myItems = new ObservableRangeCollection<Grouping<string, Student>>();
		public ObservableCollection<Grouping<string, Student>> MyItems => _myItems;

		public async Task LoadDataAsync()
		{
			// The query is deferred and runs when ReplaceRange enumerates it on the UI thread. It
			// sorts by Estudiante and groups by the first character, so an empty Estudiante
			// throws.
			var sorted = from item in Students
						 orderby item.Estudiante
						 group item by item.Estudiante[0].ToString() into itemGroup
						 select new Grouping<string, Student>(itemGroup.Key, itemGroup);
			await Task.Run(() =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					_myItems.ReplaceRange(sorted);
				});
			});
		}
		#endregion

		#region Singleton
		/// <summary>
		/// Creates the instance on the first call and returns that same object afterwards; the
		/// public constructor still allows separate instances to be made.
		/// </summary>
		public static SelectStudentViewModel GetInstance()
		{
			if (instance == null)
			{
				instance = new SelectStudentViewModel();
			}
			return instance;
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
		/// Keeps the pull-to-refresh spinner on until the full load has completed.
		/// </summary>
		public async void Refresh()
		{
			IsRefreshing = true;
			await LoadStudentsALL();
			IsRefreshing = false;
		}

		public ICommand SearchStudentCommand
		{
			get
			{
				return new RelayCommand(SearchStudent);
			}
		}

		/// <summary>
		/// A null Filter is treated as empty and trimmed; an empty filter still calls the search
		/// endpoint, with an empty path segment.
		/// </summary>
		public void SearchStudent()
		{

			var fitroStudent = Filter ?? string.Empty;
			LoadStudents(fitroStudent.Trim());
		}

	}
}
