/*
 * Data holder for one student's routine-work score on a day of a module. It has ten integer slots
 * N1 to N10 and eight flags V1 to V8. It also provides text forms of the date and the daily score.
 */
using System;

namespace QuasaTia.Models
{
    public class DetalleCalificacionesTrabRut
    {
        public string CodigoModulo { get; set; }
        public int? Grupo { get; set; }
        public string SeccionCarrera { get; set; }
        public string CodigoEstudiante { get; set; }
        public string Asistencia { get; set; }
        public DateTime? FechaNota { get; set; }
        public decimal? TotalPorcDia { get; set; }
        public decimal? CalificacionXDia { get; set; }
        public int N1 { get; set; }
        public int N2 { get; set; }
        public int N3 { get; set; }
        public int N4 { get; set; }
        public int N5 { get; set; }
        public int N6 { get; set; }
        public int N7 { get; set; }
        public int N8 { get; set; }
        public int N9 { get; set; }
        public int N10 { get; set; }

        /// <summary>
        /// Always prints day/month/year, whatever the culture's date order. The "/" still uses the
        /// culture's date separator. A null FechaNota throws through .Value.
        /// </summary>
        public string FechaNotaAH
        {
            get
            {
                return string.Format("{0}", FechaNota.Value.ToString("dd/MM/yyyy"));
            }
        }

        /// <summary>
        /// The " 0.00" format keeps its leading space: 8.5 gives " 8.50", and a null
        /// CalificacionXDia gives empty text.
        /// </summary>
        public string CalificacionxDiaAH
        {
            get
            {
                return string.Format("{0: 0.00}", CalificacionXDia);
            }
        }
        public bool V1 { get; set; }
        public bool V2 { get; set; }
        public bool V3 { get; set; }
        public bool V4 { get; set; }
        public bool V5 { get; set; }
        public bool V6 { get; set; }
        public bool V7 { get; set; }
        public bool V8 { get; set; }
    }
}
