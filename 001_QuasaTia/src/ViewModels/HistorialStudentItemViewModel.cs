/*
 * Reuses HistorialAcademico unchanged as the item type for per-term averages.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class HistorialStudentItemViewModel : HistorialAcademico
    {
    }
}
