/*
 * Request body carrying a state, a year, a career code and a user name.
 */
namespace QuasaTia.Models
{
    public class CarreraAnios
    {
        public string estado { get; set; }
        public string anio { get; set; }
        public string codigo_Carrera { get; set; }
        public string username { get; set; }
    }
}
