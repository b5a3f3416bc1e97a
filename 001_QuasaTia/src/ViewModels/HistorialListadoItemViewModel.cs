/*
 * Reuses HistorialList unchanged as the item type for the bound class list.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class HistorialListadoItemViewModel : HistorialList
    {
       
    }
}
