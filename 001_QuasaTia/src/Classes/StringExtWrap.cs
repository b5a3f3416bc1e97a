/*
 * Word-wraps text to a target width by splitting it on single spaces and putting either a space or
 * a newline between words.
 */
using System.Text;

namespace QuasaTia.Classes
{
    public static class StringExtWrap
    {
        public static string Wrap(string text, int width)
        {
            if (string.IsNullOrEmpty(text)) return text;
            var sb = new StringBuilder();
            var linea = 0;
            foreach (var palabra in text.Split(' '))
            {
                // A word that would push the line past width starts a new line instead of taking a
                // space, and a word longer than width stays whole: with width 5, "ab cdefgh"
                // becomes "ab\ncdefgh".
                if (linea > 0 && linea + 1 + palabra.Length > width)
                {
                    sb.Append('\n');
                    linea = 0;
                }
                else if (linea > 0)
                {
                    sb.Append(' ');
                    linea++;
                }
                sb.Append(palabra);
                linea += palabra.Length;
            }
            return sb.ToString();
        }
    }
}
