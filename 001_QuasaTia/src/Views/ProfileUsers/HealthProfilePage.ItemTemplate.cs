/*
 * Builds in code the cell template for a list on the health profile page. Each cell is a shadowed
 * card holding a two-row grid, with a bound label and an SVG image, and a tap on the card runs a
 * command bound on the item.
 */
using Syncfusion.XForms.Cards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuasaTia.Controls;

namespace QuasaTia.Views.ProfileUsers
{
    public partial class HealthProfilePage : ContentPage
    {
        /// <summary>
        /// The DataTemplate runs this lambda once for each cell it creates, so every item gets its
        /// own controls and tap recognizer.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLabel = new Label
                {
                    FontSize = 12,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 18
                };
                // The label sits in the star-sized second row; the image spans both rows and is
                // aligned to the right edge.
                Grid.SetRow(itemLabel, 1);
                // The page's own resources are searched first, then the application's. If neither
                // defines "LabelStyle", the label keeps its default style. The null check lets the
                // template build even when no application is running.
                if (Resources.TryGetValue("LabelStyle", out var labelStyle)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("LabelStyle", out labelStyle)))
                {
                    itemLabel.Style = (Style)labelStyle;
                }
                // Dynamic resources update the font and color when the theme dictionaries change,
                // without rebuilding the cells.
                itemLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
                itemLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                itemLabel.SetBinding(Label.TextProperty, "NombreItem");

                var itemImage = new SVGImage
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 40,
                    HeightRequest = 39
                };
                Grid.SetRowSpan(itemImage, 2);
                itemImage.SetBinding(SVGImage.SourceProperty, "Imagen");

                var cardGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(16)
                };
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var tapGesture = new TapGestureRecognizer();
                // The command binds against the item's BindingContext, so every item must expose
                // SelectTipoSeguimientoCommand; the page's own commands are not reachable here.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "SelectTipoSeguimientoCommand");
                cardGrid.GestureRecognizers.Add(tapGesture);

                cardGrid.Children.Add(itemLabel);
                cardGrid.Children.Add(itemImage);

                var card = new SfCardView
                {
                    CornerRadius = new Thickness(4),
                    BorderWidth = 0,
                    HasShadow = true,
                    WidthRequest = Device.Idiom == TargetIdiom.Phone ? 343 : 736,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                card.SetDynamicResource(SfCardView.BackgroundColorProperty, "Gray-White");
                card.Content = cardGrid;

                // The uneven vertical padding (7 above, 6 below) spaces the cards apart in the
                // list.
                var container = new StackLayout
                {
                    Padding = new Thickness(0, 7, 0, 6)
                };
                container.Children.Add(card);

                return new ViewCell { View = container };
            });
        }
    }
}
