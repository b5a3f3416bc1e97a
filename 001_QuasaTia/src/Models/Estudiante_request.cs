/*
 * Request body with a state, a student code and a user name.
 */
namespace QuasaTia.Models
{
    public class Estudiante_request
    {
        public string estado { get; set; }
        public string codigoEstudiante { get; set; }
        public string username { get; set; }
    }
}
