using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class EvaluacionPorModuloTRItemViewModel : DetalleCalificacionesTrabRut
    {
        public EvaluacionPorModuloTRItemViewModel() 
        {
        }
    }
}
