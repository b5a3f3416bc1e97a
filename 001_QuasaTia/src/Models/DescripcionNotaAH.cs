/*
 * Data holder for a module note. FullDESC joins Nota and Descripcion as "Nota - Descripcion".
 */
namespace QuasaTia.Models
{
    public class DescripcionNotaAH
    {
        public string CodigoModulo { get; set; }
        public string Descripcion { get; set; }
        public string Nota { get; set; }
        public string FullDESC { get { return string.Format("{0} - {1}", Nota, Descripcion); } }
    }
}
