/*
 * Plain data holder for one student's class and grade, plus formatted texts for display.
 * ColorRound is a System.Drawing Color, not a Xamarin.Forms one.
 */
using System.Drawing;

namespace QuasaTia.Models
{
    public class Clases_Student
    {
        public string CodigoEstudiante { get; set; }
        public string CodigoActividadAcademica { get; set; }
        public string Asignatura { get; set; }
        public string TipoActividadAcademica { get; set; }
        public string TipoActividad { get; set; }
        public double? Nota { get; set; }
        public string FullNameStudent { get; set; }
        /// <summary>
        /// Appends a percent sign: a Nota of 92.5 gives "92.5 %", and a null Nota gives " %".
        /// </summary>
        public string NotaFinal
        {
            get
            {
                return string.Format("{0} %", Nota);
            }
        }
        /// <summary>
        /// Shows the activity code and subject on two lines. Null values print as empty text.
        /// </summary>
        public string FullDatosClases
        {
            get
            {
                return string.Format("Codigo Actividad: {0}\nAsignatura: {1} ",
                                    CodigoActividadAcademica,
                                    Asignatura);
            }
        }
        public string PrimeraLetra { get; set; }
        public Color ColorRound { get; set; }

    }
}
