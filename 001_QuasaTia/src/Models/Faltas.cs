/*
 * Data holder for one disciplinary action of a student, with date, count, total, an alert color
 * and display texts.
 */
using System;
using Xamarin.Forms;

namespace QuasaTia.Models
{
    public class Faltas
    {
        public string CodigoEstudiante { get; set; }
        public string TipoAccion { get; set; }
        public string DescripcionTipoAccion { get; set; }
        public DateTime? FechaAccion { get; set; }
        public int? Cant { get; set; }
        public int? Total { get; set; }
        public Color AlertColor { get; set; }
        /// <summary>
        /// Short date in the current culture. A null FechaAccion throws through .Value.
        /// </summary>
        public string fechaA
        {
            get
            {
                return string.Format("{0:d}", FechaAccion.Value);
            }

        }
        /// <summary>
        /// A null Cant prints as an empty number after the label.
        /// </summary>
        public string Cantidad
        {
            get { return string.Format("Cantida: {0}", Cant); }
        }

        public string Descripcion
        {
            get { return string.Format("{0}", DescripcionTipoAccion); }
        }


    }
}
