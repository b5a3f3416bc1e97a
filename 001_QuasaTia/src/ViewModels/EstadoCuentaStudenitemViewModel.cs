/*
 * Exposes the EstadoCuentaStudent model as an item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class EstadoCuentaStudenitemViewModel : EstadoCuentaStudent 
    {
        public EstadoCuentaStudenitemViewModel()
        {
        }
    }
}
