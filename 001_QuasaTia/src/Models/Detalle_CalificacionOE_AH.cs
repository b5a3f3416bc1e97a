/*
 * Data holder for one module grade and description.
 */
namespace QuasaTia.Models
{
    public class Detalle_CalificacionOE_AH
    {
        public string CodigoModulo { get; set; }
        public decimal? Nota { get; set; }
        public string Descripcion { get; set; }

        /// <summary>
        /// 9.5 gives " 9.50", with the leading space from the format. A null Nota gives empty text.
        /// </summary>
        public string NotaAH
        {
            get
            {
                return string.Format("{0: 0.00}", Nota);
            }
        }
    }
}
