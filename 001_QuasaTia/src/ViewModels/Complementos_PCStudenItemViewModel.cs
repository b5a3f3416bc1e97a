/*
 * Exposes the PC model as a list item view model without adding any members.
 */
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class Complementos_PCStudenItemViewModel : PC
    {
        public Complementos_PCStudenItemViewModel()
        {

        }
    }
}
