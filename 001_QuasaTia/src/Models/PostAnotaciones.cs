/*
 * Request body posting an annotation with its header text, the author's user name and the student
 * code.
 */
namespace QuasaTia.Models
{
    public class PostAnotaciones
    {
        public string i_Usuario { get; set; }
        public string i_Anotacion { get; set; }
        public string i_Encabezado { get; set; }
        public string i_CodigoEstudiante { get; set; }
    }
}
