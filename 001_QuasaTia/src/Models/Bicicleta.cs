/*
 * Plain data holder for a student's registered bicycle. FullBicicleta turns the main fields into
 * one display text; the other members are stored as given.
 */
using System;

namespace QuasaTia.Models
{
    public class Bicicleta
    {
        public int? CodigoEstudiante { get; set; }
        public string Estudiante { get; set; }
        public string Tipo { get; set; }
        public string NumeroRegistro { get; set; }
        public string Marca { get; set; }
        public string Color { get; set; }
        public string Serie { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public string Observaciones { get; set; }
        public string Seccion { get; set; }
        public string Estado { get; set; }
        public DateTime? Fecha { get; set; }
        /// <summary>
        /// Puts a blank line between fields. A null string or null FechaRegistro prints as empty
        /// text, and a date prints in the current culture's default date-and-time form.
        /// </summary>
        public string FullBicicleta
        {
            get
            {
                return string.Format("Marca: {0}\n\nColor: {1}\n\nSerie: {2} \n\nNum. Registro: {3}\n\nFecha Registro: {4} ",
                                    Marca,
                                    Color,
                                    Serie,
                                    NumeroRegistro,
                                    FechaRegistro);
            }
        }
    }
}
