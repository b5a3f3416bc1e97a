/*
 * Keeps the current user's rule names in shared static state; a rule matches only after trimming
 * the stored entries, and an unset list matches nothing.
 */
using System.Linq;

namespace QuasaTia.Classes
{
    public static class Permisos
    {
        public static string[] Reglasusuario { get; set; }

        public static bool TieneRegla(string regla)
        {
            return Reglasusuario != null && Reglasusuario.Any(r => r.Trim() == regla);
        }
    }
}
