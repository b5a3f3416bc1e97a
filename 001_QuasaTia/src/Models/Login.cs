/*
 * Stored login record for the SQLite library, keyed by user code.
 */
using SQLite;

namespace QuasaTia.Models
{
    public class Login
    {
        /// <summary>
        /// PrimaryKey makes Cod_Usu unique in the SQLite table, so only one row exists per user
        /// code.
        /// </summary>
        [PrimaryKey]
        public string Cod_Usu { get; set; }
        public string Pass_usu { get; set; }

        /// <summary>
        /// Shows the user code, for example when the object is displayed in a list.
        /// </summary>
        public override string ToString()
        {
            return this.Cod_Usu;
        }
    }
}
