/*
 * Plain data holder pairing a career code and name with a user.
 */
namespace QuasaTia.Models
{
    public class CarrerasSelbenia
    {
        public string CodigoCarrera { get; set; }
        public string NombreCarrera { get; set; }
        public string Usuario { get; set; }
    }
}
