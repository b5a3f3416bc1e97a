/*
 * Item wrapper over the enrollment-process model that creates its own navigation and dialog
 * services when it is constructed.
 */
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class ProcMatriculaItemViewModel : Models.NewProcesoMatriculaMobile
    {
        private NavigationService navigationService;
        private DialogService dialogService;

        public ProcMatriculaItemViewModel()
        {
            navigationService = new NavigationService();
            dialogService = new DialogService();
        }

    }
}
