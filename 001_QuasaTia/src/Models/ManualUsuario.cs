/*
 * Plain data holder for an area and its state.
 */
namespace QuasaTia.Models
{
    public class ManualUsuario
    {
        public string Area { get; set; }
        public string Estado { get; set; }
    }
}
