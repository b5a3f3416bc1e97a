/*
 * Row view model that adds nothing to CargosBecas.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class CargosBecasStudenItemViewModel : CargosBecas
    {
        public CargosBecasStudenItemViewModel()
        {

        }
    }
}
