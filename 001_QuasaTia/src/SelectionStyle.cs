/*
 * Data grid style with a white header and black header text, green selected rows with white text,
 * and light green alternating rows.
 */
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;

namespace QuasaTia
{
    /// <summary>
    /// Only these five colors are overridden; the grid's other colors come from the base
    /// DataGridStyle.
    /// </summary>
    class SelectionStyle : DataGridStyle
    {
        public override Xamarin.Forms.Color GetHeaderBackgroundColor()
        {
            return Color.FromRgb(255,255,255);
        }
        public override Xamarin.Forms.Color GetHeaderForegroundColor()
        {
            return Color.FromHex("000000");
        }
        
        public override Color GetSelectionBackgroundColor()
        {
            return Color.FromHex("#01BC74");
        }
        public override Xamarin.Forms.Color GetSelectionForegroundColor()
        {
            return Color.White;
        }
        public override Xamarin.Forms.Color GetAlternatingRowBackgroundColor()
        {
            return Color.FromHex("#ABEBC6");
        }
    }
}
