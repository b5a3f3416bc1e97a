/*
 * Popup page that loads its XAML and closes when its button is pressed.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopPupDetalleSeguimientoEstudiante : PopupPage
    {
        public PopPupDetalleSeguimientoEstudiante()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PopAllAsync removes every open popup, not only this one.
        /// </summary>
        async void btn_cerrar_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
