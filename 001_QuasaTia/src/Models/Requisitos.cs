/*
 * Flat record of one student's enrollment requirements: identity, career, age, housing and contact
 * data, a set of display strings ending in _Est_D, and one string field for each office or item,
 * such as DAE, Admisiones, Clinica, Comedor, Tesoreria, Compras, Fotografia, Huella, IT,
 * Lavanderia and Seguro.
 */
namespace QuasaTia.Models
{
    public class Requisitos
    {
        public string CodigoEstudiante { get; set; }
        public string Codigo_Est_D { get; set; }
        public string Nombre_Est_D { get; set; }
        public string Carrera_Est_D { get; set; }
        public string Pais_Est_D { get; set; }
        public string Edad_Est_D { get; set; }
        public string Residencia_Est_D { get; set; }
        public string Cuarto_Est_D { get; set; }
        public string Grupo_Est_D { get; set; }
        public string Seccion_Est_D { get; set; }
        public string CodigoCarrera { get; set; }
        public string NombreCarrera { get; set; }
        public string Residencia { get; set; }
        public int? Edad { get; set; }
        public string DAE { get; set; }
        public string Admisiones { get; set; }
        public int? AnoCarrera { get; set; }
        public string AnoCarreraLetras { get; set; }
        public string Apellidos { get; set; }
        public string Clase { get; set; }
        public string Clinica { get; set; }
        public string PaisNacimiento { get; set; }
        public string Comedor { get; set; }
        public string Telefono { get; set; }
        public string Tesoreria { get; set; }
        public string Compras { get; set; }
        public string CorreoPersonal { get; set; }
        public string Cuarto { get; set; }
        public string Estudiante { get; set; }
        public string Fotografia { get; set; }
        public string Huella { get; set; }
        public string IT { get; set; }
        public string Lavanderia { get; set; }
        public string Nombres { get; set; }
        public string Seguro { get; set; }
        public string GrupoAH { get; set; }
        public string Seccion { get; set; }
        public string Ranking { get; set; }

        /// <summary>
        /// Joins first names and surnames with one space; a null part comes out empty, so with only
        /// Apellidos set the result starts with a space.
        /// </summary>
        public string FullNameEncabezado
        {
            get { return string.Format("{0} {1}", Nombres, Apellidos); }
        }
    }
}
