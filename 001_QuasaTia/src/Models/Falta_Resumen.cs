/*
 * Data holder for a yearly absence summary, with two ways to print the year and its total.
 */
using System;

namespace QuasaTia.Models
{
    public class Falta_Resumen
    {
        public int? Ano { get; set; }
        public int? TotalAno { get; set; }
        public int? TotalFalta { get; set; }
        public int? FaltaAnoActual { get; set; }
        public int? FaltaPeriodoActual { get; set; }

        /// <summary>
        /// Prints null values as empty text. For example, Ano 2 with TotalAno 5 gives " Año:      2
        /// 5".
        /// </summary>
        public string FaltaAno1
        {
            get
            {
                return string.Format(" Año:      {0}  {1}",
                                    Ano, TotalAno);
            }
        }

        /// <summary>
        /// A null int? gives empty text from ToString, so this checks for null. If either value is
        /// null, both print as 0. For example, Ano 3 with TotalAno null gives " Año:      0  0".
        /// </summary>
        public string FaltaAno
        {
            get
            {
                if (String.IsNullOrEmpty(TotalAno.ToString()) || String.IsNullOrEmpty(Ano.ToString()))
                {
                    return string.Format(" Año:      {0}  {1}",
                                    0, 0);
                }
                else
                return string.Format(" Año:      {0}  {1}",
                                    Ano, TotalAno);
            }
        }

    }
}
