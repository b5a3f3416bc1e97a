// Stands in for Syncfusion Essential Studio for Xamarin (Border, Buttons, Cards, ComboBox, Graphics, SfDataGrid, ProgressBar): plain objects.
using System;
using System.Collections.ObjectModel;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), default(Color));
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfBorder), 1d);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfBorder), default(Thickness));

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : SfBorder
    {
        public static readonly BindableProperty BackgroundGradientProperty = BindableProperty.Create("BackgroundGradient", typeof(SfLinearGradientBrush), typeof(SfButton), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(SfButton), default(Color));
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(SfButton), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(SfButton), 14d);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignment", typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);
    }
}

namespace Syncfusion.XForms.Cards
{
    /// <summary>
    /// These are plain properties here, not bindable ones as in Syncfusion's card view.
    /// </summary>
    public class SfCardView : ContentView
    {
        public Thickness CornerRadius { get; set; }
        public double BorderWidth { get; set; }
        public bool HasShadow { get; set; }
    }
}

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : View
    {
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(SfComboBox), null);
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create("TextSize", typeof(double), typeof(SfComboBox), 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(SfComboBox), default(Color));
        public static readonly BindableProperty ShowBorderProperty = BindableProperty.Create("ShowBorder", typeof(bool), typeof(SfComboBox), true);
        public static readonly BindableProperty WatermarkColorProperty = BindableProperty.Create("WatermarkColor", typeof(Color), typeof(SfComboBox), default(Color));
    }
}

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientStop : Element
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), default(Color));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Offset { get; set; }
    }

    public class SfLinearGradientBrush : BindableObject
    {
        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
    }

    public class SfGradientView : View
    {
        public static readonly BindableProperty BackgroundBrushProperty = BindableProperty.Create(nameof(BackgroundBrush), typeof(SfLinearGradientBrush), typeof(SfGradientView), null);

        public SfLinearGradientBrush BackgroundBrush { get => (SfLinearGradientBrush)GetValue(BackgroundBrushProperty); set => SetValue(BackgroundBrushProperty, value); }
    }
}

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Holds no columns or items and draws nothing here, unlike Syncfusion's SfDataGrid.
    /// </summary>
    public class SfDataGrid : View
    {
    }

    public class GridTextColumn : BindableObject
    {
    }

    public class GridTemplateColumn : BindableObject
    {
    }

    public class GroupColumnDescription : BindableObject
    {
    }

    public class DataGridStyle
    {
        /// <summary>
        /// Every getter returns the default colour here, whereas Syncfusion's style supplies theme
        /// colours for the grid.
        /// </summary>
        public virtual Color GetHeaderBackgroundColor() => default(Color);
        public virtual Color GetHeaderForegroundColor() => default(Color);
        public virtual Color GetSelectionBackgroundColor() => default(Color);
        public virtual Color GetSelectionForegroundColor() => default(Color);
        public virtual Color GetAlternatingRowBackgroundColor() => default(Color);
    }

    public class CellStyle
    {
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }
    }

    public class QueryCellStyleEventArgs : EventArgs
    {
        /// <summary>
        /// The private constructor and getter-only properties leave ColumnIndex at zero and
        /// CellValue null, whereas Syncfusion's grid fills them for each cell it styles.
        /// </summary>
        QueryCellStyleEventArgs() { }

        public int ColumnIndex { get; }
        public object CellValue { get; }
        public CellStyle Style { get; } = new CellStyle();
        public bool Handled { get; set; }
    }
}

namespace Syncfusion.XForms.ProgressBar
{
    /// <summary>
    /// Has no steps or layout logic here and never arranges its children, unlike Syncfusion's step
    /// progress bar.
    /// </summary>
    public class SfStepProgressBar : Layout<View>
    {
    }

    public class StepView : ContentView
    {
    }

    public enum StepStatus { NotStarted, InProgress, Completed }

    public class StepStyle<T> : BindableObject
    {
    }

    public class NotStartedStepState
    {
    }

    public class InProgressStepState
    {
    }

    public class CompletedStepState
    {
    }
}
