/*
 * Builds a profile screen entirely in code: a gradient header with a back button, a round bound
 * profile image, a name and a location, then a pull-to-refresh card list, and a shadowed card
 * holding code, ranking and age. Bindings resolve against "Main" on the Locator resource, and the
 * root narrows its context to "SeguimientoOpciones".
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Cards;
using Syncfusion.XForms.Graphics;
using QuasaTia.Models;
using QuasaTia.Services;
using Rg.Plugins.Popup.Services;


namespace QuasaTia.Views.ProfileUsers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthProfilePage : ContentPage
    {
        private Button btn_regresar;

        public HealthProfilePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Pops this page off the navigation stack, returning to whatever pushed it.
        /// </summary>
        private async void Btn_regresar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Styles.xaml is merged first because the stat helpers read "LabelStyle" and
        /// "BoxViewStyle" from Resources by key and would fail before the merge.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("Styles.xaml", UriKind.RelativeOrAbsolute),
                "Views/ProfileUsers/Styles.xaml",
                typeof(HealthProfilePage).GetTypeInfo().Assembly,
                null);
            Resources.MergedDictionaries.Add(styles);

            if (!Resources.TryGetValue("Locator", out object locator))
                locator = Application.Current.Resources["Locator"];
            SetBinding(BindingContextProperty, new Binding("Main", source: locator));
            NavigationPage.SetHasNavigationBar(this, false);

            double lineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;
            bool isPhone = Device.Idiom == TargetIdiom.Phone;

            // Header
            var headerBrush = new SfLinearGradientBrush();
            headerBrush.GradientStops.Add(new SfGradientStop { Color = Color.FromHex("#00A499"), Offset = 0 });
            headerBrush.GradientStops.Add(new SfGradientStop { Color = Color.FromHex("#008451"), Offset = 1 });
            var headerBackground = new SfGradientView { BackgroundBrush = headerBrush };
            Grid.SetRowSpan(headerBackground, 3);

            btn_regresar = new Button
            {
                StyleId = "btn_regresar",
                Text = "Regresar",
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.Transparent,
                HeightRequest = 35,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderWidth = 0,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White
            };
            btn_regresar.Clicked += Btn_regresar_Clicked;

            var profileImageSource = new UriImageSource
            {
                CacheValidity = TimeSpan.FromDays(14),
                CachingEnabled = true
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfileImage");
            var profileImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            var profileImageBorder = new SfBorder
            {
                Margin = new Thickness(0, 45, 0, 8),
                HeightRequest = 120,
                WidthRequest = 120,
                CornerRadius = new Thickness(60),
                BorderWidth = 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = profileImage
            };
            profileImageBorder.SetDynamicResource(SfBorder.BorderColorProperty, "Gray-White");
            profileImageBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-White");

            var nameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 2),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = lineHeight
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "ProfileName");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");

            var stateSpan = new Span();
            stateSpan.SetBinding(Span.TextProperty, "State");
            var countrySpan = new Span();
            countrySpan.SetBinding(Span.TextProperty, "Country");
            var locationText = new FormattedString();
            locationText.Spans.Add(stateSpan);
            locationText.Spans.Add(new Span { Text = " " });
            locationText.Spans.Add(countrySpan);

            var locationLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = lineHeight,
                FormattedText = locationText
            };
            Grid.SetRow(locationLabel, 2);
            locationLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            locationLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");

            var header = new Grid
            {
                RowSpacing = 0,
                HeightRequest = 350,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            header.Children.Add(headerBackground);
            header.Children.Add(btn_regresar);
            header.Children.Add(profileImageBorder);
            header.Children.Add(nameLabel);
            header.Children.Add(locationLabel);

            // Profile cards
            var cardList = new ListView
            {
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Visual = VisualMarker.Material,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = ListViewSelectionMode.None
            };
            cardList.SetBinding(ListView.ItemsSourceProperty, "cardItemsProfile");
            cardList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing", BindingMode.TwoWay);
            cardList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommandREqui");
            cardList.ItemTemplate = CreateItemTemplate();

            var cardsBorder = new SfBorder
            {
                Margin = new Thickness(0, -69, 0, 0),
                Padding = new Thickness(0, 61, 0, 0),
                CornerRadius = new Thickness(14, 14, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                BorderWidth = 0,
                Content = cardList
            };
            Grid.SetRow(cardsBorder, 1);
            cardsBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-100");

            // Code, ranking and age
            var statsGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                WidthRequest = isPhone ? 343 : 480,
                HeightRequest = 90,
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition()
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };
            statsGrid.Children.Add(CreateStatValueLabel("CodigoEst", 0));
            statsGrid.Children.Add(CreateStatCaptionLabel("Código", 0));
            statsGrid.Children.Add(CreateStatDivider(1));
            statsGrid.Children.Add(CreateStatValueLabel("RankingEst", 2));
            statsGrid.Children.Add(CreateStatCaptionLabel("Ranking", 2));
            statsGrid.Children.Add(CreateStatDivider(3));
            statsGrid.Children.Add(CreateStatValueLabel("EdadEst", 4));
            statsGrid.Children.Add(CreateStatCaptionLabel("Edad", 4));

            var statsCard = new SfCardView
            {
                CornerRadius = new Thickness(4),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(16, 0, 16, 24),
                BorderWidth = 0,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = isPhone ? 343 : 736,
                Content = statsGrid
            };
            Grid.SetRow(statsCard, 0);
            statsCard.SetDynamicResource(SfCardView.BackgroundColorProperty, "Gray-White");

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            mainGrid.Children.Add(header);
            mainGrid.Children.Add(cardsBorder);
            mainGrid.Children.Add(statsCard);

            var root = new StackLayout();
            root.SetBinding(BindingContextProperty, "SeguimientoOpciones");
            root.Children.Add(mainGrid);

            Content = root;
        }

        /// <summary>
        /// Row 0 holds the value and row 1 its caption, so each stat stacks vertically in one
        /// column.
        /// </summary>
        private Label CreateStatValueLabel(string path, int column)
        {
            var label = new Label
            {
                Style = (Style)Resources["LabelStyle"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, path, BindingMode.TwoWay);
            return label;
        }

        private Label CreateStatCaptionLabel(string text, int column)
        {
            var label = new Label
            {
                Text = text,
                FontSize = 12,
                Style = (Style)Resources["LabelStyle"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, column);
            label.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            label.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            return label;
        }

        /// <summary>
        /// Spans both rows in an Auto column (1 or 3), separating the three star-sized stat
        /// columns.
        /// </summary>
        private BoxView CreateStatDivider(int column)
        {
            var divider = new BoxView
            {
                Style = (Style)Resources["BoxViewStyle"]
            };
            Grid.SetColumn(divider, column);
            Grid.SetRowSpan(divider, 2);
            return divider;
        }
    }
}
