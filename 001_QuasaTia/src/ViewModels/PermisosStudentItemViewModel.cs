/*
 * Item view model that inherits the student permission model and adds no members.
 */
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class PermisosStudentItemViewModel : Models.Permisos_Student
    {
        public PermisosStudentItemViewModel()
        {
        }
    }
}
