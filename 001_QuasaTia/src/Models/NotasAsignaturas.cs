/*
 * Adds nothing to Clases_Student; it only gives that shape its own type name.
 */
namespace QuasaTia.Models
{
    public class NotasAsignaturas : Clases_Student
    {
    }
}
