/*
 * Builds a resource dictionary in code. Named colors and icon glyphs come first, then styles for
 * pages, labels, entries, buttons, borders, gradients, pickers and combo boxes that refer to them.
 * StaticResource looks in this dictionary and then in Application.Current.Resources. Fonts such as
 * Montserrat-SemiBold must therefore already exist in the app resources when this dictionary is
 * constructed.
 */
using System.Collections.Generic;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using QuasaTia.Controls;

namespace QuasaTia.Views.FormsRegistro
{
    using View = Xamarin.Forms.View;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: colors read through StaticResource are added before the styles that use
        /// them, while DynamicResource values resolve later.
        /// </summary>
        private void InitializeComponent()
        {
            Add("EntryPlaceholderColor", Color.FromHex("#A0FFFFFF"));
            Add("BorderBackgroundColor", Color.FromHex("#20FFFFFF"));
            Add("GradientStartColor", Color.FromHex("#012E8B"));
            Add("GradientEndColor", Color.FromHex("#3F0041"));
            Add("GradientStart", Color.FromHex("#713D74"));
            Add("GradientEnd", Color.FromHex("#221E60"));
            Add("TwitterBlue", Color.FromHex("#55ACEE"));
            Add("Red", Color.FromHex("#DC4E41"));
            Add("FacebookBlue", Color.FromHex("#4267B2"));
            Add("LightGreen", Color.FromHex("#35C659"));
            Add("FacebookLogin", Color.FromHex("#3B5998"));

            Add("DropDownButtonIcon", "\uE70B");
            Add("AvatarIcon", "\uE723");
            Add("FaceBook", "\uE70F");
            Add("Google", "\uE74D");
            Add("Twitter", "\uE749");

            var contentPageStyle = new Style(typeof(ContentPage));
            contentPageStyle.Setters.Add(CreateSetter(Page.BackgroundImageSourceProperty, new OnPlatform<ImageSource>
            {
                Android = "LoginBackground.png",
                WinPhone = "LoginBackground.png"
            }));
            Add("ContentPageStyle", contentPageStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(CreateSetter(Label.TextColorProperty, new DynamicResource("Gray-White")));
            labelStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 14d));
            labelStyle.Setters.Add(CreateSetter(Label.LineHeightProperty, 1.25));
            Add("LabelStyle", labelStyle);

            var entryStyle = new Style(typeof(BorderlessEntry));
            entryStyle.Setters.Add(CreateSetter(Entry.PlaceholderColorProperty, StaticResource("EntryPlaceholderColor")));
            entryStyle.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, Color.Transparent));
            entryStyle.Setters.Add(CreateSetter(Entry.TextColorProperty, new DynamicResource("Gray-White")));
            entryStyle.Setters.Add(CreateSetter(Entry.FontSizeProperty, 16d));
            entryStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(15d, 0d)));
            entryStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 40d));
            entryStyle.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand));
            entryStyle.Setters.Add(CreateSetter(Entry.ReturnTypeProperty, ReturnType.Done));
            Add("EntryStyle", entryStyle);

            var buttonStartStop = new SfGradientStop { Offset = 0d };
            ((IDynamicResourceHandler)buttonStartStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            var buttonEndStop = new SfGradientStop { Offset = 1d };
            ((IDynamicResourceHandler)buttonEndStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");
            var buttonGradient = new SfLinearGradientBrush();
            buttonGradient.GradientStops.Add(buttonStartStop);
            buttonGradient.GradientStops.Add(buttonEndStop);

            var sfButtonStyle = new Style(typeof(SfButton));
            sfButtonStyle.Setters.Add(CreateSetter(SfButton.BackgroundGradientProperty, buttonGradient));
            sfButtonStyle.Setters.Add(CreateSetter(SfButton.TextColorProperty, new DynamicResource("Gray-White")));
            sfButtonStyle.Setters.Add(CreateSetter(SfButton.FontFamilyProperty, StaticResource("Montserrat-SemiBold")));
            sfButtonStyle.Setters.Add(CreateSetter(SfButton.BorderWidthProperty, 0d));
            sfButtonStyle.Setters.Add(CreateSetter(SfButton.FontSizeProperty, 16d));
            sfButtonStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 40d));
            sfButtonStyle.Setters.Add(CreateSetter(SfBorder.CornerRadiusProperty, new Thickness(20d)));
            sfButtonStyle.Setters.Add(CreateSetter(SfButton.VerticalTextAlignmentProperty, TextAlignment.Center));
            Add("SfButtonStyle", sfButtonStyle);

            var sfFlatButtonStyle = new Style(typeof(SfButton));
            sfFlatButtonStyle.Setters.Add(CreateSetter(SfButton.BackgroundColorProperty, Color.Transparent));
            sfFlatButtonStyle.Setters.Add(CreateSetter(SfButton.TextColorProperty, new DynamicResource("PrimaryColor")));
            sfFlatButtonStyle.Setters.Add(CreateSetter(SfButton.FontFamilyProperty, StaticResource("Montserrat-SemiBold")));
            sfFlatButtonStyle.Setters.Add(CreateSetter(SfButton.FontSizeProperty, 14d));
            sfFlatButtonStyle.Setters.Add(CreateSetter(SfButton.VerticalTextAlignmentProperty, TextAlignment.Center));
            Add("SfFlatButtonStyle", sfFlatButtonStyle);

            var sfBorderStyle = new Style(typeof(SfBorder));
            sfBorderStyle.Setters.Add(CreateSetter(SfBorder.BackgroundColorProperty, StaticResource("BorderBackgroundColor")));
            sfBorderStyle.Setters.Add(CreateSetter(SfBorder.BorderColorProperty, Color.Transparent));
            sfBorderStyle.Setters.Add(CreateSetter(SfBorder.CornerRadiusProperty, new Thickness(20d)));
            sfBorderStyle.Setters.Add(CreateSetter(SfBorder.BorderWidthProperty, 1d));
            Add("SfBorderStyle", sfBorderStyle);

            var gradientViewStyle = new Style(typeof(SfGradientView));
            gradientViewStyle.Setters.Add(CreateSetter(VisualElement.OpacityProperty, 0.82));
            gradientViewStyle.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand));
            gradientViewStyle.Setters.Add(CreateSetter(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand));
            gradientViewStyle.Setters.Add(CreateSetter(SfGradientView.BackgroundBrushProperty,
                CreateDiagonalBrush((Color)StaticResource("GradientEndColor"), (Color)StaticResource("GradientStartColor"))));
            Add("SfGradientViewStyle", gradientViewStyle);

            var gradientStyle = new Style(typeof(SfGradientView));
            gradientStyle.Setters.Add(CreateSetter(VisualElement.OpacityProperty, 1d));
            gradientStyle.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand));
            gradientStyle.Setters.Add(CreateSetter(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand));
            gradientStyle.Setters.Add(CreateSetter(SfGradientView.BackgroundBrushProperty,
                CreateDiagonalBrush((Color)StaticResource("GradientStart"), (Color)StaticResource("GradientEnd"))));
            Add("SfGradientStyle", gradientStyle);

            var headerLabelStyle = new Style(typeof(Label));
            headerLabelStyle.Setters.Add(CreateSetter(Label.FontFamilyProperty, StaticResource("Montserrat-Bold")));
            headerLabelStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, 14d));
            headerLabelStyle.Setters.Add(CreateSetter(Label.LineHeightProperty, 1.5));
            headerLabelStyle.Setters.Add(CreateSetter(Label.TextColorProperty, new DynamicResource("Gray-900")));
            Add("HeaderLabelStyle", headerLabelStyle);

            var formBorderStyle = new Style(typeof(SfBorder));
            formBorderStyle.Setters.Add(CreateSetter(SfBorder.BorderColorProperty, new DynamicResource("Gray-300")));
            formBorderStyle.Setters.Add(CreateSetter(SfBorder.CornerRadiusProperty, new Thickness(4d)));
            formBorderStyle.Setters.Add(CreateSetter(Layout.PaddingProperty, new Thickness(12d, 8d)));
            formBorderStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(0d, 8d)));
            formBorderStyle.Setters.Add(CreateSetter(SfBorder.BackgroundColorProperty, new DynamicResource("Gray-White")));
            Add("FormBorderStyle", formBorderStyle);

            var businessFormBorderStyle = new Style(typeof(SfBorder));
            businessFormBorderStyle.Setters.Add(CreateSetter(SfBorder.BorderColorProperty, new DynamicResource("Gray-300")));
            businessFormBorderStyle.Setters.Add(CreateSetter(SfBorder.CornerRadiusProperty, new Thickness(4d)));
            businessFormBorderStyle.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand));
            businessFormBorderStyle.Setters.Add(CreateSetter(SfBorder.BackgroundColorProperty, new DynamicResource("Gray-White")));
            Add("BusinessFormBorderStyle", businessFormBorderStyle);

            var entryTextStyle = new Style(typeof(BorderlessEntry));
            entryTextStyle.Setters.Add(CreateSetter(Entry.FontFamilyProperty, StaticResource("Montserrat-Regular")));
            entryTextStyle.Setters.Add(CreateSetter(Entry.FontSizeProperty, 16d));
            entryTextStyle.Setters.Add(CreateSetter(Entry.TextColorProperty, new DynamicResource("Gray-900")));
            entryTextStyle.Setters.Add(CreateSetter(Entry.PlaceholderColorProperty, new DynamicResource("Gray-700")));
            Add("EntryTextStyle", entryTextStyle);

            var datePickerStyle = new Style(typeof(DatePicker));
            datePickerStyle.Setters.Add(CreateSetter(DatePicker.FontFamilyProperty, StaticResource("Montserrat-Regular")));
            datePickerStyle.Setters.Add(CreateSetter(DatePicker.FontSizeProperty, 16d));
            datePickerStyle.Setters.Add(CreateSetter(DatePicker.TextColorProperty, new DynamicResource("Gray-700")));
            Add("DatePickerStyle", datePickerStyle);

            var comboBoxStyle = new Style(typeof(SfComboBox));
            comboBoxStyle.Setters.Add(CreateSetter(SfComboBox.FontFamilyProperty, StaticResource("Montserrat-Regular")));
            comboBoxStyle.Setters.Add(CreateSetter(SfComboBox.TextSizeProperty, 16d));
            comboBoxStyle.Setters.Add(CreateSetter(SfComboBox.TextColorProperty, new DynamicResource("Gray-700")));
            comboBoxStyle.Setters.Add(CreateSetter(SfComboBox.ShowBorderProperty, false));
            comboBoxStyle.Setters.Add(CreateSetter(SfComboBox.WatermarkColorProperty, new DynamicResource("Gray-700")));
            comboBoxStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(8d, 3d, 0d, -3d)));
            comboBoxStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 40d));
            Add("ComboBoxStyle", comboBoxStyle);

            var entryTextBoxStyle = new Style(typeof(BorderlessEntry));
            entryTextBoxStyle.Setters.Add(CreateSetter(Entry.FontFamilyProperty, StaticResource("Montserrat-Regular")));
            entryTextBoxStyle.Setters.Add(CreateSetter(Entry.FontSizeProperty, 16d));
            entryTextBoxStyle.Setters.Add(CreateSetter(Entry.TextColorProperty, new DynamicResource("Gray-900")));
            entryTextBoxStyle.Setters.Add(CreateSetter(Entry.PlaceholderColorProperty, new DynamicResource("Gray-700")));
            entryTextBoxStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(12d, 0d)));
            entryTextBoxStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 40d));
            Add("EntryTextBoxStyle", entryTextBoxStyle);

            var socialIconButtonStyle = new Style(typeof(SfButton));
            socialIconButtonStyle.Setters.Add(CreateSetter(SfButton.FontSizeProperty, 18d));
            socialIconButtonStyle.Setters.Add(CreateSetter(SfBorder.CornerRadiusProperty, new Thickness(22d)));
            socialIconButtonStyle.Setters.Add(CreateSetter(View.VerticalOptionsProperty, LayoutOptions.Center));
            socialIconButtonStyle.Setters.Add(CreateSetter(View.HorizontalOptionsProperty, LayoutOptions.Center));
            socialIconButtonStyle.Setters.Add(CreateSetter(SfButton.VerticalTextAlignmentProperty, TextAlignment.Center));
            socialIconButtonStyle.Setters.Add(CreateSetter(SfButton.HorizontalTextAlignmentProperty, TextAlignment.Center));
            socialIconButtonStyle.Setters.Add(CreateSetter(SfButton.FontFamilyProperty, StaticResource("FontIcons")));
            socialIconButtonStyle.Setters.Add(CreateSetter(SfButton.TextColorProperty, new DynamicResource("Gray-White")));
            Add("SocialIconButtonStyle", socialIconButtonStyle);
        }

        private static Setter CreateSetter(BindableProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        /// <summary>
        /// Gradient from the top-left (0,0) to the bottom-right (1,1), with the start color at
        /// offset 0 and the end color at offset 1.
        /// </summary>
        private static SfLinearGradientBrush CreateDiagonalBrush(Color startColor, Color endColor)
        {
            var brush = new SfLinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };
            brush.GradientStops.Add(new SfGradientStop { Offset = 0d, Color = startColor });
            brush.GradientStops.Add(new SfGradientStop { Offset = 1d, Color = endColor });
            return brush;
        }

        private object StaticResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // When neither source has the key, construction fails with this exception.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
