/*
 * Data holder for one enrollment requirement: completed, pending and total counts as text, plus a
 * picture chosen by its code.
 */
namespace QuasaTia.Models
{
    public class NewProcesoMatriculaMobile
    {
        public int Codigo { get; set; }
        public string Requisito { get; set; }
        public string Restante { get; set; }
        public string Completadas { get; set; }
        public string Total { get; set; }
        public string Clase { get; set; }

        /// <summary>
        /// Adds a label to the stored text. PRestante and PTotal do the same for their fields.
        /// </summary>
        public string PCompletadas
        {
            get
            {
                return string.Format("Completados: {0}",
                                  Completadas);
            }
        }

        public string PRestante
        {
            get
            {
                return string.Format("Pendientes: {0}",
                                  Restante);
            }
        }

        public string PTotal
        {
            get
            {
                return string.Format("Total: {0}",
                                  Total);
            }
        }

        /// <summary>
        /// Picks the picture by Codigo: 3 ends in "3.png" under the fixed base path.
        /// </summary>
        public string Foto
        {
            get
            {
                return string.Format("https://mobile.campus.example/imagenesapp/procesoMatricula/{0}.png", Codigo);
            }
        }
    }
}
