// Stand-in for Xamarin.Forms value types, styles, templates, image sources and commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public struct Color
    {
        /// <summary>
        /// Kept private here, whereas Xamarin.Forms exposes R, G, B and A as public properties.
        /// </summary>
        readonly double r, g, b, a;

        Color(double r, double g, double b, double a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        internal static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color OrangeRed = FromRgb(255, 69, 0);
        public static readonly Color SkyBlue = FromRgb(135, 206, 235);
        public static readonly Color GreenYellow = FromRgb(173, 255, 47);
        public static readonly Color Orange = FromRgb(255, 165, 0);

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0, 1);

        public static Color FromHex(string hex)
        {
            hex = (hex ?? "").Trim().TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                var s = "";
                foreach (var ch in hex) s += new string(ch, 2);
                hex = s;
            }
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v))
                return Default;
            uint a = hex.Length == 8 ? v >> 24 : 255;
            return new Color(((v >> 16) & 255) / 255.0, ((v >> 8) & 255) / 255.0, (v & 255) / 255.0, a / 255.0);
        }

        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override bool Equals(object obj) => obj is Color c && c.r == r && c.g == g && c.b == b && c.a == a;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => FormattableString.Invariant($"[Color: A={a}, R={r}, G={g}, B={b}]");
    }

    public struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        /// <summary>
        /// Stored privately, with none of the Left, Top, Right or Bottom properties that
        /// Xamarin.Forms has.
        /// </summary>
        readonly double left, top, right, bottom;

        public Thickness(double left, double top, double right, double bottom)
        {
            this.left = left; this.top = top; this.right = right; this.bottom = bottom;
        }
    }

    public struct Point
    {
        readonly double x, y;

        public Point(double x, double y)
        {
            this.x = x; this.y = y;
        }
    }

    public struct LayoutOptions
    {
        readonly int alignment;
        readonly bool expands;

        LayoutOptions(int alignment, bool expands)
        {
            this.alignment = alignment;
            this.expands = expands;
        }

        internal static readonly LayoutOptions Fill = new LayoutOptions(3, false);
        public static readonly LayoutOptions Start = new LayoutOptions(0, false);
        public static readonly LayoutOptions Center = new LayoutOptions(1, false);
        public static readonly LayoutOptions End = new LayoutOptions(2, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(0, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(1, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(3, true);
    }

    public struct GridLength
    {
        readonly double value;
        readonly int unit;

        GridLength(double value, int unit)
        {
            this.value = value;
            this.unit = unit;
        }

        public static GridLength Auto { get; } = new GridLength(1, 2);
        public static GridLength Star { get; } = new GridLength(1, 1);
    }

    public enum Aspect { AspectFill, Fill }
    public enum ReturnType { Done }
    public enum ScrollBarVisibility { Never }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewSelectionMode { None, Single }
    public enum TextAlignment { Start, Center, End }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };

        /// <summary>
        /// Always makes a file source, whereas Xamarin.Forms makes a URI source when the string is
        /// an absolute non-file URI.
        /// </summary>
        public static implicit operator ImageSource(string source) => source == null ? null : new FileImageSource { File = source };
    }

    sealed class StreamImageSource : ImageSource
    {
        internal Func<Stream> Stream;
    }

    sealed class FileImageSource : ImageSource
    {
        internal string File;
    }

    public sealed class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(Uri), typeof(UriImageSource));

        public TimeSpan CacheValidity { get; set; } = TimeSpan.FromDays(1);
        public bool CachingEnabled { get; set; } = true;
    }

    public sealed class Style
    {
        public Style(Type targetType) => TargetType = targetType;

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Has no CreateContent here, so the load function is only stored.
    /// </summary>
    public class DataTemplate
    {
        internal readonly Func<object> LoadTemplate;

        internal DataTemplate() { }

        public DataTemplate(Func<object> loadTemplate) => LoadTemplate = loadTemplate;
    }

    /// <summary>
    /// Has no implicit conversion to T, so it never picks the Android value, unlike Xamarin.Forms.
    /// </summary>
    public class OnPlatform<T>
    {
        public T Android { get; set; }
        public T iOS { get; set; }
        public T WinPhone { get; set; }
    }

    public class OnIdiom<T>
    {
        public T Phone { get; set; }
        public T Tablet { get; set; }
    }

    public class On
    {
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    public sealed class Command : ICommand
    {
        readonly Action<object> execute;

        public Command(Action<object> execute) => this.execute = execute;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always true, and this stub has neither the canExecute constructor nor ChangeCanExecute
        /// that Xamarin.Forms provides.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
