/*
 * Upload payload with two images as byte arrays, a code, and one path string for each image.
 */
namespace QuasaTia.Models
{
    public class TomaFotografiaPM
    {
        public byte[] ImageArray { get; set; }
        public string i_Codigo { get; set; }
        public byte[] ImageArrayDoc { get; set; }
        public string i_RutaImage { get; set; }
        public string i_RutaImageDoc { get; set; }
    }
}
