/*
 * Row view model that adds nothing to ConsultaIncapacidad.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class ClinicaStudentIncapacidadItemViewModel : ConsultaIncapacidad
    {
        public ClinicaStudentIncapacidadItemViewModel()
        {

        }
    }
}
