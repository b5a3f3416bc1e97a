using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace QuasaTia.Tests
{
    // Starts the backend stand-in on a free loopback port with its sample data, then the app as the host
    // does (MainActivity with a fresh SQLite file); alerts read their answers from `answers`, one a line.
    public sealed class TestApp : IAsyncDisposable
    {
        public WebApplication Api { get; private set; }
        public Store Store => Api.Services.GetRequiredService<Store>();
        public StringWriter Out { get; } = new StringWriter();
        /// <summary>
        /// A unique temp folder per instance keeps each test's SQLite file apart. Relaunching with
        /// the same instance reuses it.
        /// </summary>
        public string Home { get; } = Path.Combine(Path.GetTempPath(), "quasatia-" + Guid.NewGuid().ToString("N"));

        public static async Task<TestApp> Start(string answers = "")
        {
            var t = new TestApp();
            // Port 0 lets the OS pick a free port. Api.Urls shows the real one only after
            // StartAsync.
            t.Api = Server.Create(new[] { "--urls", "http://127.0.0.1:0", "--data", Path.Combine(AppContext.BaseDirectory, "data.json") });
            await t.Api.StartAsync();
            t.Launch(answers);
            return t;
        }

        // Launches MainActivity as Android does; a second launch reuses the same SQLite file.
        public void Launch(string answers = "")
        {
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            // Environment variables and Console are process-wide, which is why the assembly
            // disables test parallelization.
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("QUASATIA_URLBASE", Api.Urls.First() + "/");
            Console.SetOut(Out);
            // Each alert answer is read as one line. With "" there are no answers to read.
            Console.SetIn(new StringReader(answers));
            new Droid.MainActivity().PerformCreate(new Android.OS.Bundle());
        }

        // Logs in through the login page's view model, as the user does, and waits for the home page.
        public async Task LogIn(string email = "jperez@universidad.example", string password = "Clave123", bool remember = false)
        {
            var login = ViewModels.MainViewModel.GetInstance().Login;
            login.Email = email;
            login.Password = password;
            login.IsRemembered = remember;
            login.LoginCommand.Execute(null);
            await Until(() => MainPage is Pages.MasterPage && App.Navigator != null);
        }

        // The backend refuses every call (it forgets its tokens) until the returned action runs.
        public Action RefuseCalls()
        {
            // The tokens are copied before clearing, so the returned action can restore them.
            var tokens = Store.Tokens.ToList();
            Store.Tokens.Clear();
            return () => Store.Tokens.UnionWith(tokens);
        }

        public Page MainPage => Application.Current.MainPage;
        public Page Top => App.Navigator?.Navigation.NavigationStack.LastOrDefault();

        public static async Task<T> Until<T>(Func<T> value, int ms = 10000)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); ; await Task.Delay(20))
            {
                T v = default;
                // Exceptions are swallowed only before the deadline. After it, they propagate
                // instead of the timeout.
                try { v = value(); } catch (Exception) when (DateTime.Now < end) { }
                // default(T) means "not yet": waiting for false, 0 or null never succeeds, so
                // conditions are phrased to become true.
                if (!Equals(v, default(T))) return v;
                if (DateTime.Now >= end) throw new TimeoutException("Still not shown after " + ms + " ms.");
            }
        }

        // Pulls the list down: the indicator stays on until the reload has ended.
        public static async Task Refrescar(System.Windows.Input.ICommand refresh, Func<bool> refreshing)
        {
            refresh.Execute(null);
            // The indicator must already be on when Execute returns. Otherwise the next wait could
            // end before the reload starts.
            Xunit.Assert.True(refreshing());
            await Until(() => !refreshing());
        }

        public async ValueTask DisposeAsync()
        {
            await Api.StopAsync();
            await Api.DisposeAsync();
        }
    }
}
