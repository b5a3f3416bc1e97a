/*
 * Data holder for one graded activity in the academic history, with a color for the grade.
 */
using Xamarin.Forms;

namespace QuasaTia.Models
{
    public class HistorialList
    {
        public int Ano { get; set; }
        public string CodigoActividadAcademica { get; set; }
        public int? Clase { get; set; }
        public int Periodo { get; set; }
        public decimal? Calificacion { get; set; }
        public string TipoActividadAcademica { get; set; }
        public decimal? Creditos { get; set; }
        public string DescripcionActividad { get; set; }
        public string DescripcionActividadIngles { get; set; }
        public decimal? CreditosSum { get; set; }

        /// <summary>
        /// Grades below 60 show in red, and 60 or more in black: 59.9 gives Red and 60 gives Black.
        /// A null Calificacion fails the comparison and gives Black.
        /// </summary>
        public Color AlertColorCalif
        {
            get
            {
                var IndC = 60;
                if (Calificacion < IndC)
                {
                    return Color.Red;
                }
                else
                    return Color.Black;
            }
        }
    }
}
