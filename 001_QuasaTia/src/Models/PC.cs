/*
 * One registered computer of a student, copied into item view models by
 * Complementos_StudenViewModel.
 */
namespace QuasaTia.Models
{
    public class PC
    {
        public string CodigoEstudiante { get; set; }
        public string Email { get; set; }
        public string NombreComputadora { get; set; }
        public string ServiceTag { get; set; }
        public string Cargador { get; set; }
        public string UsuarioRed { get; set; }
    }
}
