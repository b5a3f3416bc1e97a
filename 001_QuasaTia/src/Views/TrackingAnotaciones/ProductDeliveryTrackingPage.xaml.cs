/*
 * A page compiled from its XAML at build time, whose only behaviour is a back button that pops it
 * off the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Views.TrackingAnotaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDeliveryTrackingPage : ContentPage
    {
        public ProductDeliveryTrackingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is async void because event handlers must return void; awaiting PopAsync
        /// returns to the page underneath.
        /// </summary>
        private async void btn_regresar_Clicked(object sender, EventArgs e) => await Navigation.PopAsync();
    }
}
