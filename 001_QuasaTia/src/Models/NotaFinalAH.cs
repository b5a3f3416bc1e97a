/*
 * Plain data holder for routine-work, strategy-evaluation and total scores of a module.
 */
namespace QuasaTia.Models
{
    public class NotaFinalAH
    {
        public decimal? TrabajoRutinario { get; set; }
        public decimal? EvaluacionEstrategica { get; set; }
        public decimal? TotalAH { get; set; }
    }
}
