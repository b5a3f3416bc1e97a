using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Views.ProfileUsers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthProfilePage : ContentPage
    {
        public HealthProfilePage()
        {
            InitializeComponent();
        }

        async void Btn_regresar_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
