// Stands in for Rg.Plugins.Popup: popup pages on their own stack.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : Xamarin.Forms.ContentPage
    {
        protected virtual bool OnBackgroundClicked() => false;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        sealed class PopupStackNavigation : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack;

            /// <summary>
            /// Only records the page and logs its type name, ignoring animate, whereas
            /// Rg.Plugins.Popup shows the popup on screen.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                stack.Add(page);
                System.Console.WriteLine("[popup] " + page.GetType().Name);
                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                stack.Clear();
                return Task.CompletedTask;
            }
        }
    }
}
