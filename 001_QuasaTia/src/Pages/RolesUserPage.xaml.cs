/*
 * Code-behind for a tabbed page compiled from XAML, whose tabs and layout come from its markup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace QuasaTia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RolesUserPage : TabbedPage
    {
        public RolesUserPage()
        {
            // Builds the controls declared in the paired XAML, so named elements stay null until
            // this call returns.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
