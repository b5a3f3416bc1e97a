/*
 * Drives the app end to end through its view models against the local backend and its sample data,
 * covering the student list, a student's menu and the detail screens. Each test starts a fresh
 * TestApp and logs in. Buscar opens the list from the home menu, Menu narrows it to one student
 * and opens that student's menu, and Opcion runs one menu entry. Screen view models are read from
 * the MainViewModel singleton only after their page is on top. Alerts, sheets and opened links are
 * checked as text in the console transcript t.Out.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace QuasaTia.Tests
{
    // Jobs 5-10: choose a student, the student's menu, general data, requirements, absences, history.
    public class StudentsTests
    {
        /// <summary>
        /// Each screen's view model is reached through this singleton, so tests read it again after
        /// every navigation instead of keeping an old reference.
        /// </summary>
        static MainViewModel Main => MainViewModel.GetInstance();

        /// <summary>
        /// Taps the "Est1" home entry and waits for SelectStudentPage to be on top and for at least
        /// one group in MyItems, so callers get a loaded list; internal so other test classes can
        /// reuse it.
        /// </summary>
        internal static async Task<SelectStudentViewModel> Buscar(TestApp t)
        {
            var home = (MenuOpcionesViewModel)t.Top.BindingContext;
            (await TestApp.Until(() => home.MenuOpc.FirstOrDefault(o => o.Codigo == "Est1"))).SelectOpcionCommand.Execute(null);
            await TestApp.Until(() => t.Top as SelectStudentPage);
            var vm = Main.SelectStudent;
            await TestApp.Until(() => vm.MyItems.Count > 0);
            return vm;
        }

        /// <summary>
        /// Waits until Students has exactly count entries and every FullName contains the filter; a
        /// search with no match never meets this and would time out, so such cases run the command
        /// directly.
        /// </summary>
        static async Task<SelectStudentViewModel> Filtrar(SelectStudentViewModel vm, string filtro, int count)
        {
            vm.Filter = filtro;
            vm.SearchStudentCommand.Execute(null);
            // A false predicate equals default(bool), so Until keeps polling every 20 ms and
            // throws TimeoutException after 10 s.
            await TestApp.Until(() => vm.Students.Count == count && vm.Students.All(s => s.FullName.Contains(filtro)));
            return vm;
        }

        /// <summary>
        /// The name must match exactly one student, because Filtrar is called with count 1 and
        /// entry [0] is selected.
        /// </summary>
        static async Task<DatosStudentViewModel> Menu(TestApp t, SelectStudentViewModel vm, string nombre)
        {
            (await Filtrar(vm, nombre, 1)).Students[0].SelectStudentCommand.Execute(null);
            await TestApp.Until(() => t.Top as MenuDatosEstudiantes);
            var d = Main.DatosStudent;
            await TestApp.Until(() => d.MenuOpc.Count > 0);
            return d;
        }

        /// <summary>
        /// Single throws if the code is missing or appears twice; without pagina the call returns
        /// right after Execute, for entries that show a sheet rather than a page.
        /// </summary>
        static async Task Opcion(TestApp t, DatosStudentViewModel d, string codigo, Type pagina = null)
        {
            d.MenuOpc.Single(o => o.Codigo == codigo).SelectOpcionStudentCommand.Execute(null);
            // Compares the exact type, so a derived page type would not match.
            if (pagina != null) await TestApp.Until(() => t.Top.GetType() == pagina);
        }

        [Fact]
        public async Task Job5_ListaAgrupadaBusquedaYNoEncontrado()
        {
            // await using stops and disposes the backend at the end; tests run one at a time
            // because console streams and environment variables are process-wide.
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Buscar(t);
            // The default login sees all five students, in this order.
            Assert.Equal(new[] { "20210001", "20220002", "20230003", "20190004", "20250005" }, vm.Students.Select(s => s.CodigoEstudiante));
            Assert.Equal(new[] { "A", "C", "D", "L", "P" }, vm.MyItems.Select(g => g.Key));
            // The photo address is built from a base path plus the student code and ".jpg".
            Assert.Equal("https://empleados.escuela.example/DesktopModules/Upload/fotosestudiantes/20230003.jpg", vm.Students[2].FullLogo);
            await Filtrar(vm, "Lucía", 1);
            Assert.Equal("20230003", vm.Students[0].CodigoEstudiante);
            await Filtrar(vm, "Méndez", 1);
            Assert.Equal("Guatemala", vm.Students[0].PaisNacimiento);
            // No student matches, so Filtrar would time out; success is the not-found alert in the
            // transcript.
            vm.Filter = "Zacarías";
            vm.SearchStudentCommand.Execute(null);
            await TestApp.Until(() => t.Out.ToString().Contains("[alert] Notificación | Estudiante no encontrado"));
            Assert.Empty(vm.Students);
            // Refrescar asserts IsRefreshing is already true right after Execute, then waits for
            // false; the list comes back with all five students.
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal(5, vm.Students.Count);
        }

        [Fact]
        public async Task Job5_UsuarioVeSoloSusEstudiantes()
        {
            await using var t = await TestApp.Start();
            // This user sees only two students, so a name outside that list gives the not-found
            // alert.
            await t.LogIn("mlopez@universidad.example", "Clave456");
            var vm = await Buscar(t);
            Assert.Equal(new[] { "20210001", "20230003" }, vm.Students.Select(s => s.CodigoEstudiante));
            vm.Filter = "Carlos";
            vm.SearchStudentCommand.Execute(null);
            await TestApp.Until(() => t.Out.ToString().Contains("Estudiante no encontrado"));
        }

        [Fact]
        public async Task Job6_MenuDelEstudianteYCorreo()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var d = await Menu(t, await Buscar(t), "Ana María");
            // Nine entries in fixed order; index 2 is "Falt1", checked next.
            Assert.Equal(new[] { "Dat1", "Matr1", "Falt1", "Hist1", "Clas1", "Clin1", "Perm1", "Comp1", "dola1" }, d.MenuOpc.Select(o => o.Codigo));
            var falt = d.MenuOpc[2];
            Assert.Equal(("Faltas", "Ausencias registradas", "20210001", "Ana María Rodríguez Paz"), (falt.DisplayName, falt.SplitInfo, falt.CodigoEstudiante, falt.FullName));
            Assert.EndsWith("/20210001.jpg", d.IMAGE);
            await TestApp.Refrescar(d.RefreshCommand, () => d.IsRefreshing);
            Assert.Equal(9, d.MenuOpc.Count);
            var page = (MenuDatosEstudiantes)t.Top;
            // The test puts CorreoPersonal into the label named email, then runs the private tap
            // handler by reflection with a null sender; the assertion expects a mailto link with
            // that address.
            page.FindByName<Label>("email").Text = d.CorreoPersonal;
            typeof(MenuDatosEstudiantes).GetMethod("TapGestureRecognizer_Tapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });
            Assert.Contains("[open] mailto:ana.rodriguez@correo.example", t.Out.ToString());
            // PopAsync returns to the student menu before the next entry is opened.
            await Opcion(t, d, "Matr1", typeof(InfoStudentPage));
            await t.Top.Navigation.PopAsync();
            await Opcion(t, d, "Falt1", typeof(FaltaStudentPage));
        }

        [Fact]
        public async Task Job7_DatosGenerales()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Buscar(t);
            // "Dat1" gets no page type because its result is an action sheet written to the
            // transcript.
            await Opcion(t, await Menu(t, vm, "Ana María"), "Dat1");
            await TestApp.Until(() => t.Out.ToString().Contains("[sheet] Datos Generales"));
            // The whole sheet line is compared: fields in order, an empty field shown as [], and a
            // Cancel button.
            Assert.Contains("[sheet] Datos Generales | [20210001] [Ana María Rodríguez Paz] [AGR] [Ingeniería Agronómica] [Honduras] [22] [Residencia Norte] [N-12] [2] [A1] [A] [SI] [----------------------------------------] [P1234567] [0801-2004-00001] [] [RN-0001] [Cancel]", t.Out.ToString());
            await t.Top.Navigation.PopAsync();
            // The first list view model is reused; Menu filters it again for the second student.
            await Opcion(t, await Menu(t, vm, "Carlos"), "Dat1");
            await TestApp.Until(() => t.Out.ToString().Contains("[20220002] [Carlos Méndez Ruiz] [AGR] [Ingeniería Agronómica] [Guatemala] [21] [Residencia Sur] [S-04] [4]"));
        }

        [Fact]
        public async Task Job8_RequisitosDeMatricula()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Buscar(t);
            // Each pair holds a name and the expected Estado of its three requirements, in display
            // order.
            foreach (var (nombre, estados) in new[] { ("Ana María", new[] { true, true, false }), ("Lucía", new[] { false, false, true }) })
            {
                await Opcion(t, await Menu(t, vm, nombre), "Matr1", typeof(InfoStudentPage));
                var info = Main.InfoStudent;
                await TestApp.Until(() => info.Requisit.Count == 3);
                Assert.StartsWith(nombre, info.FullNameEst);
                Assert.Equal(new[] { "Pago de matrícula", "Examen médico", "Fotografía" }, info.Requisit.Select(r => r.RequisitoMatricula));
                // PrimeraLetra holds the first letter of each requirement name.
                Assert.Equal(new[] { "P", "E", "F" }, info.Requisit.Select(r => r.PrimeraLetra));
                Assert.Equal(estados, info.Requisit.Select(r => r.Estado));
                await TestApp.Refrescar(info.RefreshCommandREqui, () => info.IsRefreshing);
                Assert.Equal(3, info.Requisit.Count);
                // PopToRootAsync returns to the home page, whose view model Buscar needs, so the
                // list is opened afresh each round.
                await t.Top.Navigation.PopToRootAsync();
                vm = await Buscar(t);
            }
        }

        [Fact]
        public async Task Job9_FaltasResumenAvisoHistorialPendientes()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Buscar(t);
            await Opcion(t, await Menu(t, vm, "Ana María"), "Falt1", typeof(FaltaStudentPage));
            var f = Main.SelectStudentFalta;
            // FaltaPendienteAprobar is used as the sign that loading has ended; all counts are
            // strings.
            await TestApp.Until(() => f.FaltaPendienteAprobar != null);
            Assert.Equal(("8", "7", "5", "4", "1"), (f.FALTATOTALES, f.FALTANOACTUAL, f.FALTAPERIODOACTUAL, f.ANOCARRERA, f.FaltaPendienteAprobar));
            Assert.Contains("[alert] Notificación | Solo requiere 2 faltas para ser retirado.", t.Out.ToString());
            // Pairs of (Ano, TotalAno); 1 + 7 = 8, the total above.
            Assert.Equal(new[] { (2025, 1), (2026, 7) }, f.FALTARESUMEN.Select(r => ((int)r.Ano, (int)r.TotalAno)));
            Assert.Equal(new[] { "Falta injustificada", "Falta justificada", "Falta injustificada", "Llegada tarde" }, f.FALTA.Select(x => x.Descripcion));
            Assert.Equal("Falta injustificada", f.FALTAPROVAR.Single().DescripcionTipoAccion);
            // With absences on record, both placeholder flags are off.
            Assert.False(f.IsvisibleHistorico || f.IsvisiblePendiente);

            await t.Top.Navigation.PopAsync();
            await Opcion(t, await Menu(t, vm, "Lucía"), "Falt1", typeof(FaltaStudentPage));
            f = Main.SelectStudentFalta;
            await TestApp.Until(() => f.FaltaPendienteAprobar != null);
            Assert.Equal(("1", "1", "1", "1"), (f.FALTATOTALES, f.FALTANOACTUAL, f.FALTAPERIODOACTUAL, f.FaltaPendienteAprobar));
            Assert.Equal(new[] { (2026, 1) }, f.FALTARESUMEN.Select(r => ((int)r.Ano, (int)r.TotalAno)));
            Assert.Equal("Llegada tarde", f.FALTA.Single().Descripcion);
            // Refreshing reloads without duplicating the single absence.
            await TestApp.Refrescar(f.RefreshCommand, () => f.IsRefreshing);
            Assert.Single(f.FALTA);
            Assert.Equal("Falta injustificada", f.FALTAPROVAR.Single().DescripcionTipoAccion);

            await t.Top.Navigation.PopAsync();
            await Opcion(t, await Menu(t, vm, "Diego"), "Falt1", typeof(FaltaStudentPage));
            f = Main.SelectStudentFalta;
            await TestApp.Until(() => f.FaltaPendienteAprobar != null);
            Assert.Equal(("0", "0", "0"), (f.FALTATOTALES, f.FALTANOACTUAL, f.FaltaPendienteAprobar));
            // With no absences, both placeholder flags are on and the summary is empty.
            Assert.True(f.IsvisibleHistorico && f.IsvisiblePendiente);
            Assert.Empty(f.FALTARESUMEN);
            // Split leaves one extra piece per occurrence, so after Skip(1) Single proves the
            // warning came only once across all three students.
            Assert.Single(t.Out.ToString().Split("Solo requiere").Skip(1));
            // DeepClone copies the row so the original stays unchanged; re-keying the copy gives
            // the last student one absence, and the refresh must fetch it from the backend.
            var falta = t.Store.Tables["Faltas"].First(r => r["CodigoEstudiante"].ToString() == "20230003").DeepClone().AsObject();
            falta["CodigoEstudiante"] = "20250005";
            t.Store.Tables["Faltas"].Add(falta);
            await TestApp.Refrescar(f.RefreshCommand, () => f.IsRefreshing);
            Assert.Equal("Llegada tarde", f.FALTA.Single().Descripcion);
            // Only the history placeholder turns off; the pending one stays on.
            Assert.True(!f.IsvisibleHistorico && f.IsvisiblePendiente);
        }

        [Fact]
        public async Task Job10_HistorialAcademico()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Buscar(t);
            await Opcion(t, await Menu(t, vm, "Ana María"), "Hist1", typeof(HistorialStudentPage));
            var h = Main.HISTORIALStudent;
            // Five listed activities mark the load as done.
            await TestApp.Until(() => h.HISTORIAListado.Count == 5);
            Assert.Equal(("82.62 %", "88 %", "2", "3"), (h.PeriodoGlobal, h.PeriodoUltTrimetre, h.RANKING, h.CantidadPeriodos));
            // Periods come newest first.
            Assert.Equal(new[] { "2026 2", "2026 1", "2025 3" }, h.HISTORIAL.Select(x => x.AnoF + " " + x.PeriodoF));
            Assert.Equal("Genética", h.HISTORIAListado[0].DescripcionActividad);
            Assert.False(h.IsvisibleProm || h.IsvisibleClase);

            await t.Top.Navigation.PopAsync();
            await Opcion(t, await Menu(t, vm, "Carlos"), "Hist1", typeof(HistorialStudentPage));
            h = Main.HISTORIALStudent;
            await TestApp.Until(() => h.HISTORIAListado.Count == 2);
            Assert.Equal(("77.57 %", "81 %", "4", "2"), (h.PeriodoGlobal, h.PeriodoUltTrimetre, h.RANKING, h.CantidadPeriodos));
            Assert.Equal(new[] { "2026 2", "2026 1" }, h.HISTORIAL.Select(x => x.AnoF + " " + x.PeriodoF));
            Assert.Equal(new[] { "Química Orgánica", "Botánica" }, h.HISTORIAListado.Select(x => x.DescripcionActividad));

            await t.Top.Navigation.PopAsync();
            await Opcion(t, await Menu(t, vm, "Diego"), "Hist1", typeof(HistorialStudentPage));
            h = Main.HISTORIALStudent;
            // For a student with no history the lists stay empty, so the visible placeholder is
            // the only sign loading has finished.
            await TestApp.Until(() => h.IsvisibleClase);
            Assert.Equal(("5", "0"), (h.RANKING, h.CantidadPeriodos));
            Assert.True(h.IsvisibleProm);
            Assert.Empty(h.HISTORIAL);
            // Re-keys a copy of the first history row to the student without history; after the
            // refresh both placeholders must hide.
            var nota = t.Store.Tables["Historial"][0].DeepClone().AsObject();
            nota["CodigoEstudiante"] = "20250005";
            t.Store.Tables["Historial"].Add(nota);
            await TestApp.Refrescar(h.RefreshCommand, () => h.IsRefreshing);
            Assert.Single(h.HISTORIAL);
            Assert.False(h.IsvisibleProm || h.IsvisibleClase);
        }
    }
}
