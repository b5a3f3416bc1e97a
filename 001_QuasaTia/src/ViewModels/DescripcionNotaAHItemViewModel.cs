/*
 * Exposes the DescripcionNotaAH model as an item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class DescripcionNotaAHItemViewModel : DescripcionNotaAH
    {
        public DescripcionNotaAHItemViewModel() 
        { 


        }
    }
}
