/*
 * Holds three optional decimal totals: accumulated credit, current credit and accumulated grade.
 */
namespace QuasaTia.Classes
{
    public class PromGlobal
    {
        public decimal? CreditoAcumulado { get; set; }
        public decimal? CreditoActual { get; set; }
        public decimal? NotaAcumulada { get; set; }
    }
}
