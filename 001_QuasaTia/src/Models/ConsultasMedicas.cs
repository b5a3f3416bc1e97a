/*
 * Data holder for one medical consultation, with texts formatted for display. FullConsulta accepts
 * null values. fechaEnt, fechaSal and Medico need their source field to be set, or they throw.
 */
using System;
using Xamarin.Forms;

namespace QuasaTia.Models
{
    public class ConsultasMedicas
    {
        public string Tipo { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string cns_codigo { get; set; }
        public DateTime? Fecha { get; set; }
        public DateTime? FechaEntrada { get; set; }
        public DateTime? FechaSalida { get; set; }
        public TimeSpan? HoraEntrada { get; set; }
        public TimeSpan? HoraSalida { get; set; }
        public string CodigoMEdico { get; set; }
        public string NombreMedico { get; set; }
        public string Estado { get; set; }
        public string EstadoFull { get; set; }
        public Color AlertColor { get; set; }

        /// <summary>
        /// Lists consultation, entry, exit, doctor and state on separate lines. Null dates, times
        /// and strings print as empty text.
        /// </summary>
        public string FullConsulta
        {
            get
            {
                return string.Format("Codigo Consulta: {0}\nFecha Entrada: {1}\nHora Entrada: {2}\nFecha Salida: {3}\nHora Salida: {4}\nMedico: {5}\nEstado: {6} ",
                                    cns_codigo,
                                    FechaEntrada,
                                    HoraEntrada,
                                    FechaSalida,
                                    HoraSalida,
                                    NombreMedico,
                                    EstadoFull);
            }
        }

        /// <summary>
        /// Prints the date in the current culture's short date form. A null FechaEntrada throws
        /// InvalidOperationException through .Value.
        /// </summary>
        public string fechaEnt
        {
            get
            {
                return string.Format("Entrada:{0:d}", FechaEntrada.Value);
            }

        }

        /// <summary>
        /// Same as fechaEnt, for FechaSalida.
        /// </summary>
        public string fechaSal
        {
            get
            {
                return string.Format("Salida:{0:d}", FechaSalida.Value);
            }

        }

        /// <summary>
        /// NombreMedico.ToString() throws NullReferenceException when the name is null.
        /// </summary>
        public string Medico
        {
            get
            {
                return string.Format("{0}", NombreMedico.ToString());
            }

        }


    }
}
