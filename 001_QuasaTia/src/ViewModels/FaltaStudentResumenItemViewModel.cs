/*
 * Exposes the Falta_Resumen model as an item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class FaltaStudentResumenItemViewModel : Falta_Resumen
    {
        public FaltaStudentResumenItemViewModel() 
        { 
        }
    }
}
