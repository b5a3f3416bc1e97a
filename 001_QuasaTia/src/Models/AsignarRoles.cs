/*
 * Plain data holder for one role assignment: state, role code, user name, creating and modifying
 * users, and area.
 */
namespace QuasaTia.Models
{
    public class AsignarRoles
    {
        public int estado { get; set; }
        public int? Codrol { get; set; }
        public string Username { get; set; }
        public string Usucrea { get; set; }
        public string Usumodifica { get; set; }
        public string Area { get; set; }
    }
}
