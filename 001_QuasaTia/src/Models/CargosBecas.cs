/*
 * Plain data holder for one scholarship charge: year, student, sponsor, fund and amount.
 */
namespace QuasaTia.Models
{
    public class CargosBecas
    {
        public int? Ano { get; set; }
        public string CodigoEstudiante { get; set; }
        public string Total { get; set; }
        public string NombrePatrocinador { get; set; }
        public string DescripcionFondo { get; set; }
        public decimal? Monto { get; set; }
        /// <summary>
        /// The " 0.00" format keeps its leading space and two decimals: 1250.5 gives " 1250.50",
        /// and a null Monto gives empty text.
        /// </summary>
        public string MontoDec { get { return string.Format("{0: 0.00}", Monto); } }
    }
}
