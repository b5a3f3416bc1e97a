/*
 * Plain data holder for a sanction category: key, name, description and state.
 */
namespace QuasaTia.Models
{
    public class CategoriaSanc
    {
        public int CodigoKey { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Estado { get; set; }
    }
}
