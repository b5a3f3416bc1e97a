/*
 * Builds a registration form layout in code: a stack holding a centered title, a one-unit
 * separator and a content presenter. Colors are bound as dynamic resources so they follow later
 * resource changes, while the title font is resolved once through a page-then-application resource
 * lookup.
 */
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuasaTia.Views.FormsRegistro
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BusinessRegistrationFormPage : ContentPage
	{
		public BusinessRegistrationFormPage()
		{
			InitializeComponent();
		}

        private Xamarin.Forms.View LoadFormTemplate()
        {
            var layout = new StackLayout
            {
                Spacing = 0
            };
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            var title = new Label
            {
                Text = "Business Registration Form",
                FontFamily = FindStaticResource("Montserrat-Medium") as string,
                FontSize = 16,
                Margin = new Thickness(0, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            title.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            layout.Children.Add(title);

            var separator = new BoxView
            {
                HeightRequest = 1
            };
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
            layout.Children.Add(separator);

            // The presenter is the slot where a templated parent's content is shown.
            layout.Children.Add(new ContentPresenter());

            return layout;
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page-level key overrides
        /// an application-wide one; null means neither dictionary has it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
	}
}
