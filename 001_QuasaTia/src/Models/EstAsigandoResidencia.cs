/*
 * Plain data holder linking a student code and name to a dormitory.
 */
namespace QuasaTia.Models
{
    public class EstAsigandoResidencia
    {
        public string CodigoEstudiante { get; set; }
        public string Nombre { get; set; }
        public string Dormitorio { get; set; }
    }
}
