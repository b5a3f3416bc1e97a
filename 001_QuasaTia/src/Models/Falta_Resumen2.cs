/*
 * Data holder for a student's absence counts: total, current year and current period, each with a
 * label text that shows 0 when the count is null.
 */
using System;

namespace QuasaTia.Models
{
    public class Falta_Resumen2
    {
        public string CodigoEstudiante { get; set; }
        public int? Total { get; set; }
        public int? FaltaAnoActual { get; set; }
        public int? FaltaPeriodoActual { get; set; }
        public int? AnoCarrera { get; set; }

        /// <summary>
        /// ToString on a null int? gives empty text, which IsNullOrEmpty catches. Null prints 0,
        /// and 4 prints 4.
        /// </summary>
        public string FaltaAnoAct
        {
            get
            {
                if (String.IsNullOrEmpty(FaltaAnoActual.ToString()))
                {
                    return string.Format("Faltas  año actual: {0}",
                                    0);
                }
                else
                return string.Format("Faltas  año actual: {0}",
                                    FaltaAnoActual);
            }
        }

        /// <summary>
        /// Same null-to-0 rule as FaltaAnoAct, for FaltaPeriodoActual. The label text in the two
        /// branches is not identical.
        /// </summary>
        public string FaltaPeriodoAct
        {
            get
            {
                if (String.IsNullOrEmpty(FaltaPeriodoActual.ToString()))
                {
                    return string.Format("Faltas  periodo actual: {0}",
                                    0);
                }
                else
                return string.Format("Faltas  período actual: {0}",
                                    FaltaPeriodoActual);
            }
        }

        /// <summary>
        /// Same null-to-0 rule, for Total.
        /// </summary>
        public string FaltaTotal
        {
            get
            {
                if (String.IsNullOrEmpty(Total.ToString()))
                {
                    return string.Format("Faltas totales: {0}",
                                    0);
                }
                else
                return string.Format("Faltas totales: {0}",
                                    Total);
            }
        }
    }
}
