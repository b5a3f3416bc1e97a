/*
 * General data for one student: identity, career, country, age, housing, ranking, group and
 * section, an app installation marker, and identity documents such as passport, national ID,
 * residency number and birth record, all held as text except the optional age.
 */
namespace QuasaTia.Models
{
    public class SP_DatosGeneralesEstudiante
    {
        public string CodigoEstudiante { get; set; }
        public string Estudiante { get; set; }
        public string CodigoCarrera { get; set; }
        public string NombreCarrera { get; set; }
        public string NombrePais { get; set; }
        public int? edad_Est { get; set; }
        public string Residencia { get; set; }
        public string Cuarto { get; set; }
        public string Ranking { get; set; }
        public string GrupoAH { get; set; }
        public string Seccion { get; set; }
        public string InstalacionApp { get; set; }
        public string PasaporteNumero { get; set; }
        public string NumeroIdentidad { get; set; }
        public string NumeroResidencia { get; set; }
        public string RegistroNacimiento { get; set; }
    }
}
