/*
 * Exposes the Faltas model as a list item view model with no additions.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class FaltaStudentItemViewModel : Faltas
    {
        public FaltaStudentItemViewModel() 
        {
        }
    }
}
