/*
 * Checks the per-student record screens reached from the home menu. Abrir walks the whole path on
 * every call and takes the screen's view model from the main instance through a callback, so it is
 * read only after the option was selected. Filas lists a student's rows from a store table as JSON
 * strings, used for counting. Expected values come from the store's tables where possible. Several
 * tests add or remove store rows and then refresh, to check that each screen follows the data.
 */
using System.Linq;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using Xunit;

namespace QuasaTia.Tests
{
    // Jobs 11-16: classes and modules, module grade detail, clinic, exit permits, complements, charges and scholarships.
    public class StudentRecordsTests
    {
        static MainViewModel Main => MainViewModel.GetInstance();

        // From the home menu: Est1, search the code, tap the student, then the option of the student's menu.
        static async Task<T> Abrir<T>(TestApp t, string code, string opcion, System.Func<T> vm) where T : class
        {
            // Pops to the root first so that every call starts from the home page, wherever the
            // previous call left the app.
            await t.Top.Navigation.PopToRootAsync();
            // StudentsTests.Buscar yields the student list view model.
            var lista = await StudentsTests.Buscar(t);
            lista.Filter = code;
            lista.SearchStudentCommand.Execute(null);
            (await TestApp.Until(() => lista.Students.Count == 1 ? lista.Students.FirstOrDefault(s => s.CodigoEstudiante == code) : null)).SelectStudentCommand.Execute(null);
            // Waits until the student menu page is on top and its options include the requested
            // code.
            var item = await TestApp.Until(() => t.Top is MenuDatosEstudiantes ? Main.DatosStudent.MenuOpc.FirstOrDefault(m => m.Codigo == opcion) : null);
            item.SelectOpcionStudentCommand.Execute(null);
            // The callback runs last, so it returns the view model after the option's command has
            // run.
            return vm();
        }

        /// <summary>
        /// key defaults to CodigoEstudiante; the account table is queried with est_carne instead.
        /// </summary>
        static string[] Filas(TestApp t, string table, string code, string key = "CodigoEstudiante") =>
            t.Store.Tables[table].Where(r => r[key].ToString() == code).Select(r => r.ToJsonString()).ToArray();

        [Fact]
        public async Task Job11_ClasesYModulosYSinMatricula()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            // Two enrolled students go through the same checks.
            foreach (var code in new[] { "20210001", "20220002" })
            {
                var vm = await Abrir(t, code, "Clas1", () => Main.ClasesStudent);
                var rows = t.Store.Tables["Matricula"].Where(r => r["CodigoEstudiante"].ToString() == code).ToList();
                // Waits until modules appear before checking both lists.
                await TestApp.Until(() => vm.MODULOS.Count > 0);
                Assert.IsType<ClasesStudentPage>(t.Top);
                // Rows are split on TipoActividad: Asignatura rows are the classes and Modulo rows
                // are the modules, each in store order.
                Assert.Equal(rows.Where(r => r["TipoActividad"].ToString() == "Asignatura").Select(r => r["Asignatura"].ToString()), vm.CLASES.Select(c => c.Asignatura));
                Assert.Equal(rows.Where(r => r["TipoActividad"].ToString() == "Modulo").Select(r => r["Asignatura"].ToString()), vm.MODULOS.Select(c => c.Asignatura));
                // Compared with rows[0], so the student's first stored row is a class; NotaFinal
                // is its Nota followed by a space and a percent sign.
                Assert.Equal(rows[0]["Nota"] + " %", vm.CLASES[0].NotaFinal);
                // Both empty-list flags stay off when there is data.
                Assert.False(vm.IsVisibleAsiganatura || vm.IsVisible);
            }
            // With no enrollment, both empty messages are set and both flags are on.
            var vacio = await Abrir(t, "20250005", "Clas1", () => Main.ClasesStudent);
            await TestApp.Until(() => vacio.NotModulo);
            Assert.Equal("No hay Clases Matrículadas.", vacio.NotAsignatura);
            Assert.Equal("No hay modulos matrículados.", vacio.NotModulo);
            Assert.True(vacio.IsVisibleAsiganatura && vacio.IsVisible);
            // Copies a class row to the empty student; after refresh one class shows and only the
            // class flag turns off, while the module flag stays on.
            var clase = t.Store.Tables["Matricula"].First(r => r["TipoActividad"].ToString() == "Asignatura").DeepClone().AsObject();
            clase["CodigoEstudiante"] = "20250005";
            t.Store.Tables["Matricula"].Add(clase);
            await TestApp.Refrescar(vacio.RefreshCommand, () => vacio.IsRefreshing);
            Assert.Single(vacio.CLASES);
            Assert.True(!vacio.IsVisibleAsiganatura && vacio.IsVisible);
        }

        [Fact]
        public async Task Job12_DetalleDelModulo()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var clases = await Abrir(t, "20210001", "Clas1", () => Main.ClasesStudent);
            (await TestApp.Until(() => clases.MODULOS.FirstOrDefault())).SelectModuloCommand.Execute(null);
            var m = Main.ModulosAH;
            // Waits until NotaTotal has a value before reading the detail.
            await TestApp.Until(() => m.NotaTotal);
            Assert.IsType<EvaluacionPorModulo>(t.Top);
            // T1 to T5 are the column headers; with five headers T5 is visible and T6 is not.
            Assert.Equal(new[] { "HS", "HE", "CSI", "TTF", "AP" }, new[] { m.T1, m.T2, m.T3, m.T4, m.T5 });
            Assert.True(m.IsVisibleT5 && !m.IsVisibleT6);
            // Grades have two decimals and a leading space; the 0.00 row is expected red and the
            // others black.
            Assert.Equal(new[] { " 92.00", " 65.00", " 0.00" }, m.DETALLECALIFICAION_TRA_RUT.Select(r => r.CalificacionxDiaAH));
            Assert.Equal("07/09/2026", m.DETALLECALIFICAION_TRA_RUT[0].FechaNotaAH);
            Assert.True(m.DETALLECALIFICAION_TRA_RUT[0].V5 && !m.DETALLECALIFICAION_TRA_RUT[0].V6);
            Assert.Equal(new[] { Xamarin.Forms.Color.Black, Xamarin.Forms.Color.Black, Xamarin.Forms.Color.Red }, m.DETALLECALIFICAION_TRA_RUT.Select(r => r.AlertColorCalif));
            Assert.Equal(new[] { "Examen oral de cultivos", "Informe escrito de cosecha" }, m.EVAESTRATEGIA.Select(e => e.Descripcion));
            // The totals add up: 36.63 + 24.68 = 61.31, so NotaTotal is TotalTrabRutinario plus
            // TotalEvaOralEsc.
            Assert.Equal(("Módulo de Producción Vegetal", " 36.63", " 24.68", " 61.31"), (m.Asignatura, m.TotalTrabRutinario, m.TotalEvaOralEsc, m.NotaTotal));
            Assert.True(m.IsVisibleResumen);
            await TestApp.Refrescar(m.RefreshCommand, () => m.IsRefreshing);
            Assert.Equal(3, m.DETALLECALIFICAION_TRA_RUT.Count);
            // The history command shows the row's partial notes in one alert, one per line, and
            // the evaluation command shows that evaluation's grade.
            m.DETALLECALIFICAION_TRA_RUT[0].HISTORIAListcommand.Execute(null);
            m.EVAESTRATEGIA[1].EvaLuacionOE.Execute(null);
            Assert.Contains("[alert] 07/09/2026 | N1 - HS: 90\nN2 - HE: 85", t.Out.ToString());
            Assert.Contains("[alert] Informe escrito de cosecha | Nota: 76.50", t.Out.ToString());

            var otro = await Abrir(t, "20220002", "Clas1", () => Main.ClasesStudent);
            (await TestApp.Until(() => otro.MODULOS.FirstOrDefault())).SelectModuloCommand.Execute(null);
            var m2 = Main.ModulosAH;
            await TestApp.Until(() => m2.NotaTotal);
            // The second student shows three headers with AP third and T4 hidden, so the headers
            // follow the student's data.
            Assert.Equal(("HS", "HE", "AP", false), (m2.T1, m2.T2, m2.T3, m2.IsVisibleT4));
            Assert.Equal(new[] { " 85.00", " 85.00" }, m2.DETALLECALIFICAION_TRA_RUT.Select(r => r.CalificacionxDiaAH));
            Assert.Equal(" 86.80", m2.NotaTotal);

            // After this student's EvaluacionesOE rows are removed, TotalEvaOralEsc is empty and
            // NotaTotal falls from 86.80 to 59.50.
            t.Store.Tables["EvaluacionesOE"].RemoveAll(r => r["CodigoEstudiante"].ToString() == "20220002");
            otro = await Abrir(t, "20220002", "Clas1", () => Main.ClasesStudent);
            (await TestApp.Until(() => otro.MODULOS.FirstOrDefault())).SelectModuloCommand.Execute(null);
            var m3 = Main.ModulosAH;
            await TestApp.Until(() => m3.NotaTotal);
            Assert.Equal((" 59.50", ""), (m3.NotaTotal, m3.TotalEvaOralEsc));

            // A module without grades raises an alert, leaves the list empty, and sets
            // IsVisibleResumen, IsIndicator and IsvisibleConex to false.
            var sinNotas = await Abrir(t, "20230003", "Clas1", () => Main.ClasesStudent);
            (await TestApp.Until(() => sinNotas.MODULOS.FirstOrDefault())).SelectModuloCommand.Execute(null);
            await TestApp.Until(() => t.Out.ToString().Contains("[alert] Notificación | El módulo no tiene calificaciones registradas."));
            Assert.Empty(Main.ModulosAH.DETALLECALIFICAION_TRA_RUT);
            Assert.False(Main.ModulosAH.IsVisibleResumen || Main.ModulosAH.IsIndicator || Main.ModulosAH.IsvisibleConex);
        }

        [Fact]
        public async Task Job13_ConsultasIncapacidadesYMensajes()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Abrir(t, "20210001", "Clin1", () => Main.ClinicaStudent);
            // Waits for TOTALINCAPACIDAD, then expects the visits in the order C002, C001.
            await TestApp.Until(() => vm.TOTALINCAPACIDAD);
            Assert.IsType<ClinicaConsultaPage>(t.Top);
            Assert.Equal(new[] { "C002", "C001" }, vm.CONSULTA.Select(c => c.cns_codigo));
            // The totals are strings: two visits and one disability.
            Assert.Equal(("2", "1"), (vm.TOTALCONSULTAS, vm.TOTALINCAPACIDAD));
            Assert.Equal("Reposo y vendaje", vm.INCAPACIDAD2.Single().rep_indicado_por_medico);
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal(2, vm.CONSULTA.Count);

            // A student with a visit but no disability gets only the disability message, with
            // IsVisible2 on and IsVisible off.
            var sinIncapacidad = await Abrir(t, "20220002", "Clin1", () => Main.ClinicaStudent);
            await TestApp.Until(() => sinIncapacidad.NotIncapacidad);
            Assert.Equal("C003", sinIncapacidad.CONSULTA.Single().cns_codigo);
            Assert.True(sinIncapacidad.IsVisible2 && !sinIncapacidad.IsVisible);
            Assert.Equal("No ha tenido ninguna incapacidad.", sinIncapacidad.NotIncapacidad);

            var vacio = await Abrir(t, "20250005", "Clin1", () => Main.ClinicaStudent);
            await TestApp.Until(() => vacio.NotConsultas);
            Assert.Equal("No ha tenido ninguna consulta.", vacio.NotConsultas);
            // Copies the last visit row to the empty student under the Codigo key. After refresh
            // one visit and one disability show, and both empty flags go off.
            var consulta = t.Store.Tables["ConsultasMedicas"].Last().DeepClone().AsObject();
            consulta["Codigo"] = "20250005";
            t.Store.Tables["ConsultasMedicas"].Add(consulta);
            await TestApp.Refrescar(vacio.RefreshCommand, () => vacio.IsRefreshing);
            Assert.Single(vacio.CONSULTA);
            Assert.Single(vacio.INCAPACIDAD2);
            Assert.False(vacio.IsVisible || vacio.IsVisible2);
        }

        [Fact]
        public async Task Job14_PermisosFiltroPorPeriodoYSinPermisos()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Abrir(t, "20210001", "Perm1", () => Main.PermisosStudent);
            // Waits until every store permit row for the student is listed; dates show as
            // dd/MM/yyyy, here 12/12 before 16/10.
            await TestApp.Until(() => vm.PERMISOS.Count == Filas(t, "Permisos", "20210001").Length);
            Assert.IsType<Permisos_StudentPage>(t.Top);
            Assert.Equal(new[] { "12/12/2026", "16/10/2026" }, vm.PERMISOS.Select(p => p.FechaSal));

            // Year 2026, period 1 leaves no permits, so the empty message and IsVisiblePermiso
            // appear.
            vm.Anio = 2026;
            vm.Periodo = 1;
            vm.FilterCommand.Execute(null);
            await TestApp.Until(() => vm.NotIPermisos);
            Assert.Empty(vm.PERMISOS);
            Assert.True(vm.IsVisiblePermiso);
            // Refresh reloads both permits regardless of the filter values.
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal(2, vm.PERMISOS.Count);
            Assert.False(vm.IsVisiblePermiso);
            // Period 2 holds both permits.
            vm.Periodo = 2;
            await TestApp.Refrescar(vm.FilterCommand, () => vm.IsRefreshing);
            Assert.Equal(2, vm.PERMISOS.Count);
            // Running the filter again with the same values changes nothing there is to wait for,
            // so a fixed delay gives it time before the checks.
            vm.FilterCommand.Execute(null);
            await Task.Delay(300);
            Assert.Equal(2, vm.Periodo);
            Assert.Equal(2, vm.PERMISOS.Count);
            Assert.False(vm.IsVisiblePermiso);

            var otro = await Abrir(t, "20220002", "Perm1", () => Main.PermisosStudent);
            await TestApp.Until(() => otro.PERMISOS.Count > 0);
            Assert.Equal("Cita médica", otro.PERMISOS.Single().Observaciones);

            // A student with no permits gets the empty-permit message.
            var vacio = await Abrir(t, "20250005", "Perm1", () => Main.PermisosStudent);
            await TestApp.Until(() => vacio.NotIPermisos);
            Assert.Equal("El alumno no cuenta con ningun permiso.", vacio.NotIPermisos);
        }

        [Fact]
        public async Task Job15_ComputadoraYBicicleta()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Abrir(t, "20210001", "Comp1", () => Main.complementosStudent);
            // Waits on the bicycle list, then expects one computer, one bicycle and neither empty
            // message.
            await TestApp.Until(() => vm.BICICLETA1.Count > 0);
            Assert.IsType<ComplementosPage>(t.Top);
            Assert.Equal("7HX2KQ3", vm.COMPU.Single().ServiceTag);
            Assert.Equal("Trek", vm.BICICLETA1.Single().Marca);
            // ?? falls through to NotBicicleta only when NotPc is null, so null here means both
            // are null.
            Assert.Null(vm.NotPc ?? vm.NotBicicleta);

            // Without a bicycle only NotBicicleta is set, so the wait is on that message.
            var sinBici = await Abrir(t, "20220002", "Comp1", () => Main.complementosStudent);
            await TestApp.Until(() => sinBici.NotBicicleta);
            Assert.Equal("EST-20220002", sinBici.COMPU.Single().NombreComputadora);
            Assert.Equal("No tiene ninguna bicicleta registrada.", sinBici.NotBicicleta);

            var sinPc = await Abrir(t, "20230003", "Comp1", () => Main.complementosStudent);
            await TestApp.Until(() => sinPc.BICICLETA1.Count > 0);
            Assert.Equal("No tiene ninguna computadora registrada.", sinPc.NotPc);
            Assert.Equal("Giant", sinPc.BICICLETA1.Single().Marca);

            // A computer row with only the code and ServiceTag is enough for refresh to list it
            // and clear NotPc.
            t.Store.Tables["Computadoras"].Add(System.Text.Json.Nodes.JsonNode.Parse("{\"CodigoEstudiante\": \"20230003\", \"ServiceTag\": \"X1\"}").AsObject());
            await TestApp.Refrescar(sinPc.RefreshCommand, () => sinPc.IsRefreshing);
            Assert.Single(sinPc.COMPU);
            Assert.Null(sinPc.NotPc);
        }

        [Fact]
        public async Task Job16_SaldoDetalleYSinBecas()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var vm = await Abrir(t, "20210001", "dola1", () => Main.CargosBecas);
            // IsVisible is used as the signal that the account data has loaded.
            await TestApp.Until(() => vm.IsVisible);
            Assert.IsType<CargoBecas>(t.Top);
            // Amounts have two decimals, a leading space and a trailing dollar sign.
            Assert.Equal((" 2000.00 $", " 9000.00 $", " 7500.00 $"), (vm.Total_Estu, vm.Debitos, vm.Creditos));
            // The detail count must equal the student's EstadoCuenta rows, matched on est_carne.
            Assert.Equal(Filas(t, "EstadoCuenta", "20210001", "est_carne").Length, vm.EstadoCuentaDetalle.Count);
            // Scholarship rows are listed by year, 2026 before 2025.
            Assert.Equal(new[] { 2026, 2025 }, vm.CARGOBECA.Select(c => (int)c.Ano));
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal(2, vm.CARGOBECA.Count);

            // A student without scholarships shows zero credits and an empty CARGOBECA.
            var sinBeca = await Abrir(t, "20220002", "dola1", () => Main.CargosBecas);
            await TestApp.Until(() => sinBeca.IsVisible);
            Assert.Equal((" 9000.00 $", " 0.00 $"), (sinBeca.Total_Estu, sinBeca.Creditos));
            Assert.Empty(sinBeca.CARGOBECA);

            // A student with no account rows shows zero debits and credits and no detail.
            var vacio = await Abrir(t, "20250005", "dola1", () => Main.CargosBecas);
            await TestApp.Until(() => vacio.IsVisible);
            Assert.Equal((" 0.00 $", " 0.00 $"), (vacio.Debitos, vacio.Creditos));
            Assert.Empty(vacio.EstadoCuentaDetalle);
        }
    }
}
