/*
 * Copies a whole stream into memory and returns everything it holds as one byte array.
 */
using System.IO;

namespace QuasaTia.Classes
{
    public class FilesHelper
    {
        public static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
