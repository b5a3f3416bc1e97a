/*
 * One student exit permission with departure and return dates, status, exit type, transport
 * details, notes and a display colour.
 */
using System;

namespace QuasaTia.Models
{
    public class Permisos_Student
    {
        public string CodigoEstudiante { get; set; }
        public string Retorno { get; set; }
        public DateTime? FchaSalida { get; set; }
        public string Estado { get; set; }
        public string TipoSalida { get; set; }
        public DateTime? FchaRetorno { get; set; }
        public string Observaciones { get; set; }
        public string TipoTransporte { get; set; }
        public string Transporte { get; set; }
        public Xamarin.Forms.Color AlertColor { get; set; }
        /// <summary>
        /// Formats the departure date as day/month/year; a null date gives an empty string, and the
        /// slashes follow the current culture's date separator.
        /// </summary>
        public string FechaSal
        {
            get
            {
                return string.Format("{0:dd/MM/yyyy}", FchaSalida);
            }
        }
    }
}
