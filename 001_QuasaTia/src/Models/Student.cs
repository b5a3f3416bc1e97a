/*
 * One student as listed for an employee, with career, housing and contact fields, an assignment
 * flag and the employee user name, plus derived name and photo fields.
 */
namespace QuasaTia.Models
{
    public class Student
    {
        public int? AnoCarrera { get; set; }
        public string AnoCarreraLetras { get; set; }
        public string Apellidos { get; set; }
        public string Clase { get; set; }
        public string CodigoCarrera { get; set; }
        public string CodigoEstudiante { get; set; }
        public string CorreoPersonal { get; set; }
        public string Cuarto { get; set; }
        public int? Edad { get; set; }
        public string Estudiante { get; set; }
        public string NombreCarrera { get; set; }
        public string Nombres { get; set; }
        public string PaisNacimiento { get; set; }
        public string Residencia { get; set; }
        public string Telefono { get; set; }
        public bool EstudianteAsignado { get; set; }
        public string Usuario_Emp { get; set; }

        /// <summary>
        /// Joins first names and surnames with a single space; a null part comes out empty.
        /// </summary>
        public string FullName
        {
            get { return string.Format("{0} {1}", Nombres, Apellidos); }
        }

        /// <summary>
        /// Appends the student code and ".jpg" to a fixed photo folder, whose address differs from
        /// the one in SeguimientoListadoEstudiante.FullLogo.
        /// </summary>
        public string FullLogo
        {
            get
            {
                return string.Format("https://empleados.escuela.example/DesktopModules/Upload/fotosestudiantes/{0}",
                                    CodigoEstudiante + ".jpg");
            }
        }
    }
}
