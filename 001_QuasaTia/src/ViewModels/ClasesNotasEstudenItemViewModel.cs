/*
 * Row view model that adds nothing to NotasAsignaturas.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class ClasesNotasEstudenItemViewModel : NotasAsignaturas
    {
        public ClasesNotasEstudenItemViewModel()
        {

        }
    }
}
