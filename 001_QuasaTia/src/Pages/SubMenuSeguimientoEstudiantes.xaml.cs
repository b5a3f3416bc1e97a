/*
 * A Xamarin.Forms page whose only behavior is a back button that returns to the previous page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubMenuSeguimientoEstudiantes : ContentPage
    {
        public SubMenuSeguimientoEstudiantes()
        {
            InitializeComponent();
        }

        async void btn_regresar_Clicked(object sender, EventArgs e)
        {
            // This works only if the page was pushed onto a navigation stack.
            await Navigation.PopAsync();
        }
    }
}
