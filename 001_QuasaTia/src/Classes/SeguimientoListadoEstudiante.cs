/*
 * Flat record for one student in a tracking list, with personal, career, housing, ranking and
 * contact fields, plus a derived photo address.
 */
namespace QuasaTia.Classes
{
    public class SeguimientoListadoEstudiante
    {
        public string CodigoEstudiante { get; set; }
        public string Nombre { get; set; }
        public string Apellidos { get; set; }
        public string Estudiante { get; set; }
        public int? AnoCarrera { get; set; }
        public string AnoCarreraLetras { get; set; }
        public string CodigoCarrera { get; set; }
        public string NombreCarrera { get; set; }
        public string Clase { get; set; }
        public int? Edad { get; set; }
        public string Ranking { get; set; }
        public string PaisNacimiento { get; set; }
        public string Telefono { get; set; }
        public string CorreoPersonal { get; set; }
        public string Residencia { get; set; }
        public string Cuarto { get; set; }
        public string CampoAdicionales { get; set; }

        /// <summary>
        /// Appends the student code plus ".jpg" to a fixed folder path; a null code leaves the file
        /// name as just ".jpg", because null concatenates as empty.
        /// </summary>
        public string FullLogo
        {
            get
            {
                return string.Format(
                    "https://empleados.example/DesktopModules/Upload/fotosestudiantes/{0}", CodigoEstudiante + ".jpg");
            }
        }
    }
}
