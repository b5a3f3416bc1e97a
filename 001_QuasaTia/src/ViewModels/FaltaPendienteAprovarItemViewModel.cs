/*
 * Exposes the Faltas model as a pending-approval item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class FaltaPendienteAprovarItemViewModel : Faltas
    {
        public FaltaPendienteAprovarItemViewModel() 
        { 
        
        }
    }
}
