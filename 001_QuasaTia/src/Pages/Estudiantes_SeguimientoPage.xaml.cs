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
            SeguimientoListadoItemViewModel yVM = (SeguimientoListadoItemViewModel)menuItem.CommandParameter;
            await Application.Current.MainPage.DisplayActionSheet("INFORMACIÓN ESTUDIANTE", "Cancel", null, "Código: " + yVM.CodigoEstudiante, "Nombre: " + yVM.Estudiante, "Edad: " + yVM.Edad, "Clase: " + yVM.Clase, "País: " + yVM.PaisNacimiento, "Teléfono: " + yVM.Telefono, "Correo: " + yVM.CorreoPersonal, "Carrera: " + yVM.NombreCarrera, "Año: " + yVM.AnoCarreraLetras, "Ranking: " + yVM.Ranking, "Residencia: " + yVM.Residencia, "Cuarto: " + yVM.Cuarto, yVM.CampoAdicionales);
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SeguimientoListadoItemViewModel yVM = (SeguimientoListadoItemViewModel)e.Item;
            MainViewModel.GetInstance().SeguimientoOpciones = new HealthProfileViewModel(yVM.CodigoEstudiante, yVM.Edad, yVM.Estudiante, yVM.Ranking, yVM.CorreoPersonal);
            await App.Navigator.PushAsync(new HealthProfilePage());
        }

        private async void Onmenu_Clicked(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            SeguimientoListadoItemViewModel yVM = (SeguimientoListadoItemViewModel)menuItem.CommandParameter;
            MainViewModel.GetInstance().SubMenuSeguimiento = new SubMenuSeguimientoEstudiantesViewModel(yVM.CodigoEstudiante,yVM.Nombre);
            await App.Navigator.PushAsync(new SubMenuSeguimientoEstudiantes());
        }
    }
}
