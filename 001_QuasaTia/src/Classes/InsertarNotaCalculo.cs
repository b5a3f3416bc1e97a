/*
 * Holds an optional grade that links one activity code to one student code.
 */
namespace QuasaTia.Classes
{
    public class InsertarNotaCalculo
    {
        public string CodigoActividad { get; set; }
        public string CodigoEstudiante { get; set; }
        public decimal? nota { get; set; }
    }
}
