/*
 * Drives the student follow-up screens through a TestApp instance. Each test logs in, opens the
 * follow-up list from the home menu, and then goes on to the health profile and its cards, the
 * per-type detail popup, or the per-student submenu. The shared helpers open the list, find a row
 * by student code, call the pages' private event handlers by reflection, run a search and open a
 * profile. They must run in that order, because each one works on the page or view model the
 * previous one left on top. View models are read from MainViewModel.GetInstance() after each
 * navigation, and most expected values come from the store's tables.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using QuasaTia.ViewModels.SeguimientoEst;
using QuasaTia.Views.ProfileUsers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuasaTia.Tests
{
    public class FollowUpTests
    {
        /// <summary>
        /// Expression-bodied, so every use calls GetInstance again instead of keeping an earlier
        /// result.
        /// </summary>
        static MainViewModel Main => MainViewModel.GetInstance();

        // Opens the home option Segui17 and waits for the assigned students.
        internal static async Task<(Estudiantes_SeguimientoPage, SeguimientoListadoEstudiantesViewModel)> Open(TestApp t)
        {
            // The page on top must be bound to MenuOpcionesViewModel; the cast throws if Open is
            // called while any other page is showing.
            var home = (MenuOpcionesViewModel)t.Top.BindingContext;
            (await TestApp.Until(() => home.MenuOpc.FirstOrDefault(m => m.Codigo == "Segui17"))).SelectOpcionCommand.Execute(null);
            var page = await TestApp.Until(() => t.Top as Estudiantes_SeguimientoPage);
            var vm = (SeguimientoListadoEstudiantesViewModel)page.BindingContext;
            // Stops waiting when rows arrive or when the log shows the not-found text, so a user
            // with no assigned students does not block here.
            await TestApp.Until(() => vm.MyItems.Count > 0 || t.Out.ToString().Contains("no encontrado"));
            return (page, vm);
        }

        /// <summary>
        /// MyItems holds groups; flattening and casting gives every row, and Single throws if the
        /// code is missing or appears twice.
        /// </summary>
        internal static SeguimientoListadoItemViewModel Row(SeguimientoListadoEstudiantesViewModel vm, string code) =>
            vm.MyItems.SelectMany(g => g).Cast<SeguimientoListadoItemViewModel>().Single(s => s.CodigoEstudiante == code);

        /// <summary>
        /// The handlers are non-public instance methods, so they are found by name; with a wrong
        /// name GetMethod returns null and the Invoke call throws.
        /// </summary>
        internal static void Call(object page, string handler, object sender, EventArgs e) =>
            page.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new[] { sender, e });

        static async Task Search(TestApp t, SeguimientoListadoEstudiantesViewModel vm, string filter, int found)
        {
            // Remembers the log length so that the not-found check reads only text written after
            // this search starts.
            var before = t.Out.ToString().Length;
            vm.Filter = filter;
            vm.SearchStudentCommand.Execute(null);
            // Counts rows across all groups. When found is 0 the count could already match before
            // the search ends, so the wait also needs a new not-found message; for example,
            // "Carlos" with 0 waits for both an empty list and fresh alert text.
            await TestApp.Until(() => vm.MyItems.Sum(g => g.Count) == found && (found > 0 || t.Out.ToString().Substring(before).Contains("no encontrado")));
        }

        internal static async Task<HealthProfilePage> Profile(TestApp t, Estudiantes_SeguimientoPage page, SeguimientoListadoEstudiantesViewModel vm, string code, int cards)
        {
            // Simulates a tap by passing the row as the tapped item, with a null sender.
            Call(page, "ListView_ItemTapped", null, new ItemTappedEventArgs(null, Row(vm, code)));
            // IsType both checks the page on top and returns it typed as HealthProfilePage.
            var profile = Assert.IsType<HealthProfilePage>(await TestApp.Until(() => t.Top as HealthProfilePage));
            // The cards load after the page appears; waiting for the expected count keeps later
            // checks from reading a partly filled list.
            await TestApp.Until(() => Main.SeguimientoOpciones.cardItemsProfile.Count == cards);
            return profile;
        }

        // Runs the tap with the app's awaits held until `then` has run, so the load can't end before it.
        [Fact]
        public async Task Job26_EstudiantesAsignadosDetalleYBusqueda()
        {
            // await using disposes the app when the test ends, even if an assertion throws.
            await using var t = await TestApp.Start();
            await t.LogIn("mlopez@universidad.example", "Clave456");
            var (page, vm) = await Open(t);

            // Each entry joins the group key and the student code, so the order of groups and of
            // rows inside them is checked at once: groups A and L, one student each.
            Assert.Equal(new[] { "A|20210001", "L|20230003" }, vm.MyItems.SelectMany(g => g.Select(s => g.Key + "|" + s.CodigoEstudiante)));
            Assert.Equal("Lucía Fernández Soto", Row(vm, "20230003").Estudiante);

            // The row reaches the handler through the MenuItem's CommandParameter, and the handler
            // writes an information sheet to the log.
            Call(page, "Onmore", new MenuItem { CommandParameter = Row(vm, "20210001") }, EventArgs.Empty);
            Assert.Contains("[sheet] INFORMACIÓN ESTUDIANTE | [Código: 20210001] [Nombre: Ana María Rodríguez Paz] [Edad: 22] [Clase: 2026] [País: Honduras]", t.Out.ToString());
            Assert.Contains("[Residencia: Residencia Norte] [Cuarto: N-12] [Becada] [Cancel]", t.Out.ToString());

            // The lowercase filter must still find one row, so the search is expected to ignore
            // case.
            await Search(t, vm, "fernández", 1);
            Assert.Equal("20230003", vm.MyItems.Single().Single().CodigoEstudiante);

            // A name with no match empties MyItems and raises the not-found alert.
            await Search(t, vm, "Carlos", 0);
            Assert.Contains("[alert] Notificación | Estudiante no encontrado", t.Out.ToString());
            Assert.Empty(vm.MyItems);
            // A filter holding a symbol and two names is also expected to find nothing.
            await Search(t, vm, "Ana & Lucía", 0);

            // Refresh brings back both students even though the last filter matched none, so it
            // reloads without applying Filter.
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal(2, vm.Students.Count);
            vm.Filter = "fernández";
            // The search command is run through Refrescar the same way as refresh, and Students
            // then holds only the matching row.
            await TestApp.Refrescar(vm.SearchStudentCommand, () => vm.IsRefreshing);
            Assert.Equal("20230003", vm.Students.Single().CodigoEstudiante);
        }

        [Fact]
        public async Task Job27_PerfilTarjetasYRefresco()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var (page, vm) = await Open(t);
            // Card names are read from the store's SeguimientoTipos table, so the checks follow
            // the data instead of fixed text.
            var tipos = t.Store.Tables["SeguimientoTipos"].Select(r => r.S("NombreItem")).ToList();

            // Both students are opened from the same list page, and each pass pops back before the
            // next tap.
            foreach (var code in new[] { "20220002", "20250005" })
            {
                var perfil = await Profile(t, page, vm, code, tipos.Count);
                // Walks the profile's layout: the root StackLayout's first child is a Grid, whose
                // second child is a border holding the cards ListView; any change to that layout
                // breaks these casts.
                var tarjetas = (ListView)((Syncfusion.XForms.Border.SfBorder)((Grid)((StackLayout)perfil.Content).Children[0]).Children[1]).Content;
                Assert.NotNull(tarjetas.ItemTemplate);
                var p = Main.SeguimientoOpciones;
                var st = t.Store.Student(code);
                // One tuple compares the header fields to the store row; State is expected to hold
                // the CorreoPersonal column and EdadEst the Edad value as a nullable int.
                Assert.Equal((st.S("Estudiante"), st.S("CorreoPersonal"), st.S("Ranking"), (int?)st.D("Edad")), (p.ProfileName, p.State, p.RankingEst, p.EdadEst));
                Assert.Equal(tipos, p.cardItemsProfile.Select(c => c.NombreItem));
                // Every card carries the profiled student's name.
                Assert.All(p.cardItemsProfile, c => Assert.Equal(st.S("Estudiante"), c.NombreEstudiante));
                // Popping returns to the list page so the next pass can tap again.
                await t.Top.Navigation.PopAsync();
            }

            // Adds a type row to the store; after refresh the card count grows by one and the new
            // card comes last.
            t.Store.Tables["SeguimientoTipos"].Add(System.Text.Json.Nodes.JsonNode.Parse("{\"NombreItem\": \"Deportes\", \"OpcionDetalle\": \"DEP\"}").AsObject());
            await TestApp.Refrescar(Main.SeguimientoOpciones.RefreshCommandREqui, () => Main.SeguimientoOpciones.IsRefreshing);
            Assert.Equal(tipos.Count + 1, Main.SeguimientoOpciones.cardItemsProfile.Count);
            Assert.Equal("Deportes", Main.SeguimientoOpciones.cardItemsProfile.Last().NombreItem);

            // The BEC card is expected to write an information sheet to the log and to leave the
            // popup stack at this count.
            var popups = PopupNavigation.Instance.PopupStack.Count;
            Main.SeguimientoOpciones.cardItemsProfile.Single(c => c.OpcionDetalle == "BEC").SelectTipoSeguimientoCommand.Execute(null);
            Assert.Contains("[sheet] INFORMACIÓN | [Condición de beca] [La beca exige promedio mínimo de 80] [OK]", t.Out.ToString());
            Assert.Equal(popups, PopupNavigation.Instance.PopupStack.Count);
        }

        [Fact]
        public async Task Job28_DetallePorTipo()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var (page, vm) = await Open(t);
            // The number of type rows is the expected card count for every profile.
            var tipos = t.Store.Tables["SeguimientoTipos"].Count;

            // Both students use the CONS type, so the same card is opened on two profiles in turn.
            foreach (var (code, tipo) in new[] { ("20210001", "CONS"), ("20230003", "CONS") })
            {
                await Profile(t, page, vm, code, tipos);
                Main.SeguimientoOpciones.cardItemsProfile.Single(c => c.OpcionDetalle == tipo).SelectTipoSeguimientoCommand.Execute(null);
                // Read after the command has run, to reach the detail view model set up by this
                // selection.
                var d = Main.DetalleTipoSeguimiento;
                // Waits until the detail popup is the last entry on the popup stack.
                var popup = await TestApp.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() as PopPupDetalleSeguimientoEstudiante);
                // Expected detail names are the store rows that match both the student code and
                // the type, in store order.
                var rows = t.Store.Tables["SeguimientoDetalle"].Where(r => r.S("CodigoEstudiante") == code && r.S("OpcionDetalle") == tipo).Select(r => r.S("NombreItem")).ToList();
                await TestApp.Until(() => d.DetalleTipoSeguimiento.Count == rows.Count);
                Assert.Equal(rows, d.DetalleTipoSeguimiento.Select(r => r.NombreItem));
                Assert.Equal(t.Store.Tables["SeguimientoTipos"].Single(r => r.S("OpcionDetalle") == tipo).S("NombreItem"), d.nombreItem);
                // Closes the popup through its private button handler; the stack must then be
                // empty, so no other popup was left open.
                Call(popup, "btn_cerrar_Clicked", null, EventArgs.Empty);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
                await t.Top.Navigation.PopAsync();
            }

            // Reopens the first student, whose CONS type has two detail rows; tapping the first
            // row shows its information sheet.
            await Profile(t, page, vm, "20210001", tipos);
            Main.SeguimientoOpciones.cardItemsProfile.Single(c => c.OpcionDetalle == "CONS").SelectTipoSeguimientoCommand.Execute(null);
            await TestApp.Until(() => Main.DetalleTipoSeguimiento.DetalleTipoSeguimiento.Count == 2);
            Main.DetalleTipoSeguimiento.DetalleTipoSeguimiento[0].SelectTipoSeguimientoCommand.Execute(null);
            Assert.Contains("[sheet] INFORMACIÓN | [Adaptación] [Conversación sobre la carga académica] [OK]", t.Out.ToString());
        }

        [Fact]
        public async Task Job31_SubMenuOpcionesYSinAcceso()
        {
            await using var t = await TestApp.Start();
            await t.LogIn("mlopez@universidad.example", "Clave456");
            var (page, vm) = await Open(t);

            // The submenu handler also gets its row through the MenuItem's CommandParameter.
            Call(page, "Onmenu_Clicked", new MenuItem { CommandParameter = Row(vm, "20230003") }, EventArgs.Empty);
            await TestApp.Until(() => t.Top as SubMenuSeguimientoEstudiantes);
            var menu = Main.SubMenuSeguimiento;
            // The options load after the submenu page shows; this user is expected to get two.
            await TestApp.Until(() => menu.MenuOpc.Count == 2);
            Assert.Equal("Lucía Fernández Soto", menu.nombre);
            // Each option is checked as code, name, subtitle and the student code it carries,
            // which ties every option to the tapped student.
            Assert.Equal(new[] { "CalProm17|Calculadora|Promedio deseado|20230003", "HistAca17|Historial|Promedios por periodo|20230003" },
                menu.MenuOpc.Select(m => $"{m.Codigo}|{m.DisplayName}|{m.SplitInfo}|{m.CodigoEstudiante}"));
            // After refresh there are still two options, so refresh rebuilds the list instead of
            // appending copies.
            await TestApp.Refrescar(menu.RefreshCommand, () => menu.IsRefreshing);
            Assert.Equal(2, menu.MenuOpc.Count);

            // Opens the second option and then the first, popping in between so each page is on
            // top when it is checked.
            menu.MenuOpc[1].SelectOpcionCommand.Execute(null);
            await TestApp.Until(() => t.Top as HistorialSeguimientoPage);
            await t.Top.Navigation.PopAsync();
            menu.MenuOpc[0].SelectOpcionCommand.Execute(null);
            await TestApp.Until(() => t.Top as CalculoPromedioPage);
            await t.Top.Navigation.PopAsync();

            // Removes the logged-in user's Cod_Rol 5 rows from the store; the next submenu open
            // shows the no-access alert and leaves MenuOpc empty.
            t.Store.Tables["UserRoles"].RemoveAll(r => r.S("UserName") == "mlopez" && r.S("Cod_Rol") == "5");
            Call(page, "Onmenu_Clicked", new MenuItem { CommandParameter = Row(vm, "20210001") }, EventArgs.Empty);
            await TestApp.Until(() => t.Out.ToString().Contains("No cuenta con nigun acceso"));
            Assert.Empty(Main.SubMenuSeguimiento.MenuOpc);
        }
    }
}
