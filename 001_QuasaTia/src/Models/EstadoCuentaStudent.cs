/*
 * Data holder for one account line of a student's statement: debit, credit, opening balance and
 * balance.
 */
namespace QuasaTia.Models
{
    public class EstadoCuentaStudent
    {
        public string Cuenta { get; set; }
        public string nom_nombre { get; set; }
        public decimal? dpr_debdol { get; set; }
        public decimal? dpr_credol { get; set; }
        public decimal? SaldoInicial { get; set; }
        public decimal? Saldo { get; set; }
        /// <summary>
        /// Each Dec property uses the " 0.00" format: 15.5 gives " 15.50", and null gives empty
        /// text.
        /// </summary>
        public string dpr_debdolDec { get { return string.Format("{0: 0.00}", dpr_debdol); } }
        public string dpr_credolDec { get { return string.Format("{0: 0.00}", dpr_credol); } }
        public string SaldoInicialDec { get { return string.Format("{0: 0.00}", SaldoInicial); } }
        public string SaldoDec { get { return string.Format("{0: 0.00}", Saldo); } }

    }
}
