/*
 * Data holder for a student's daily routine-work marks in a module, with the daily grade, total
 * average and day count.
 */
using System;

namespace QuasaTia.Models
{
    public class EvaluacionPorModuloTR
    {
        public DateTime? FechaNota { get; set; }
        public string CodigoEstudiante { get; set; }
        public string Nombre { get; set; }
        public int? HS { get; set; }
        public int? HE { get; set; }
        public int? CSI { get; set; }
        public int? TTF { get; set; }
        public int? AP { get; set; }
        public decimal NotaDiaria { get; set; }
        public decimal? Promedio_Total { get; set; }
        public int? CantidadDias { get; set; }

        /// <summary>
        /// Short date in the current culture. A null FechaNota throws through .Value.
        /// </summary>
        public string fechaAH
        {
            get
            {
                return string.Format("{0:d}", FechaNota.Value);
            }

        }

        /// <summary>
        /// Weights the total average by 0.70: 80 gives 56. A null Promedio_Total becomes empty
        /// text, and double.Parse then throws.
        /// </summary>
        public double TotalPonderado
        {
            get
            {
                return double.Parse(Promedio_Total.ToString()) * .70;
            }
        }
    }
}
