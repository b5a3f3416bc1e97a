/*
 * Page code-behind where tapping opens the device's mail handler, addressed to whatever the email
 * element shows.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDatosEstudiantes : ContentPage
    {
        public MenuDatosEstudiantes()
        {
            InitializeComponent();
        }

        [Obsolete]
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Reads the text at tap time, so the address follows later changes to the element.
            Device.OpenUri(new Uri("mailto:" + email.Text));
        }
    }
}
