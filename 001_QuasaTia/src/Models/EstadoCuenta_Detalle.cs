/*
 * Data holder for one movement in an account statement detail. It holds voucher parts, local and
 * dollar debit and credit amounts, opening balances, a date and company data. Vouncher and Fecha
 * build display text from these fields.
 */
using System;

namespace QuasaTia.Models
{
    public class EstadoCuenta_Detalle
    {
        public string Moneda { get; set; }
        public string est_carne { get; set; }
        public string cia_codigo { get; set; }
        public string est_nombre { get; set; }
        public string nom_codigo { get; set; }
        public string vou_year { get; set; }
        public string vou_mes { get; set; }
        public string vou_modulo { get; set; }
        public string vou_tipo { get; set; }
        public string vou_correlativo { get; set; }
        public string mon_codigo { get; set; }
        public string dpr_descripcion { get; set; }
        public decimal? dpr_deblem { get; set; }
        public decimal? dpr_crelem { get; set; }
        public decimal? dpr_debdol { get; set; }
        public decimal? dpr_credol { get; set; }
        public string tipo_cta { get; set; }
        public decimal? salinieql { get; set; }
        public decimal? salinieqd { get; set; }
        public DateTime? par_fecha { get; set; }
        public string Pai_nombre { get; set; }
        public string cia_razon { get; set; }
        public string dpr_docref { get; set; }

        /// <summary>
        /// Joins module, type and correlative with single spaces, for example "CXC FA 123". Null
        /// parts print as empty text.
        /// </summary>
        public string Vouncher
        {
            get
            {
                return string.Format("{0} {1} {2}", vou_modulo, vou_tipo, vou_correlativo);
            }
        }

        /// <summary>
        /// Always day/month/year, using the culture's date separator. A null par_fecha throws
        /// InvalidOperationException through .Value.
        /// </summary>
        public string Fecha
        {
            get
            {
                return string.Format("{0}", par_fecha.Value.ToString("dd/MM/yyyy"));
            }
        }
    }
}
