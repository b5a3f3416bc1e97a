// Stand-in for Xamarin.Forms attributes, internals, Android platform start-up and Android-specific configuration.
using System;
using System.Threading;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => MainThread.Enter();
    }

    sealed class MainThread : SynchronizationContext
    {
        static readonly object Gate = new object();
        static readonly MainThread Instance = new MainThread();
        [ThreadStatic] static SynchronizationContext previous;

        internal static void Enter()
        {
            Monitor.Enter(Gate);
            previous = Current;
            SetSynchronizationContext(Instance);
        }

        internal static void Exit()
        {
            if (!Monitor.IsEntered(Gate)) return;
            SetSynchronizationContext(previous);
            Monitor.Exit(Gate);
        }

        /// <summary>
        /// Runs the callback on a thread-pool thread under the shared lock, rather than on an
        /// Android UI looper.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ => Send(d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            Enter();
            try { d(state); }
            finally { Exit(); }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// Only sets Current, runs OnStart and releases the lock taken in Init, whereas
        /// Xamarin.Forms also shows MainPage in the activity.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
            MainThread.Exit();
        }

        public void WaitUntilInputEnds()
        {
            Dialogs.StartPump();
            Dialogs.InputEnded.Wait();
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum ToolbarPlacement { Bottom }
}

namespace Xamarin.Forms.Internals
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }

    public interface IDynamicResourceHandler
    {
        void SetDynamicResource(BindableProperty property, string key);
    }

    public class DynamicResource
    {
        public DynamicResource(string key) { }
    }
}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }
}
