/*
 * Data holder for one health-profile item of a student. Preserve(AllMembers = true) keeps all
 * members through Xamarin linking, even when they are reached only through bindings.
 */
using Xamarin.Forms.Internals;

namespace QuasaTia.Models
{
    [Preserve(AllMembers = true)]
    public class HealthProfile
    {
        public string CodigoEstudiante { get; set; }
        public string Detalle { get; set; }
        public string Imagen { get; set; }
        public string NombreItem { get; set; }
        public string Descripcion { get; set; }
        public string DescripcionLarga { get; set; }
        public string Estado { get; set; }
        public string OpcionDetalle { get; set; }
        public string NombreEstudiante { get; set; }

    }
}
