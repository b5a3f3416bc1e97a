/*
 * Plain content page that only loads its XAML-defined layout.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace QuasaTia
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
