/*
 * Employee security record with user code, login and display names, email, role code and an image
 * field, all held as strings.
 */
namespace QuasaTia.Models
{
    public class Seguridad_Empleado
    {
        public string Cod_Usuario { get; set; }
        public string UserName { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string Cod_Rol { get; set; }
        public string FullImageEmpl { get; set; }
    }
}
