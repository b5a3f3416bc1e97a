/*
 * Data holder for a student's final module result, built from the strategy-evaluation average and
 * the routine-work average, with texts for display.
 */
namespace QuasaTia.Models
{
    public class NotaFinalModuloAH
    {
        public int? IdNotaQuiz { get; set; }
        public string CodigoModulo { get; set; }
        public string CodigoEstudiante { get; set; }
        public string Nombre { get; set; }
        public decimal? PromedioEV { get; set; }
        public int? CantidadEV { get; set; }
        public decimal? PromedioTR { get; set; }
        public int? CantidadDiasTR { get; set; }



        /// <summary>
        /// Adds both averages, treating null as 0, after converting to double: 25.5 and 60 give "
        /// 85.50", and 25.5 with a null PromedioTR gives " 25.50".
        /// </summary>
        public string NotaFinal
        {
            get
            {
                return string.Format("{0: 0.00}", (double)(PromedioEV ?? 0) + (double)(PromedioTR ?? 0));
            }
        }

        /// <summary>
        /// Unlike NotaFinal, null prints as empty text here, not 0. PromedioTRJ works the same way.
        /// </summary>
        public string PromedioEVJ
        {
            get
            {
                return string.Format("{0: 0.00}", PromedioEV);
            }
        }

        public string PromedioTRJ
        {
            get
            {
                return string.Format("{0: 0.00}", PromedioTR);
            }
        }
    }
}
