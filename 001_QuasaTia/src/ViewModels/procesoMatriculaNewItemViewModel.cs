/*
 * Item view model that inherits the new enrollment-process model without additions.
 */
namespace QuasaTia.ViewModels
{
    public class procesoMatriculaNewItemViewModel : Models.ProcesoMatriculaNew
    {
        public procesoMatriculaNewItemViewModel()
        {
        }
    }
}
