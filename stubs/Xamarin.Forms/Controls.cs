// Stand-in for Xamarin.Forms controls, layouts, cells and their event arguments.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
    }

    public class BoxView : View
    {
    }

    /// <summary>
    /// Unlike Xamarin.Forms, where Text and TextColor are bindable and a tap raises Clicked, here
    /// they are plain auto-properties that bindings and styles cannot reach, and the stub has no
    /// member that raises Clicked.
    /// </summary>
    public class Button : View
    {
        public string Text { get; set; }
        public double BorderWidth { get; set; }
        public Color TextColor { get; set; }
        public event EventHandler Clicked;
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), -1d);
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create(nameof(LineHeight), typeof(double), typeof(Label), -1d);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public TextAlignment VerticalTextAlignment { get; set; }
        public FormattedString FormattedText { get; set; }
    }

    public class FormattedString : Element
    {
        public IList<Span> Spans { get; } = new List<Span>();
    }

    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    /// <summary>
    /// Only the property keys exist in this stub. Unlike Xamarin.Forms, there are no TextColor,
    /// FontSize, ReturnType or FontFamily properties on Entry, so these values can be set only
    /// through SetValue.
    /// </summary>
    public class Entry : InputView
    {
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create("PlaceholderColor", typeof(Color), typeof(Entry), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(Entry), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(Entry), -1d);
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create("ReturnType", typeof(ReturnType), typeof(Entry));
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(Entry));
    }

    public class Editor : InputView
    {
    }

    public class SearchBar : InputView
    {
    }

    public class DatePicker : View
    {
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(DatePicker));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(DatePicker), -1d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(DatePicker), Color.Default);
    }

    public class Picker : View
    {
        public IList<string> Items { get; } = new List<string>();
    }

    public class Switch : View
    {
    }

    public class Image : View
    {
        public Aspect Aspect { get; set; }
        public ImageSource Source { get; set; }
    }

    public class StackLayout : Layout<View>
    {
        public double Spacing { get; set; } = 6;
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.Create("LayoutBounds", typeof(object), typeof(AbsoluteLayout));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.Create("LayoutFlags", typeof(object), typeof(AbsoluteLayout));
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid));
        public static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid));
        public static readonly BindableProperty RowSpanProperty = BindableProperty.Create("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.Create("ColumnSpan", typeof(int), typeof(Grid), 1);

        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
    }

    public sealed class RowDefinition : BindableObject
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class ScrollView : Layout
    {
    }

    public class Frame : ContentView
    {
    }

    public class ContentPresenter : Layout
    {
    }

    /// <summary>
    /// No change handler is registered in this stub, so setting ItemsSource creates no child views.
    /// Xamarin.Forms, by contrast, builds one child per item from ItemTemplate.
    /// </summary>
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(System.Collections.IEnumerable), typeof(Layout<View>));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>));
    }

    public class Shell : Page
    {
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.Create("NavBarIsVisible", typeof(bool), typeof(Shell), true);
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(System.Collections.IEnumerable), typeof(ListView));
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create("IsRefreshing", typeof(bool), typeof(ListView));
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create("RefreshCommand", typeof(System.Windows.Input.ICommand), typeof(ListView));

        public bool HasUnevenRows { get; set; }
        public bool IsPullToRefreshEnabled { get; set; }
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
        public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;
        public DataTemplate ItemTemplate { get; set; }
    }

    public class ViewCell : Element
    {
        public View View { get; set; }
    }

    public class MenuItem : Element
    {
        public object CommandParameter { get; set; }
    }

    public class ToolbarItem : MenuItem
    {
    }

    /// <summary>
    /// Unlike Xamarin.Forms, this stub has no Tapped event and never executes its Command.
    /// </summary>
    public sealed class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(System.Windows.Input.ICommand), typeof(TapGestureRecognizer));
    }

    public class ItemTappedEventArgs : EventArgs
    {
        /// <summary>
        /// The group argument is dropped and there is no Group property in this stub, unlike
        /// Xamarin.Forms, which exposes it on the event arguments.
        /// </summary>
        public ItemTappedEventArgs(object group, object item) => Item = item;

        public object Item { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) => SelectedItem = selectedItem;

        public object SelectedItem { get; }
    }
}
