using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuasaTia.Services
{
    public class DialogService
    {
        public async Task ShowMessage(string title, string message)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, "Aceptar");
        }
    }
}
