/*
 * Code-behind for a Xamarin.Forms page that only builds its layout from XAML compiled ahead of
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TomaFotografiaPage : ContentPage
    {
        #region Constructores y metodos de la clase

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public TomaFotografiaPage()
        {
            // Loads the XAML-declared controls; they do not exist until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
