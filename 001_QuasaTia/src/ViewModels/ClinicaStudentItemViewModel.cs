/*
 * Row view model that adds nothing to ConsultasMedicas.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class ClinicaStudentItemViewModel : ConsultasMedicas
    {
        public ClinicaStudentItemViewModel()
        {

        }
    }
}
