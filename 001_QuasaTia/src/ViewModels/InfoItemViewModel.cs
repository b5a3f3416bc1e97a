using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    /// <summary>
    /// Adds nothing to Requisitos; an instance exposes only the inherited members.
    /// </summary>
    public class InfoItemViewModel : Requisitos
    {
        
    }
}
