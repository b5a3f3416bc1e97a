// Stand-in for Xamarin.Forms core: bindable objects, elements, pages, navigation, application, resources.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay }

    public sealed class BindableProperty
    {
        BindableProperty() { }

        internal string PropertyName { get; private set; }
        internal object DefaultValue { get; private set; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
        {
            if (defaultValue == null && returnType.IsValueType) defaultValue = Activator.CreateInstance(returnType);
            return new BindableProperty { PropertyName = propertyName, DefaultValue = defaultValue };
        }
    }

    public abstract class BindingBase
    {
    }

    public sealed class Binding : BindingBase
    {
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        internal readonly Dictionary<BindableProperty, BindingBase> Bindings = new Dictionary<BindableProperty, BindingBase>();

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject));

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Not passed down to child elements here, whereas Xamarin.Forms children inherit their
        /// parent's BindingContext.
        /// </summary>
        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property) => values.TryGetValue(property, out var v) ? v : property.DefaultValue;

        public void SetValue(BindableProperty property, object value)
        {
            var old = GetValue(property);
            if (Equals(old, value)) return;
            values[property] = value;
            OnPropertyChanged(property.PropertyName);
        }

        /// <summary>
        /// Only records the binding, so the target is never updated from BindingContext, unlike
        /// Xamarin.Forms, which applies the binding.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding) => Bindings[targetProperty] = binding;

        void OnPropertyChanged(string propertyName)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, null, stringFormat));
    }

    public abstract class Element : BindableObject, IDynamicResourceHandler
    {
        internal Element ParentElement;
        internal Dictionary<string, object> NameScope;
        internal readonly Dictionary<BindableProperty, string> DynamicResources = new Dictionary<BindableProperty, string>();

        public string StyleId { get; set; }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.ParentElement)
                if (e.NameScope != null) return e.NameScope.TryGetValue(name, out var o) ? o : null;
            return null;
        }

        /// <summary>
        /// Only stores the key and never looks up or applies the resource, unlike Xamarin.Forms,
        /// which keeps the property in step with it.
        /// </summary>
        public void SetDynamicResource(BindableProperty property, string key) => DynamicResources[property] = key;
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    public class VisualElement : Element
    {
        /// <summary>
        /// Setting a style applies none of its setters here, unlike Xamarin.Forms.
        /// </summary>
        public Style Style { get; set; }

        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.ParentElement)
                    if (e is NavigationPage n) return n.Nav;
                return new NavigationProxy(null);
            }
        }

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create("Opacity", typeof(double), typeof(VisualElement), 1d);

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double WidthRequest { get; set; } = -1;
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public IVisual Visual { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
    }

    public interface IVisual
    {
    }

    public static class VisualMarker
    {
        sealed class Marker : IVisual { }
        public static IVisual Material { get; } = new Marker();
    }

    public interface IGestureRecognizer
    {
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View));
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout));

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        public IList<T> Children { get; } = new List<T>();
    }

    public class ContentView : Layout
    {
        View content;

        public View Content
        {
            get => content;
            set { content = value; if (value != null) value.ParentElement = this; }
        }
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create("BackgroundImageSource", typeof(ImageSource), typeof(Page));

        public string Title { get; set; }

        /// <summary>
        /// Prints the alert and blocks until a line of input arrives, instead of showing a dialog
        /// that completes when dismissed.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Dialogs.Show("[alert] " + title + " | " + message + " | [" + cancel + "]");
            Dialogs.ReadLine();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The reply line gives true if it is the accept text in any case, or y, yes, si or sí, and
        /// false otherwise or at end of input; in Xamarin.Forms the result reflects the button
        /// tapped.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Dialogs.Show("[alert] " + title + " | " + message + " | [" + accept + "] [" + cancel + "]");
            var answer = Dialogs.ReadLine()?.Trim();
            if (answer == null) return Task.FromResult(false);
            bool yes = string.Equals(answer, accept, StringComparison.OrdinalIgnoreCase)
                || new[] { "y", "yes", "si", "sí" }.Contains(answer.ToLowerInvariant());
            return Task.FromResult(yes);
        }

        /// <summary>
        /// Lists buttons, then destruction, then cancel, with nulls dropped; a reply matches a
        /// button text in any case, or else its 1-based number, so with buttons A and B and cancel
        /// C a reply of 2 gives B; an unmatched reply or end of input gives cancel.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var all = (buttons ?? new string[0]).Concat(new[] { destruction, cancel }).Where(b => b != null).ToList();
            Dialogs.Show("[sheet] " + title + " | " + string.Join(" ", all.Select(b => "[" + b + "]")));
            var answer = Dialogs.ReadLine()?.Trim();
            if (answer == null) return Task.FromResult(cancel);
            var chosen = all.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
            if (chosen == null && int.TryParse(answer, out var i) && i >= 1 && i <= all.Count) chosen = all[i - 1];
            return Task.FromResult(chosen ?? cancel);
        }
    }

    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set { content = value; if (value != null) value.ParentElement = this; }
        }
    }

    public class TabbedPage : Page
    {
        public IList<Page> Children { get; }

        public TabbedPage() => Children = new ChildList<Page>(this);
    }

    public class MasterDetailPage : Page
    {
        Page master, detail;

        public Page Master { get => master; set { master = value; if (value != null) value.ParentElement = this; } }
        public Page Detail { get => detail; set { detail = value; if (value != null) value.ParentElement = this; } }
    }

    sealed class ChildList<T> : System.Collections.ObjectModel.Collection<T> where T : Element
    {
        readonly Element owner;

        public ChildList(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            if (item != null) item.ParentElement = owner;
            base.InsertItem(index, item);
        }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PopToRootAsync();
        Task PushModalAsync(Page page);
    }

    sealed class NavigationProxy : INavigation
    {
        readonly NavigationPage owner;

        public NavigationProxy(NavigationPage owner) => this.owner = owner;

        static List<Page> Modals => Application.Current?.Modals ?? Application.NoAppModals;

        public IReadOnlyList<Page> NavigationStack => owner?.Pages.ToList() ?? new List<Page>();

        public Task PushAsync(Page page)
        {
            if (owner == null) throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            return owner.PushAsync(page);
        }

        public Task<Page> PopAsync() => owner == null ? throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.") : owner.PopAsync();

        public Task PopToRootAsync() => owner == null ? throw new InvalidOperationException("PopToRootAsync is not supported globally on Android, please use a NavigationPage.") : owner.PopToRootAsync();

        /// <summary>
        /// Only appends to the application's modal list, or to one shared list when no application
        /// exists, and logs it; the page is never shown, and nothing here removes it.
        /// </summary>
        public Task PushModalAsync(Page page)
        {
            Modals.Add(page);
            Console.WriteLine("[push] " + page.GetType().Name);
            return Task.CompletedTask;
        }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.Create("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.Create("TitleView", typeof(View), typeof(NavigationPage));

        internal readonly List<Page> Pages = new List<Page>();
        internal readonly INavigation Nav;

        NavigationPage() => Nav = new NavigationProxy(this);

        public NavigationPage(Page root) : this()
        {
            root.ParentElement = this;
            Pages.Add(root);
        }

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        public Task PushAsync(Page page)
        {
            page.ParentElement = this;
            Pages.Add(page);
            Console.WriteLine("[push] " + page.GetType().Name);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (Pages.Count <= 1) return Task.FromResult<Page>(null);
            var page = Pages[Pages.Count - 1];
            Pages.RemoveAt(Pages.Count - 1);
            return Task.FromResult(page);
        }

        public Task PopToRootAsync()
        {
            if (Pages.Count > 1) Pages.RemoveRange(1, Pages.Count - 1);
            return Task.CompletedTask;
        }
    }

    public class Application : Element
    {
        internal static readonly List<Page> NoAppModals = new List<Page>();
        internal readonly List<Page> Modals = new List<Page>();
        Page mainPage;

        public Application() => Current = this;

        public static Application Current { get; internal set; }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                mainPage = value;
                if (value != null) value.ParentElement = this;
                Console.WriteLine("[page] " + value?.GetType().Name);
            }
        }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        /// <summary>
        /// An in-memory dictionary only, whereas Xamarin.Forms persists these values across app
        /// launches.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        internal void SendStart() => OnStart();

        protected virtual void OnStart() { }
        /// <summary>
        /// Nothing in this stub calls OnSleep or OnResume, whereas Xamarin.Forms calls them as the
        /// app goes to the background and returns.
        /// </summary>
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
    }

    public class ResourceDictionary
    {
        readonly Dictionary<string, object> own = new Dictionary<string, object>();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public object this[string index]
        {
            get => TryGetValue(index, out var v) ? v : throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            set => own[index] = value;
        }

        public void Add(string key, object value) => own.Add(key, value);

        internal bool ContainsKey(string key) => TryGetValue(key, out _);

        public bool TryGetValue(string key, out object value)
        {
            if (own.TryGetValue(key, out value)) return true;
            foreach (var m in MergedDictionaries.Reverse())
                if (m.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public void SetAndLoadSource(Uri value, string resourcePath, System.Reflection.Assembly assembly, System.Xml.IXmlLineInfo lineInfo)
            => Xaml.XamlLoader.LoadSource(this, resourcePath, assembly);
    }

    public static class Device
    {
        public const string Android = "Android";

        public static string RuntimePlatform => Android;

        /// <summary>
        /// Always Phone here, whereas Xamarin.Forms reports the device's actual idiom.
        /// </summary>
        public static TargetIdiom Idiom => TargetIdiom.Phone;

        /// <summary>
        /// Runs the action at once on the calling thread, whereas Xamarin.Forms queues it to the UI
        /// thread and returns.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();

        public static void OpenUri(Uri uri) => Console.WriteLine("[open] " + uri);
    }

    public enum TargetIdiom { Phone }

    static class Dialogs
    {
        static readonly object gate = new object();
        static System.Collections.Concurrent.BlockingCollection<string> pumped;
        internal static readonly System.Threading.ManualResetEventSlim InputEnded = new System.Threading.ManualResetEventSlim();

        internal static void Show(string text)
        {
            lock (gate) Console.WriteLine(text);
        }

        internal static string ReadLine()
        {
            var p = pumped;
            if (p == null) return Console.In.ReadLine();
            return p.TryTake(out var line, System.Threading.Timeout.Infinite) ? line : null;
        }

        internal static void StartPump()
        {
            lock (gate)
            {
                if (pumped != null) return;
                pumped = new System.Collections.Concurrent.BlockingCollection<string>();
            }
            new System.Threading.Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) pumped.Add(line);
                pumped.CompleteAdding();
                InputEnded.Set();
            }) { IsBackground = true }.Start();
        }
    }
}
