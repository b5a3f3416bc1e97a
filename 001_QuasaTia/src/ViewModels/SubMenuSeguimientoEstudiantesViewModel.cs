/*
 * Builds a student's follow-up submenu from the options the API grants the stored employee. Each
 * option is tagged with the student's code and name so that the chosen entry opens its page for
 * that student. The constructor stores those two values and starts LoadAccesos without awaiting
 * it, and RefreshCommand runs it again. ReloadMenu splits each option's DisplayName at "/" into a
 * title and extra text. IsVisible is set when the device is offline and is cleared only after a
 * load that returns at least one option.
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
	public class SubMenuSeguimientoEstudiantesViewModel : INotifyPropertyChanged
	{
		#region Atributos
		private DataService dataService;
		private ApiService apiService;
		private DialogService dialogService;
		private NavigationService navigationService;
		/// <summary>
		/// Student code copied into every menu item on each reload.
		/// </summary>
		private string codigoEstudiante;
		#endregion

		#region Evento
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Propiedades
		/// <summary>
		/// After ReloadMenu runs, holds the DisplayName of the last option it processed.
		/// </summary>
		public string opcion;

		public ObservableCollection<SubMenuSeguimientoEstudiantesItemViewModel> MenuOpc { get; set; }

		bool isRefreshing = false;
		bool isVisible = false;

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
        /// <summary>
        /// Set to true when offline and returned to false only by a successful, non-empty load.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisible)));
                    }

                }
            }
        }
        public string nombre { get; set; }
		#endregion

		#region Constructor
		public SubMenuSeguimientoEstudiantesViewModel(string codigoEstudiante, string nombre)
        {
			this.codigoEstudiante = codigoEstudiante;
			this.nombre = nombre;
			dataService = new DataService();
			apiService = new ApiService();
			dialogService = new DialogService();
			navigationService = new NavigationService();
			MenuOpc = new ObservableCollection<SubMenuSeguimientoEstudiantesItemViewModel>();
			LoadAccesos();
		}
		#endregion

		private async Task LoadAccesos()
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
                IsVisible = true;
				return;
			}

			var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
			var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
			// The query uses the stored user's employee code and user name together with a fixed
			// operation value.
			var controller = $"/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={user.CodigoEmpleado}&I_username={user.UserName}&i_operacion={9}";
			var response = await apiService.Get<MenuOpciones>(
				param.URLBase,
				"/api",
				controller,
				user.TokenType,
				user.AccessToken);

			// A failed request shows a retry notice and leaves both the menu and IsVisible
			// unchanged.
			if (!response.IsSuccess)
			{
				await dialogService.ShowMessage("Notificación", "El menú no fue cargado de manera correcta por favor intente nuevamente");
				return;
			}

			var accesos = (List<MenuOpciones>)response.Result;

			ReloadMenu(accesos);
			// An empty result shows a no-access notice and also leaves IsVisible as it was.
			if (MenuOpc.Count == 0)
			{
				await dialogService.ShowMessage("Notificación", "No cuenta con nigun acceso a la APP, favor solicirtarlo a la cuenta de soporte@soporte.example");
				return;
			}
            IsVisible = false;
        }

		private void ReloadMenu(List<MenuOpciones> result)
		{
			MenuOpc.Clear();
			foreach (var menu in result)
			{
				opcion = menu.DisplayName;
				string[] spearator = { "/" };
				// Each DisplayName must contain "/": "A/B" gives the title "A" and SplitInfo "B",
				// while a name without a slash yields one element and strlist[1] throws. In
				// "A/B/C", the "C" is dropped.
				String[] strlist = opcion.Split(spearator, StringSplitOptions.None);
				MenuOpc.Add(new SubMenuSeguimientoEstudiantesItemViewModel
				{
					Codigo = menu.Codigo,
					Cod_Opcion = menu.Cod_Opcion,
					DisplayName = strlist[0],
					Logo = menu.Logo,
					SplitInfo = strlist[1],
					CodigoEstudiante = codigoEstudiante,
					FullName = nombre,
				});
			}

		}

		#region Refreshing
		public ICommand RefreshCommand
		{
			get
			{
				return new RelayCommand(Refresh);
			}
		}

		/// <summary>
		/// IsRefreshing stays true until LoadAccesos, including any dialog it awaits, has finished.
		/// </summary>
		public async void Refresh()
		{
			IsRefreshing = true;
			await LoadAccesos();

			IsRefreshing = false;
		}
		#endregion
	}
}
