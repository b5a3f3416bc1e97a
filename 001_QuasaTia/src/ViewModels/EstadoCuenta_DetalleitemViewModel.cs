/*
 * Exposes the EstadoCuenta_Detalle model as an item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class EstadoCuenta_DetalleitemViewModel : EstadoCuenta_Detalle
    {
        public EstadoCuenta_DetalleitemViewModel() 
        {
        }
    }
}
