/*
 * One annotation tracking entry for a student, with text, header, state, creator, creation date
 * and a completion percentage.
 */
using System;
using Syncfusion.XForms.ProgressBar;

namespace QuasaTia.Models
{
    public class TrackingAnotacionesEst
    {
        public string Anotacion { get; set; }
        public int CodigoAnotacion { get; set; }
        public string CodigoEstudiante { get; set; }
        public string Encabezado { get; set; }
        public string EstadoAnotacion { get; set; }
        public string Extra { get; set; }
        public DateTime? Fechacreacion { get; set; }
        public double Porcentaje { get; set; }
        public string UsuarioCrea { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Maps Porcentaje to a progress step: 100 or more is Completed, above 0 is InProgress, and
        /// 0 or below is NotStarted; for example, 40 gives InProgress.
        /// </summary>
        public StepStatus StepStatus => Porcentaje >= 100 ? StepStatus.Completed : Porcentaje > 0 ? StepStatus.InProgress : StepStatus.NotStarted;
    }
}
