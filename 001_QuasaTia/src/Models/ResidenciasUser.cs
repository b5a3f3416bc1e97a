/*
 * One building for an employee user, with building and type codes, a name and whether it is
 * assigned.
 */
namespace QuasaTia.Models
{
    public class ResidenciasUser
    {
        public string CodigoEdificio { get; set; }
        public string CodigoTipoEdificio { get; set; }
        public string NombreEdificios { get; set; }
        public bool EdificioAsiganado { get; set; }
        public string UsuarioEmp { get; set; }
    }
}
