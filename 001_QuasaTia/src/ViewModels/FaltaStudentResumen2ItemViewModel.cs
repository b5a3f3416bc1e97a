/*
 * Exposes the Falta_Resumen2 model as an item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class FaltaStudentResumen2ItemViewModel : Falta_Resumen2
    {
        public FaltaStudentResumen2ItemViewModel() 
        {
        }
    }
}
