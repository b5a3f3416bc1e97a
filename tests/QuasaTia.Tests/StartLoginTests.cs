/*
 * Covers start-up and sign-in through TestApp: a remembered user skips the login page on launch,
 * the login validation messages, both ways to sign out, and a home menu built from the user's
 * roles. Home waits for the home view model to be on top and for a given option count, because the
 * menu loads after navigation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using Xunit;

namespace QuasaTia.Tests
{
    // Jobs 1-4: the start, log in, log out and the home menu.
    public class StartLoginTests
    {
        static MainViewModel Main => MainViewModel.GetInstance();

        static async Task<MenuOpcionesViewModel> Home(TestApp t, int count)
        {
            // t.Top can be null right after a launch, so the null-conditional keeps the wait going
            // instead of throwing.
            var home = await TestApp.Until(() => t.Top?.BindingContext as MenuOpcionesViewModel);
            Assert.True(await TestApp.Until(() => home.MenuOpc.Count == count));
            return home;
        }

        [Fact]
        public async Task Job1_InicioUsuarioRecordadoYVersion()
        {
            await using var t = await TestApp.Start();
            Assert.IsType<LoginPage>(t.MainPage);
            await t.LogIn();
            await Home(t, 6);
            // Without remember, a new launch goes back to LoginPage.
            t.Launch();
            Assert.IsType<LoginPage>(t.MainPage);
            await t.LogIn(remember: true);
            // Clearing CurrentUser before launch means the UserName check afterwards proves that
            // launch set it again.
            Main.CurrentUser = null;
            t.Launch();
            Assert.IsType<MasterPage>(t.MainPage);
            Assert.Equal("jperez", Main.CurrentUser.UserName);
            await Home(t, 6);
            Assert.DoesNotContain("¿Actualizar?", t.Out.ToString());

            // Raises the stored version so launch asks to update; Launch is given Yes as the
            // answer, and the store link must then be opened.
            t.Store.Tables["Versiones"][0]["Version"] = "9.0";
            t.Launch("Yes");
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[open] https://store.example/quasatia")));
            Assert.Contains("[alert] ¿Actualizar? | Hay una nueva versión de QuasaTia, ¿desea instalarla? | [Yes] [No]", t.Out.ToString());
        }

        [Fact]
        public async Task Job2_IngresoYMensajes()
        {
            await using var t = await TestApp.Start();
            var login = Main.Login;
            // The cases are an empty user, an empty password and a wrong password, each with its
            // exact alert, and the page must stay on login after each one.
            foreach (var (email, clave, mensaje) in new[] {
                ("", "Clave123", "[alert] Notificación | Ingresa tu nombre de usuario |"),
                ("jperez@universidad.example", "", "[alert] Notificación | Ingresa tu contraseña |"),
                ("jperez@universidad.example", "Mala", "[alert] Error | Usuario o Contraseña Incorrecta |") })
            {
                (login.Email, login.Password) = (email, clave);
                login.LoginCommand.Execute(null);
                Assert.True(await TestApp.Until(() => t.Out.ToString().Contains(mensaje)));
                Assert.IsType<LoginPage>(t.MainPage);
            }
            Assert.True(login.IsEnabled && !login.IsRunning);

            await t.LogIn();
            Assert.Same(App.Master, t.MainPage);
            // After a successful login the locally saved user has no password stored.
            Assert.Null(Data.DataSQLite.Instancia.GetAllUser().Single().Password);
            Assert.Equal("jperez", Main.CurrentUser.UserName);
        }

        [Fact]
        public async Task Job3_CerrarSesionPorAmbosCaminos()
        {
            await using var t = await TestApp.Start();
            // The two exit paths are the Sal1 home option and the side menu's Cerrar Sesión. Each
            // starts from a remembered login, and a later launch must show LoginPage, so logging
            // out also forgets the remembered user.
            foreach (var salir in new Func<Task>[] {
                async () => (await Home(t, 6)).MenuOpc.Single(o => o.Codigo == "Sal1").SelectOpcionCommand.Execute(null),
                () => { Main.Menu.Single(m => m.Title == "Cerrar Sesión").NavigateCommand.Execute(null); return Task.CompletedTask; } })
            {
                await t.LogIn(remember: true);
                await salir();
                Assert.True(await TestApp.Until(() => t.MainPage is LoginPage));
                t.Launch();
                Assert.IsType<LoginPage>(t.MainPage);
            }
        }

        [Fact]
        public async Task Job4_MenuSegunRolesYOpcion()
        {
            await using var t = await TestApp.Start();
            await t.LogIn("mlopez@universidad.example", "Clave456");
            var home = await Home(t, 3);
            // This user gets three options in this order, with Sal1 last.
            Assert.Equal(new[] { "Est1", "Segui17", "Sal1" }, home.MenuOpc.Select(o => o.Codigo));
            Assert.Equal(("Salir", "Cerrar sesión", "salir.png"), (home.MenuOpc[2].DisplayName, home.MenuOpc[2].SplitInfo, home.MenuOpc[2].Logo));
            await TestApp.Refrescar(home.RefreshCommand, () => home.IsRefreshing);
            Assert.Equal(3, home.MenuOpc.Count);
            home.MenuOpc[0].SelectOpcionCommand.Execute(null);
            Assert.NotNull(await TestApp.Until(() => t.Top as SelectStudentPage));
            Assert.NotNull(Main.SelectStudent);
        }

        [Fact]
        public async Task Job4_SinAccesos()
        {
            await using var t = await TestApp.Start();
            // Removing Sal1 from the store's menu leaves this user with no option, which triggers
            // the no-access alert and an empty MenuOpc.
            t.Store.Tables["Menu"].RemoveAll(m => m["Codigo"].ToString() == "Sal1");
            await t.LogIn("rgarcia@universidad.example", "Clave789");
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[alert] Notificación | No cuenta con nigun acceso a la APP")));
            Assert.Empty(((MenuOpcionesViewModel)t.Top.BindingContext).MenuOpc);
        }
    }
}
