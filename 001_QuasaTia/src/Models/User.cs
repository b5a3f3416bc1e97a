/*
 * Stored record of the signed-in user in SQLite: identity fields, role code, the access token with
 * its type and expiry, the password and a remember-me flag.
 */
using System;

namespace QuasaTia.Models
{
    public class User
    {
        public string CodigoEmpleado { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        public string Nombres { get; set; }

        public string Apellidos { get; set; }

        public string DisplayName { get; set; }

        public string TokenId { get; set; }

        public string Cod_Rol { get; set; }

        public string AccessToken { get; set; }

        public string TokenType { get; set; }

        public DateTime TokenExpires { get; set; }

        public string Password { get; set; }

        public bool IsRemembered { get; set; }

        /// <summary>
        /// Display helper that joins first names and surnames with a single space.
        /// </summary>
        public string FullName
        {
            get { return string.Format("{0} {1}", Nombres, Apellidos); }
        }
    }
}
