/*
 * Plain data holder for a student listing entry with names, email and an image location.
 */
namespace QuasaTia.Models
{
    public class ListadoEstudiantesFoto
    {
        public string CodigoEstudiante { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string EmailEAP { get; set; }
        public string ImageUrl { get; set; }
    }
}
