/*
 * Plain data holder for a medical leave tied to a consultation code: its date range, hour texts,
 * who indicated it, and an alert color.
 */
using System;
using Xamarin.Forms;

namespace QuasaTia.Models
{
    public class ConsultaIncapacidad
    {
        public string cns_codigo { get; set; }
        public DateTime rep_fdesde { get; set; }
        public DateTime rep_fhasta { get; set; }
        public string rep_hdesde { get; set; }
        public string rep_hhasta { get; set; }
        public string rep_indicado_por_medico { get; set; }
        public Color AlertColor { get; set; }
    }
}
