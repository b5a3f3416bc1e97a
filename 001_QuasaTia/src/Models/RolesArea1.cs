/*
 * Role entry with optional code, name, description, state and an assigned flag, without a user
 * field.
 */
namespace QuasaTia.Models
{
    public class RolesArea1
    {
        public int? Cod_Rol { get; set; }
        public string Nombre_Rol { get; set; }
        public string Descripcion_Rol { get; set; }
        public string Estado_Rol { get; set; }
        public bool RolAsignado { get; set; }
    }
}
