/*
 * Plain data holder for a card: title, owner and an alert color from Xamarin.Forms.
 */
using Xamarin.Forms;

namespace QuasaTia.Models
{
    public class CardDataModel 
    {
        public string Title { get; set; }
        public string Owner { get; set; }
        public Color AlertColor { get; set; }
    }
}
