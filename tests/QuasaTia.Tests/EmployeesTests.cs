/*
 * Drives the employee-security screens through a TestApp host: each test logs in, opens the
 * employee list from the menu, and walks into an employee's access page, the area roles, the
 * career years or the subjects. The helpers read view models from the MainViewModel singleton.
 * After each navigation a test waits for a new view-model instance rather than reading the old
 * one. Each switch a test flips is checked against rows in t.Store. After RefuseCalls, each toggle
 * is expected to raise one denial alert and leave its switch as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using Xunit;

namespace QuasaTia.Tests
{
    public class EmployeesTests
    {
        /// <summary>
        /// Every view model the tests read comes from this singleton, and navigation puts new
        /// instances into it, so helpers re-read it after each wait instead of caching.
        /// </summary>
        static MainViewModel Main => MainViewModel.GetInstance();

        /// <summary>
        /// Logs in, runs the menu option coded Seg01 and waits for the employee list page with
        /// three groups loaded; the three groups are jperez, mlopez and rgarcia, so different store
        /// data would need this count changed.
        /// </summary>
        static async Task<Seguridad_EmpleadoViewModel> OpenList(TestApp t)
        {
            await t.LogIn();
            var menu = (MenuOpcionesViewModel)t.Top.BindingContext;
            (await TestApp.Until(() => menu.MenuOpc.FirstOrDefault(o => o.Codigo == "Seg01"))).SelectOpcionCommand.Execute(null);
            Assert.IsType<EmpleadosListPage>(await TestApp.Until(() => t.Top as EmpleadosListPage));
            await TestApp.Until(() => Main.EmpleadosList.MyItems.Count == 3);
            return Main.EmpleadosList;
        }

        // Taps the employee in the list (after going back to it) and waits until the page's loads have ended.
        static async Task<RolesUserViewModel> OpenEmployee(TestApp t, string userName, Func<RolesUserViewModel, bool> loaded)
        {
            while (!(t.Top is EmpleadosListPage)) await App.Navigator.PopAsync();
            // Keeps the current RolesUser so the wait below can tell when selecting the employee
            // has installed a new view model; without it, an instance from an earlier visit would
            // pass the check at once.
            var before = Main.RolesUser;
            Main.EmpleadosList.LISEMPLEADOS.First(e => e.UserName == userName).SelectEmpleadosCommand.Execute(null);
            await TestApp.Until(() => t.Top is RolesUserPage && Main.RolesUser != before);
            // The caller's predicate decides when loading is done, for example STUDENTZAMO.Count
            // == 1 for mlopez, because the lists fill asynchronously and asserting earlier could
            // see partial data.
            Assert.True(await TestApp.Until(() => loaded(Main.RolesUser)));
            return Main.RolesUser;
        }

        /// <summary>
        /// Waits until the presence of a row in the table that matches the key pairs equals on, so
        /// passing false waits for the row to disappear.
        /// </summary>
        static Task<bool> Holds(TestApp t, string table, bool on, params (string, string)[] key) =>
            TestApp.Until(() => t.Store.Has(table, key) == on);

        /// <summary>
        /// Counts denial alerts in the captured output: splitting on the alert text gives one more
        /// piece than there are matches, so two alerts give three pieces and a count of 2.
        /// </summary>
        static int Rechazos(TestApp t) => t.Out.ToString().Split("[alert] Error | Authorization has been denied").Length - 1;

        /// <summary>
        /// Returns the names of the rows that pass the predicate, in list order, as an array so
        /// Assert.Equal compares them element by element.
        /// </summary>
        static string[] On<T>(IEnumerable<T> rows, Func<T, bool> on, Func<T, string> name) => rows.Where(on).Select(name).ToArray();

        [Fact]
        public async Task Job19_EmpleadosAgrupadosBusquedaYSeleccion()
        {
            await using var t = await TestApp.Start();
            var vm = await OpenList(t);
            // Each group key is listed with the user names under it; the three groups hold one
            // employee each.
            Assert.Equal(new[] { "J:jperez", "M:mlopez", "R:rgarcia" }, vm.MyItems.Select(g => g.Key + ":" + string.Join(",", g.Select(e => e.UserName))));
            Assert.Equal("Juan Pérez Gómez", vm.MyItems[0][0].Nombres + " " + vm.MyItems[0][0].Apellidos);

            // The filter has spaces around it and still finds mlopez, so the search is expected to
            // ignore surrounding spaces.
            vm.Filter = " lópez ";
            vm.SearchStudentCommand.Execute(null);
            Assert.True(await TestApp.Until(() => vm.MyItems.Count == 1 && vm.MyItems[0].Single().UserName == "mlopez"));
            vm.Filter = "nadie";
            vm.SearchStudentCommand.Execute(null);
            Assert.True(await TestApp.Until(() => vm.MyItems.Count == 0 && vm.LISEMPLEADOS.Count == 0));
            vm.Filter = "GARCIA@";
            vm.SearchStudentCommand.Execute(null);
            // An upper-case filter with a trailing @ is expected to match exactly one employee.
            Assert.True(await TestApp.Until(() => vm.LISEMPLEADOS.Count == 1));
            // Refreshing is expected to bring back all three employees despite the last filter.
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal(3, vm.LISEMPLEADOS.Count);

            // rgarcia's page counts as loaded once both residences are present, and he has no
            // roles assigned.
            var roles = await OpenEmployee(t, "rgarcia", r => r.RESIDENCIASZAMO.Count == 2);
            Assert.Empty(On(roles.ROLESUSER, r => r.RolAsignado, r => r.Nombre_Rol));
        }

        [Fact]
        public async Task Job20_AccesosDelEmpleadoYCadaSwitchGuardado()
        {
            await using var t = await TestApp.Start();
            await OpenList(t);
            // mlopez starts with the Clinica area, the roles Estudiantes and Seguimiento, no
            // inactive permission, two careers, two unassigned residences and student 20230003.
            var vm = await OpenEmployee(t, "mlopez", r => r.STUDENTZAMO.Count == 1);
            Assert.Equal(new[] { "Clinica" }, On(vm.ROLESAREAS, r => r.RolAsignado, r => r.Descripcion_Rol));
            Assert.Equal(4, vm.ROLESAREAS.Count);
            Assert.Equal(new[] { "Estudiantes", "Seguimiento" }, On(vm.ROLESUSER, r => r.RolAsignado, r => r.Nombre_Rol));
            Assert.False(vm.InactivosAD);
            Assert.Equal(new[] { "AGR", "ALI" }, vm.CARRERASZAMO.Select(c => c.CodigoCarrera));
            Assert.Equal(new[] { "Residencia Norte", "Residencia Sur" }, vm.RESIDENCIASZAMO.Select(r => r.NombreEdificios));
            Assert.DoesNotContain(vm.RESIDENCIASZAMO, r => r.EdificioAsiganado);
            Assert.Equal("20230003", vm.STUDENTZAMO.Single(s => s.EstudianteAsignado).CodigoEstudiante);
            // Setting AccesoEst to 1 must show only the residence section and hide the career and
            // student sections.
            vm.AccesoEst = 1;
            Assert.Equal((false, true, false), (vm.IsvisibleCarrera, vm.IsvisibleResidencia, vm.IsvisibleEstudent));

            // Only the Matrícula role and the Registró area have handlers, and Seguimiento has
            // none, so two RolAsignado entries show that each subscribed switch raised exactly
            // once.
            var raised = new List<string>();
            vm.ROLESUSER.First(r => r.Nombre_Rol == "Matrícula").PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            vm.ROLESAREAS.First(r => r.Descripcion_Rol == "Registró").PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            vm.ROLESUSER.First(r => r.Nombre_Rol == "Matrícula").RolAsignado = true;
            vm.ROLESUSER.First(r => r.Nombre_Rol == "Seguimiento").RolAsignado = false;
            vm.ROLESAREAS.First(r => r.Descripcion_Rol == "Registró").RolAsignado = true;
            Assert.Equal(new[] { "RolAsignado", "RolAsignado" }, raised);
            vm.ROLESAREAS.First(r => r.Descripcion_Rol == "Clinica").RolAsignado = false;
            vm.InactivosAD = true;
            vm.RESIDENCIASZAMO.First(r => r.CodigoEdificio == "E02").EdificioAsiganado = true;
            vm.STUDENTZAMO[0].EstudianteAsignado = false;
            // The carlos search is expected to bring student 20220002 into STUDENTZAMO;
            // FirstOrDefault returns null until it arrives.
            vm.Filter = "carlos";
            vm.SearchStudentCommand.Execute(null);
            (await TestApp.Until(() => vm.STUDENTZAMO.FirstOrDefault(s => s.CodigoEstudiante == "20220002"))).EstudianteAsignado = true;
            // Each toggle above must be reflected in the store, with one Holds check per change,
            // in the order the switches were set.
            Assert.True(await Holds(t, "UserRoles", true, ("UserName", "mlopez"), ("Cod_Rol", "3")));
            Assert.True(await Holds(t, "UserRoles", false, ("UserName", "mlopez"), ("Cod_Rol", "5")));
            Assert.True(await Holds(t, "UserAreas", true, ("UserName", "mlopez"), ("Area", "Registró")));
            Assert.True(await Holds(t, "UserAreas", false, ("UserName", "mlopez"), ("Area", "Clinica")));
            Assert.True(await Holds(t, "PermisoInactivos", true, ("UserName", "mlopez")));
            Assert.True(await Holds(t, "UserEdificios", true, ("UserName", "mlopez"), ("CodigoEdificio", "E02")));
            Assert.True(await Holds(t, "UserStudents", false, ("UserName", "mlopez"), ("CodigoEstudiante", "20230003")));
            Assert.True(await Holds(t, "UserStudents", true, ("UserName", "mlopez"), ("CodigoEstudiante", "20220002")));

            // Keeps the inactive-permission row so the Assert.Same after the refresh can show that
            // refreshing does not rewrite it.
            var inactivos = t.Store.Of("PermisoInactivos", "UserName", "mlopez").Single();
            // Reopening the employee loads from the store, so the page must now show every saved
            // toggle; the predicate also waits for InactivosAD.
            vm = await OpenEmployee(t, "mlopez", r => r.STUDENTZAMO.Count == 1 && r.InactivosAD);
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Same(inactivos, t.Store.Of("PermisoInactivos", "UserName", "mlopez").Single());
            Assert.Equal(new[] { "Registró" }, On(vm.ROLESAREAS, r => r.RolAsignado, r => r.Descripcion_Rol));
            Assert.Equal(new[] { "Estudiantes", "Matrícula" }, On(vm.ROLESUSER, r => r.RolAsignado, r => r.Nombre_Rol));
            Assert.Equal(new[] { "E02" }, On(vm.RESIDENCIASZAMO, r => r.EdificioAsiganado, r => r.CodigoEdificio));
            Assert.Equal("20220002", vm.STUDENTZAMO.Single().CodigoEstudiante);
            vm.InactivosAD = false;
            Assert.True(await Holds(t, "PermisoInactivos", false, ("UserName", "mlopez")));

            // From here the server refuses every call; each of the five changes below should raise
            // one denial alert and put its switch back, so the assertions re-check the state from
            // before the refusal.
            t.RefuseCalls();
            vm.ROLESUSER.First(r => r.Nombre_Rol == "Matrícula").RolAsignado = false;
            vm.ROLESAREAS.First(r => r.Descripcion_Rol == "Registró").RolAsignado = false;
            vm.InactivosAD = true;
            vm.RESIDENCIASZAMO.First(r => r.CodigoEdificio == "E02").EdificioAsiganado = false;
            vm.STUDENTZAMO.Single().EstudianteAsignado = false;
            Assert.True(await TestApp.Until(() => Rechazos(t) == 5));
            Assert.Equal(new[] { "Registró" }, On(vm.ROLESAREAS, r => r.RolAsignado, r => r.Descripcion_Rol));
            Assert.Equal(new[] { "Estudiantes", "Matrícula" }, On(vm.ROLESUSER, r => r.RolAsignado, r => r.Nombre_Rol));
            Assert.Equal(new[] { "E02" }, On(vm.RESIDENCIASZAMO, r => r.EdificioAsiganado, r => r.CodigoEdificio));
            Assert.True(!vm.InactivosAD && vm.STUDENTZAMO.Single().EstudianteAsignado);
        }

        [Fact]
        public async Task Job21_RolesDelAreaYSwitches()
        {
            await using var t = await TestApp.Start();
            await OpenList(t);
            var vm = await OpenEmployee(t, "mlopez", r => r.STUDENTZAMO.Count == 1);
            // Opening Clinica's roles lists five roles, and only Estudiantes is assigned.
            vm.ROLESAREAS.First(r => r.Descripcion_Rol == "Clinica").SelectRolAreaCommand.Execute(null);
            Assert.IsType<RolesUserAreaPage>(await TestApp.Until(() => t.Top as RolesUserAreaPage));
            var area = Main.RolesXArea;
            Assert.True(await TestApp.Until(() => area.ROLESAREAS1.Count == 5));
            Assert.Equal(new[] { "Estudiantes" }, On(area.ROLESAREAS1, r => r.RolAsignado, r => r.Nombre_Rol));
            await TestApp.Refrescar(area.RefreshCommand, () => area.IsRefreshing);
            Assert.Equal(5, area.ROLESAREAS1.Count);

            // Only Fotografías has a handler, so a single RolAsignado entry shows that assigning
            // it raised one notification.
            var raised = new List<string>();
            area.ROLESAREAS1.First(r => r.Nombre_Rol == "Fotografías").PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            area.ROLESAREAS1.First(r => r.Nombre_Rol == "Fotografías").RolAsignado = true;
            Assert.Equal("RolAsignado", raised.Single());
            area.ROLESAREAS1.First(r => r.Nombre_Rol == "Estudiantes").RolAsignado = false;
            // The two switches must appear in the store as one added and one removed AreaRoles row
            // for Clinica.
            Assert.True(await Holds(t, "AreaRoles", true, ("Area", "Clinica"), ("Cod_Rol", "4")));
            Assert.True(await Holds(t, "AreaRoles", false, ("Area", "Clinica"), ("Cod_Rol", "2")));
            await App.Navigator.PopAsync();
            vm.ROLESAREAS.First(r => r.Descripcion_Rol == "Clinica").SelectRolAreaCommand.Execute(null);
            // Reopening must build a new RolesXArea; the expression returns null until both the
            // new instance and its five roles exist.
            area = await TestApp.Until(() => Main.RolesXArea != area && Main.RolesXArea.ROLESAREAS1.Count == 5 ? Main.RolesXArea : null);
            Assert.Equal(new[] { "Fotografías" }, On(area.ROLESAREAS1, r => r.RolAsignado, r => r.Nombre_Rol));

            // With calls refused, unassigning Fotografías produces one denial alert and the switch
            // stays on.
            t.RefuseCalls();
            area.ROLESAREAS1.First(r => r.Nombre_Rol == "Fotografías").RolAsignado = false;
            Assert.True(await TestApp.Until(() => Rechazos(t) == 1));
            Assert.Equal(new[] { "Fotografías" }, On(area.ROLESAREAS1, r => r.RolAsignado, r => r.Nombre_Rol));
        }

        /// <summary>
        /// Runs a career's select command and waits for a new aniosCarrera instance with its four
        /// years; the before reference stops an earlier instance from passing the wait, as when AGR
        /// is reopened.
        /// </summary>
        static async Task<AniosCarreraViewModel> OpenCareer(TestApp t, RolesUserViewModel vm, string carrera)
        {
            var before = Main.aniosCarrera;
            vm.CARRERASZAMO.First(c => c.CodigoCarrera == carrera).SelectCarreraAsignadaCommand.Execute(null);
            await TestApp.Until(() => t.Top is AniosCarreraPage && Main.aniosCarrera != before);
            Assert.True(await TestApp.Until(() => Main.aniosCarrera.ANIOSZAMO.Count == 4));
            return Main.aniosCarrera;
        }

        [Fact]
        public async Task Job22_AniosDeCarreraYSwitches()
        {
            await using var t = await TestApp.Start();
            await OpenList(t);
            var vm = await OpenEmployee(t, "mlopez", r => r.STUDENTZAMO.Count == 1);
            // mlopez starts with only the fourth year of AGR assigned.
            var anios = await OpenCareer(t, vm, "AGR");
            Assert.Equal(new[] { "Cuarto Año" }, On(anios.ANIOSZAMO, a => a.AnioAsiganado, a => a.AnoCarreraLetras));
            await TestApp.Refrescar(anios.RefreshCommand, () => anios.IsRefreshing);
            Assert.Equal(4, anios.ANIOSZAMO.Count);

            anios.ANIOSZAMO.First(a => a.AnoCarrera == 1).AnioAsiganado = true;
            anios.ANIOSZAMO.First(a => a.AnoCarrera == 4).AnioAsiganado = false;
            // Year rows are keyed by user, career and year number, so AGR year 1 is added and AGR
            // year 4 is removed.
            Assert.True(await Holds(t, "UserAnios", true, ("UserName", "mlopez"), ("CodigoCarrera", "AGR"), ("AnoCarrera", "1")));
            Assert.True(await Holds(t, "UserAnios", false, ("UserName", "mlopez"), ("CodigoCarrera", "AGR"), ("AnoCarrera", "4")));
            await App.Navigator.PopAsync();
            // Reopening AGR reads the stored years, so Primer Año is now the only year assigned.
            Assert.Equal(new[] { "Primer Año" }, On((await OpenCareer(t, vm, "AGR")).ANIOSZAMO, a => a.AnioAsiganado, a => a.AnoCarreraLetras));
            var ali = await OpenCareer(t, vm, "ALI");
            Assert.Empty(On(ali.ANIOSZAMO, a => a.AnioAsiganado, a => a.AnoCarreraLetras));

            t.RefuseCalls();
            ali.ANIOSZAMO[0].AnioAsiganado = true;
            Assert.True(await TestApp.Until(() => Rechazos(t) == 1));
            Assert.Empty(On(ali.ANIOSZAMO, a => a.AnioAsiganado, a => a.AnoCarreraLetras));
        }

        [Fact]
        public async Task Job23_AsignaturasDelAnioYSwitches()
        {
            await using var t = await TestApp.Start();
            await OpenList(t);
            var vm = await OpenEmployee(t, "mlopez", r => r.STUDENTZAMO.Count == 1);
            // Keeps the fourth-year row so its command can reopen the subjects after popping back.
            var cuarto = (await OpenCareer(t, vm, "AGR")).ANIOSZAMO.First(a => a.AnoCarrera == 4);
            cuarto.SelectClasesAsignadaCommand.Execute(null);
            Assert.IsType<Asignatura_Asignada_Page>(await TestApp.Until(() => t.Top as Asignatura_Asignada_Page));
            var asig = Main.AsignaturasCarrera;
            Assert.True(await TestApp.Until(() => asig.ASIGNATURASUSER.Count == 2));
            // Subjects are paired with their assigned flag in list order: Fitopatología is on and
            // Economía Agrícola is off.
            Assert.Equal(new[] { "Fitopatología=True", "Economía Agrícola=False" }, asig.ASIGNATURASUSER.Select(a => a.Asignatura + "=" + a.AsignaturaAsignada));
            await TestApp.Refrescar(asig.RefreshCommand, () => asig.IsRefreshing);
            Assert.Equal(2, asig.ASIGNATURASUSER.Count);

            asig.ASIGNATURASUSER[1].AsignaturaAsignada = true;
            asig.ASIGNATURASUSER[0].AsignaturaAsignada = false;
            // Swapping the two flags must add AGR402 and remove AGR401 for mlopez, which follows
            // the order of the two subjects.
            Assert.True(await Holds(t, "UserAsignaturas", true, ("UserName", "mlopez"), ("CodigoActividadAcademica", "AGR402")));
            Assert.True(await Holds(t, "UserAsignaturas", false, ("UserName", "mlopez"), ("CodigoActividadAcademica", "AGR401")));
            await App.Navigator.PopAsync();
            cuarto.SelectClasesAsignadaCommand.Execute(null);
            // As with the area roles, this waits for a new AsignaturasCarrera that holds both
            // subjects.
            asig = await TestApp.Until(() => Main.AsignaturasCarrera != asig && Main.AsignaturasCarrera.ASIGNATURASUSER.Count == 2 ? Main.AsignaturasCarrera : null);
            Assert.Equal(new[] { "Economía Agrícola" }, On(asig.ASIGNATURASUSER, a => a.AsignaturaAsignada, a => a.Asignatura));

            t.RefuseCalls();
            asig.ASIGNATURASUSER[1].AsignaturaAsignada = false;
            Assert.True(await TestApp.Until(() => Rechazos(t) == 1));
            Assert.Equal(new[] { "Economía Agrícola" }, On(asig.ASIGNATURASUSER, a => a.AsignaturaAsignada, a => a.Asignatura));
        }

        [Fact]
        public async Task Job20_ServidorRechazaMuestraMensajeYSeDetiene()
        {
            await using var t = await TestApp.Start();
            await OpenList(t);
            // Calls are refused before the employee is opened, so the page must show the full
            // denial message and load no areas or roles.
            t.RefuseCalls();
            Main.EmpleadosList.LISEMPLEADOS.First(e => e.UserName == "mlopez").SelectEmpleadosCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[alert] Error | Authorization has been denied for this request.")));
            Assert.Empty(Main.RolesUser.ROLESAREAS);
            Assert.Empty(Main.RolesUser.ROLESUSER);
        }
    }
}
