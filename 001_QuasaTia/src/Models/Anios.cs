/*
 * Plain data holder for one career year: its number, its text form, an assigned flag, the career
 * code and a user.
 */
namespace QuasaTia.Models
{
    public class Anios
    {
        public int? AnoCarrera { get; set; }
        public string AnoCarreraLetras { get; set; }
        public bool AnioAsiganado { get; set; }
        public string CodigoCarrera { get; set; }
        public string usuarioEmp { get; set; }
    }
}
