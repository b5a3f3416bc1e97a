/*
 * Fetches enrollment-process requirements from the API and charts them with Microcharts. On
 * construction and on toolbar tap, LoadTotales reads the first stored user and parameter from
 * SQLite for the token and base URL, then ReloadProcMatricula draws a bar chart of completed
 * counts. Selecting a requirement replaces that chart with a pending-versus-completed donut and
 * shows its total. Context actions store a student-list view model in the MainViewModel singleton,
 * then navigate to the list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using Entry = Microcharts.Entry;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.ViewModels;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcMatriculaPage : ContentPage
    {
        private ApiService apiService;
        public string valor1 = "0";
        public string valor2 = "0";
        public string valor3 = "0";
        /// <summary>
        /// Shared by every bar-chart reload and emptied at the start of each one.
        /// </summary>
        private List<Entry> entries = new List<Entry>
            {
            };
        private NavigationService navigationService;

        public ProcMatriculaPage()
        {
            this.InitializeComponent();


            apiService = new ApiService();
            navigationService = new NavigationService();

            LoadTotales();
        }

        public async void LoadTotales()
        {
            // The total label stays hidden until a requirement is selected in the list.
            this.txt_total.IsVisible = false;
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var controller = string.Format("/ProcMatricula/GetSP_RequisitosProcesoMatriculaMobile");
            var response = await apiService.Get<NewProcesoMatriculaMobile>(parameter.URLBase, "/api", controller, user.TokenType, user.AccessToken);
            // On failure the current heading and chart are left as they are.
            if (!response.IsSuccess)
            {
                return;
            }

            this.Requisito.Text = "Total Completados";
            // The cast expects Result to hold a List of NewProcesoMatriculaMobile.
            this.ReloadProcMatricula((List<NewProcesoMatriculaMobile>)response.Result);
        }

        private void ReloadProcMatricula(List<NewProcesoMatriculaMobile> result)
        {
            // Without clearing, each reload would append another set of bars.
            entries.Clear();

            // Completadas must be integer text, or int.Parse throws; counts "7", "12", "3" become
            // bars 12, 7, 3.
            foreach (var item in result.OrderByDescending(o => int.Parse(o.Completadas)))
            {
                entries.Add(new Entry(int.Parse(item.Completadas))
                {
                    Label = item.Requisito,
                    ValueLabel = item.Completadas,
                    Color = SKColor.Parse("#16A085")
                });
            }

            var chart = new BarChart() {  Entries = entries, PointMode = PointMode.Square,PointSize = 15f };
            Chart1.Chart = chart;
        }

        /// <summary>
        /// Builds a two-slice donut, red for pending and green for completed; restante "4" and
        /// completadas "6" give slices of 4 and 6.
        /// </summary>
        public void load(string restante, string completadas, string total)
        {
            var entries = new[]
                {
                new Entry(int.Parse(restante))
                {
                    Color = SKColor.Parse("#C0392B"),
                    Label = "Pendientes",
                    ValueLabel = restante,

                },
                new Entry(int.Parse(completadas))
                {
                    Color = SKColor.Parse("#16A085"),
                    Label = "Completados",
                    ValueLabel = completadas,
                }
            };

            var chart = new DonutChart() { Entries = entries.ToList(), LabelTextSize = 28f };
            Chart1.Chart = chart;
        }

        private async void OnCompletada(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            ProcMatriculaItemViewModel requisito = (ProcMatriculaItemViewModel)mi.CommandParameter;
            // "S" asks the list page for students who completed this requirement; OnPendiente
            // passes "N" for pending ones.
            MainViewModel.GetInstance().CPMatricula = new ListStudenProcMatriculaViewModel(requisito.Codigo, "S", "");
            // The view model is set before navigating so the target page can read it from
            // MainViewModel.
            await navigationService.Navigate("PendientesCompleMatricula");
        }

        private async void OnPendiente(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            ProcMatriculaItemViewModel requisito = (ProcMatriculaItemViewModel)mi.CommandParameter;
            MainViewModel.GetInstance().CPMatricula = new ListStudenProcMatriculaViewModel(requisito.Codigo, "N", "");
            await navigationService.Navigate("PendientesCompleMatricula");

        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, so nothing is redrawn.
            var item = (NewProcesoMatriculaMobile)e.SelectedItem;
            if (item == null)
            {
                return;
            }

            Requisito.Text = $"{ item.Requisito.ToString()}";
            this.txt_total.Text = item.PTotal;
            this.txt_total.IsVisible = true;
            this.txt_total.TextColor = Xamarin.Forms.Color.FromHex("#008431");
            this.Requisito.TextColor = Xamarin.Forms.Color.FromHex("#009688");


            // The donut replaces the bar chart until LoadTotales runs again.
            load(item.Restante, item.Completadas, item.Total);

        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Refetches the data and restores the "Total Completados" bar chart.
            this.LoadTotales();
        }
    }
}
