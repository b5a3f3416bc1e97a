/*
 * Item view model that inherits the final module grade model unchanged.
 */
namespace QuasaTia.ViewModels
{
    public class NotaFinalModuloAHItemViewModel : Models.NotaFinalModuloAH
    {
        public NotaFinalModuloAHItemViewModel()
        {
        }
    }
}
