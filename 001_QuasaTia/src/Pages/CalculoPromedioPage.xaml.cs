/*
 * Builds the tabbed page from its compiled XAML and handles a data grid's cell-style query, giving
 * cells in column index 2 one of three background colors by numeric band, with white text.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalculoPromedioPage : TabbedPage, INotifyPropertyChanged
    {
        public CalculoPromedioPage()
        {
            InitializeComponent();
        }

        private void dataGrid_QueryCellStyle(object sender, Syncfusion.SfDataGrid.XForms.QueryCellStyleEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                var cell = e.CellValue;

                // Bands are at most 74, above 74 and below 90, and 90 or more; for example, 74.5
                // takes the middle color. A null value converts to 0 and lands in the first band.
                if (Convert.ToDouble(cell) <= 74)
                {
                    e.Style.BackgroundColor = Color.FromHex("#F1948A");
                    e.Style.ForegroundColor = Color.White;
                }
                if (Convert.ToDouble(cell) > 74 && Convert.ToDouble(cell) < 90)
                {
                    e.Style.BackgroundColor = Color.FromHex("#F7DC6F");
                    e.Style.ForegroundColor = Color.White;
                }
                if (Convert.ToDouble(cell) >= 90)
                {
                    e.Style.BackgroundColor = Color.FromHex("#58D68D");
                    e.Style.ForegroundColor = Color.White;
                }
            }
            // Set for every queried cell, including cells outside column index 2.
            e.Handled = true;
        }

        private void btn_regresar_Clicked(object sender, EventArgs e)
        {

        }
    }
}
