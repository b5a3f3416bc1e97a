/*
 * One student row in an enrollment-process list: code, names, class and an image string.
 */
namespace QuasaTia.Models
{
    public class ProcMatriculaCompletadosPendientes
    {
        public string CodigoEstudiante { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string Clase { get; set; }
        public string Image { get; set; }
    }
}
