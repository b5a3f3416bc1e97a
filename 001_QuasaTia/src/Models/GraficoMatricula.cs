/*
 * Plain data holder for three enrollment chart counts.
 */
namespace QuasaTia.Models
{
    public class GraficoMatricula
    {
        public int? Activos { get; set; }
        public int? ConfAA { get; set; }
        public int? Aeropuerto { get; set; }

    }
}
