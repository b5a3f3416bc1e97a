/*
 * Request body with a state, a building code and a user name.
 */
namespace QuasaTia.Models
{
    public class ResidenciasReques
    {
        public string estado { get; set; }
        public string codigoEdificio { get; set; }
        public string username { get; set; }
    }
}
