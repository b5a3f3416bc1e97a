/*
 * Report payload carrying user, email, state, app and description text, an optional image as raw
 * bytes, and a related code.
 */
namespace QuasaTia.Models
{
    public class GestionErrorSug
    {
        public string username { get; set; }
        public string email { get; set; }
        public string estado { get; set; }
        public byte[] ImageArray { get; set; }
        public string app { get; set; }
        public string descripcion { get; set; }
        public string cod_Ges_Rec { get; set; }
    }
}
