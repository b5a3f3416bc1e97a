/*
 * Plain data holder for one academic activity: its code, subject, type and year, an assigned flag,
 * and the employee user it belongs to.
 */
namespace QuasaTia.Models
{
    public class Asignatura_Asignada
    {
        public string CodigoActividadAcademica { get; set; }
        public string Asignatura { get; set; }
        public string TipoActividadAcademica { get; set; }
        public int? Anio { get; set; }
        public bool AsignaturaAsignada { get; set; }
        public string Empleado_user { get; set; }
    }
}
