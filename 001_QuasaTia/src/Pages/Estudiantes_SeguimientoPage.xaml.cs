/*
 * Handles a list of tracked students. Tapping a row, or choosing one of its menu items, takes that
 * row's SeguimientoListadoItemViewModel, stores a view model built from its fields on the shared
 * MainViewModel instance, and then pushes a page through App.Navigator. The other menu action only
 * lists the fields in an action sheet.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuasaTia.ViewModels;
using QuasaTia.ViewModels.ProfileUsers;
using QuasaTia.ViewModels.SeguimientoEst;
using QuasaTia.Views.ProfileUsers;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Estudiantes_SeguimientoPage : ContentPage
    {
        public Estudiantes_SeguimientoPage()
        {
            InitializeComponent();
        }
        async void btn_regresar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void Onmore(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            // The cast throws if the menu item's CommandParameter is not a
            // SeguimientoListadoItemViewModel.
            SeguimientoListadoItemViewModel item = (SeguimientoListadoItemViewModel)menuItem.CommandParameter;
            // Each field becomes one button, with no destructive option; the chosen button is
            // discarded, so the sheet only displays data.
            await Application.Current.MainPage.DisplayActionSheet("INFORMACIÓN ESTUDIANTE", "Cancel", null, "Código: " + item.CodigoEstudiante, "Nombre: " + item.Estudiante, "Edad: " + item.Edad, "Clase: " + item.Clase, "País: " + item.PaisNacimiento, "Teléfono: " + item.Telefono, "Correo: " + item.CorreoPersonal, "Carrera: " + item.NombreCarrera, "Año: " + item.AnoCarreraLetras, "Ranking: " + item.Ranking, "Residencia: " + item.Residencia, "Cuarto: " + item.Cuarto, item.CampoAdicionales);
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SeguimientoListadoItemViewModel item = (SeguimientoListadoItemViewModel)e.Item;
            // The view model is assigned on the singleton before the push, and only the code, age,
            // name, ranking and email are passed.
            MainViewModel.GetInstance().SeguimientoOpciones = new HealthProfileViewModel(item.CodigoEstudiante, item.Edad, item.Estudiante, item.Ranking, item.CorreoPersonal);
            await App.Navigator.PushAsync(new HealthProfilePage());
        }

        private async void Onmenu_Clicked(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            SeguimientoListadoItemViewModel item = (SeguimientoListadoItemViewModel)menuItem.CommandParameter;
            // Unlike the tap handler, this passes only the code and Nombre.
            MainViewModel.GetInstance().SubMenuSeguimiento = new SubMenuSeguimientoEstudiantesViewModel(item.CodigoEstudiante,item.Nombre);
            await App.Navigator.PushAsync(new SubMenuSeguimientoEstudiantes());
        }
    }
}
