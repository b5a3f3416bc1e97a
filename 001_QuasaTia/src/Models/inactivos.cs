/*
 * Request body with a state and a user name.
 */
namespace QuasaTia.Models
{
    public class inactivos
    {
        public string estado { get; set; }
        public string username { get; set; }
    }
}
