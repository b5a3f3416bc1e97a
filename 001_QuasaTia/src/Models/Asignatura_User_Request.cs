/*
 * Request body naming a subject code, a state value and a user name.
 */
namespace QuasaTia.Models
{
    public class Asignatura_User_Request
    {
        public string CodigoAsignatura { get; set; }
        public string estado { get; set; }
        public string username { get; set; }
    }
}
