/*
 * An empty item view model with only a parameterless constructor and no members.
 */
namespace QuasaTia.ViewModels
{
    public class ModulosAHStudentItemViewModel
    {
        public ModulosAHStudentItemViewModel()
        {
        }
    }
}
