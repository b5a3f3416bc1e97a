using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class EvaluacionEstrategiaAHItemViewModel : Detalle_CalificacionOE_AH
    {
        public EvaluacionEstrategiaAHItemViewModel() 
        {
        }
    }
}
