/*
 * One enrollment step with code, description, completion flag, optional order, requirement, image
 * URL, first letter and a circle colour.
 */
using System.Drawing;

namespace QuasaTia.Models
{
    public class ProcesoMatriculaNew
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public bool Estado { get; set; }
        public int? Orden { get; set; }
        public string RequisitoMatricula { get; set; }
        public string UrlImage { get; set; }
        /// <summary>
        /// This Color is System.Drawing.Color, not the Xamarin.Forms Color used by other models.
        /// </summary>
        public Color ColorRound { get; set; }
        public string PrimeraLetra { get; set; }
    }
}
