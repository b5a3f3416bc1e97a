/*
 * Shows alert dialogs on the current main page. For a save request, it undoes a local change and
 * reports the server's message when the awaited response is not successful.
 */
using System;
using System.Threading.Tasks;
using QuasaTia.Classes;
using Xamarin.Forms;

namespace QuasaTia.Services
{
    public class DialogService
    {
        public async Task ShowMessage(string title, string message)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, "Aceptar");
        }

        public async void ComprobarGuardado(Task<Response> peticion, Action deshacer)
        {
            var response = await peticion;
            if (!response.IsSuccess)
            {
                deshacer();
                await ShowMessage("Error", response.Message);
            }
        }
    }
}
