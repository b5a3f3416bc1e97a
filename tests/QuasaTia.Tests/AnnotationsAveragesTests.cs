/*
 * Drives the app end to end against the backend whose tables the tests reach as t.Store. Each test
 * starts a TestApp, logs in, and walks from the follow-up student list to a profile card or to a
 * row's sub-menu. It then works the opened page by writing its private fields and invoking its
 * private handlers through reflection. Each step is followed by polling with TestApp.Until for the
 * state it needs, such as the top page, a popup or a view-model value. Results are checked in
 * three places: view-model properties, rows in t.Store.Tables, and "[alert]" entries in t.Out.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using QuasaTia.Views.TrackingAnotaciones;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuasaTia.Tests
{
    public class AnnotationsAveragesTests
    {
        /// <summary>
        /// Reads a private instance field of the page by name and casts it to T. A misspelt name
        /// makes GetField return null, so the GetValue call throws. A wrong T throws
        /// InvalidCastException. Either way the test fails at once.
        /// </summary>
        static T Campo<T>(object page, string name) => (T)page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        /// <summary>
        /// Calls a private (sender, EventArgs) handler by name, as a tap would, with a null sender
        /// and EventArgs.Empty. Callers then poll for the handler's visible effects rather than
        /// relying on when Invoke returns.
        /// </summary>
        static void Llamar(object page, string name) => page.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });

        /// <summary>
        /// Fetched through GetInstance on every read and never cached, and the tests assign their
        /// local view-model variables again after every navigation.
        /// </summary>
        static ViewModels.MainViewModel Main => ViewModels.MainViewModel.GetInstance();

        // From the home menu: Segui17, the student's row in the follow-up list.
        static async Task<(Estudiantes_SeguimientoPage, ViewModels.SeguimientoEst.SeguimientoListadoEstudiantesViewModel)> Lista(TestApp t)
        {
            // Returning to the root first lets Lista be called repeatedly, as the loops and second
            // openings below do, without stacking pages on top of the previous run.
            await t.Top.Navigation.PopToRootAsync();
            return await FollowUpTests.Open(t);
        }

        // Taps the student's row, then the profile's card of the given type.
        static async Task Tarjeta(TestApp t, string codigo, string opcion)
        {
            var (page, vm) = await Lista(t);
            // The expected card count is the number of SeguimientoTipos rows, which is how many
            // rows the backend's follow-up route returns for opcion 1 for any existing student.
            await FollowUpTests.Profile(t, page, vm, codigo, t.Store.Tables["SeguimientoTipos"].Count);
            // Single throws unless exactly one card has this OpcionDetalle, so a missing or
            // doubled card fails here rather than later.
            Main.SeguimientoOpciones.cardItemsProfile.Single(c => c.OpcionDetalle == opcion).SelectTipoSeguimientoCommand.Execute(null);
        }

        static async Task<AnotacionesPage> AbrirAnotacion(TestApp t, string codigo)
        {
            await Tarjeta(t, codigo, "Anot");
            // Polls until the last entry of the popup stack is an AnotacionesPage and returns that
            // page.
            return await TestApp.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() as AnotacionesPage);
        }

        static async Task Guardar(TestApp t, AnotacionesPage page, string titulo, string texto)
        {
            // The alert count is taken before saving so that a new alert can be told apart from
            // alerts already in the output.
            var alertas = Alertas(t);
            Campo<Entry>(page, "TituloEntry").Text = titulo;
            Campo<Editor>(page, "DescripcionEntry").Text = texto;
            Llamar(page, "btn_guardar_Clicked");
            // Done once the save button is enabled again and either the title field is empty or a
            // new alert has been written.
            await TestApp.Until(() => Campo<VisualElement>(page, "btn_guardar").IsEnabled && (Campo<Entry>(page, "TituloEntry").Text == "" || Alertas(t) > alertas));
        }

        /// <summary>
        /// Split gives one more piece than there are markers, so two "[alert]" entries give 3; only
        /// the difference between two calls is meaningful.
        /// </summary>
        static int Alertas(TestApp t) => t.Out.ToString().Split("[alert]").Length;

        /// <summary>
        /// The saved annotation must land in Anotaciones under the student and the logged-in user.
        /// It must then appear as the only completed step on the tracking page opened from the
        /// popup.
        /// </summary>
        [Fact]
        public async Task Job29_AnotacionGuardadaApareceEnTracking()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var page = await AbrirAnotacion(t, "20220002");
            Assert.Equal("Nueva Anotación Carlos Méndez Ruiz", Campo<Label>(page, "lbl_anotacion").Text);

            var texto = "El estudiante se comprometió a asistir a todas las tutorías de química orgánica del trimestre.";
            await Guardar(t, page, "Compromiso académico", texto);
            Assert.Equal("", Campo<Editor>(page, "DescripcionEntry").Text);
            Assert.Contains(t.Store.Tables["Anotaciones"], r => (string)r["CodigoEstudiante"] == "20220002" && (string)r["UsuarioCrea"] == "jperez");

            Llamar(page, "Vertracking_Tapped");
            await TestApp.Until(() => t.Top is ProductDeliveryTrackingPage);
            var vm = Main.TrackingAnotacionEstudiante;
            var paso = await TestApp.Until(() => vm.TrackingAnotaciones.SingleOrDefault());
            Assert.Equal("Compromiso académico", paso.Encabezado);
            // The expected text has a line break in place of the space between "las" and
            // "tutorías", so the step's text is compared with that break inserted.
            Assert.Equal(texto.Replace("las tutorías", "las\ntutorías"), paso.Anotacion);
            Assert.Equal(Syncfusion.XForms.ProgressBar.StepStatus.Completed, paso.StepStatus);
            Assert.False(vm.IsVisible);
            // Opening the tracking page must also close the annotation popup.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        /// <summary>
        /// An empty title and an empty description are each rejected with their own message, and
        /// the row count taken first shows that nothing was stored.
        /// </summary>
        [Fact]
        public async Task Job29_TituloOTextoVacioYErrorDelServidor()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var filas = t.Store.Tables["Anotaciones"].Count;
            var page = await AbrirAnotacion(t, "20210001");
            await Guardar(t, page, "", "Algo");
            Assert.Contains("Debes ingresar un título", t.Out.ToString());
            await Guardar(t, page, "Título", "");
            Assert.Contains("Debes ingresar una descripción", t.Out.ToString());
            Assert.Equal(filas, t.Store.Tables["Anotaciones"].Count);

            // Removing the student from the backend's Students table makes the next save fail,
            // which must raise the save error and keep the typed title in the form.
            t.Store.Tables["Students"].RemoveAll(r => r["CodigoEstudiante"].ToString() == "20210001");
            await Guardar(t, page, "Título", "Texto");
            Assert.Contains("Error al guardar el registro.", t.Out.ToString());
            Assert.Equal("Título", Campo<Entry>(page, "TituloEntry").Text);
        }

        /// <summary>
        /// Steps must follow the store order of the student's Anotaciones rows. The second student
        /// has no rows, so it must end with an empty list, a null DatosExtra and IsVisible true.
        /// </summary>
        [Fact]
        public async Task Job30_TrackingPorEstudiante()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            await Tarjeta(t, "20210001", "Tracking");
            await TestApp.Until(() => t.Top is ProductDeliveryTrackingPage);
            var vm = Main.TrackingAnotacionEstudiante;
            var filas = t.Store.Tables["Anotaciones"].Where(r => r["CodigoEstudiante"].ToString() == "20210001").Select(r => r["Encabezado"].ToString()).ToList();
            // Waiting on the count rather than on any one step makes sure every row has arrived
            // before the order is compared.
            await TestApp.Until(() => vm.TrackingAnotaciones.Count == filas.Count);
            Assert.Equal(filas, vm.TrackingAnotaciones.Select(a => a.Encabezado));
            Assert.Equal(new[] { "Cerrada", "En proceso" }, vm.TrackingAnotaciones.Select(a => a.Status));
            Assert.Equal(Syncfusion.XForms.ProgressBar.StepStatus.InProgress, vm.TrackingAnotaciones[1].StepStatus);
            Assert.Equal("Revisar en noviembre", vm.DatosExtra);
            Assert.Equal("Código Estudiante: 20210001", vm.CodigoEst);

            await Tarjeta(t, "20220002", "Tracking");
            await TestApp.Until(() => t.Top is ProductDeliveryTrackingPage);
            vm = Main.TrackingAnotacionEstudiante;
            Assert.True(await TestApp.Until(() => vm.IsVisible));
            Assert.Null(vm.DatosExtra);
            Assert.Empty(vm.TrackingAnotaciones);
        }

        // The row's sub-menu in the follow-up list, then its option; `antes` runs just before the tap.
        static async Task<T> Submenu<T>(TestApp t, string codigo, string estudiante, System.Action antes = null) where T : Page
        {
            var (page, vm) = await Lista(t);
            // The row's menu handler receives a MenuItem whose CommandParameter is the student's
            // row, found by student code through FollowUpTests.Row.
            FollowUpTests.Call(page, "Onmenu_Clicked", new MenuItem { CommandParameter = FollowUpTests.Row(vm, estudiante) }, System.EventArgs.Empty);
            var opcion = await TestApp.Until(() => t.Top is SubMenuSeguimientoEstudiantes ? Main.SubMenuSeguimiento.MenuOpc.FirstOrDefault(o => o.Codigo == codigo) : null);
            // This slot lets a test alter the store after the list and sub-menu have loaded but
            // before the chosen page requests its data, as the missing-student case does.
            antes?.Invoke();
            opcion.SelectOpcionCommand.Execute(null);
            return await TestApp.Until(() => t.Top as T);
        }

        [Fact]
        public async Task Job32_HistorialDePromedios()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            // Each tuple holds student code, global average, last-term average, number of periods
            // and ranking, all as the strings the view model shows.
            foreach (var (codigo, global, ultimo, periodos, ranking) in new[] { ("20210001", "82.62 %", "88 %", "3", "2"), ("20220002", "77.57 %", "81 %", "2", "4") })
            {
                await Submenu<HistorialSeguimientoPage>(t, "HistAca17", codigo);
                var vm = Main.HISTORIALStudent;
                // The wait is on RANKING; the other three fields are compared only after it has
                // its expected value.
                await TestApp.Until(() => vm.RANKING == ranking);
                Assert.Equal((global, ultimo, periodos), (vm.PeriodoGlobal, vm.PeriodoUltTrimetre, vm.CantidadPeriodos));
                // IsvisibleProm stays false for students with history and turns true for 20250005,
                // which has none.
                Assert.False(vm.IsvisibleProm);
            }
            await Submenu<HistorialSeguimientoPage>(t, "HistAca17", "20250005");
            var sin = Main.HISTORIALStudent;
            Assert.True(await TestApp.Until(() => sin.IsvisibleProm));
            Assert.Empty(sin.HISTORIAL);
        }

        [Fact]
        public async Task Job33_PromedioNecesarioYNotaEditada()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            await Submenu<CalculoPromedioPage>(t, "CalProm17", "20220002");
            var vm = Main.CalculoPromClases;
            await TestApp.Until(() => vm.IsVisible);
            Assert.Equal(82.43m, vm.PromNesesario);
            Assert.Equal("Promedio Trimestre: 73.43", vm.PromTrimestreText);

            await Submenu<CalculoPromedioPage>(t, "CalProm17", "20210001");
            vm = Main.CalculoPromClases;
            await TestApp.Until(() => vm.IsVisible);
            Assert.Equal(74m, vm.PromNesesario);
            // Each row's Total is its grade weighted over the term: AGR401 gives 84 × 4/7 = 48,
            // and AGR402 gives 71 × 3/7 = 30.43.
            Assert.Equal(new[] { ("AGR401", 84m, 48m), ("AGR402", 71m, 30.43m) }, vm.ClasesProm.Select(c => (c.CodigoActividadAcademica, c.Nota.Value, c.Total.Value)));
            vm.PromGlobalDeseado = 90;
            vm.CalculoPromCommand.Execute(null);
            // The needed average may exceed 100, as with 106.86 for a desired 90, while a desired
            // value above 100 is brought back to 100.
            Assert.Equal(106.86m, vm.PromNesesario);
            vm.PromGlobalDeseado = 150;
            vm.CalculoPromCommand.Execute(null);
            Assert.Equal(100m, vm.PromGlobalDeseado);

            // RefuseCalls returns the action that lifts the refusal. Until then the backend
            // answers with its authorization-denied text, which must surface as an error alert and
            // leave CalculoNotas empty.
            var permitir = t.RefuseCalls();
            var fila = vm.ClasesProm[1];
            // EndEdit is what triggers the save of the edited grade; the test sees the save only
            // through the alert, the loading flag and the CalculoNotas table.
            fila.BeginEdit();
            fila.Nota = 95;
            fila.EndEdit();
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[alert] Error | Authorization has been denied") && !vm.IsVisibleLoading));
            Assert.Empty(t.Store.Tables["CalculoNotas"]);
            permitir();
            fila.BeginEdit();
            fila.Nota = 120;
            fila.EndEdit();
            // A successful save reloads the list, so the row at index 1 is a new object. The grade
            // of 120 comes back capped at 100, giving 100 × 3/7 = 42.86 and a term average of 48 +
            // 42.86 = 90.86. The stored nota is 100 as well.
            await TestApp.Until(() => vm.ClasesProm.Count == 2 && vm.ClasesProm[1] != fila && !vm.IsVisibleLoading);
            Assert.Equal((100m, 42.86m), (vm.ClasesProm[1].Nota.Value, vm.ClasesProm[1].Total.Value));
            // After an edit the expected text ends with a space, unlike the text set on first
            // load.
            Assert.Equal("Promedio Trimestre: 90.86 ", vm.PromTrimestreText);
            Assert.Equal(100m, (decimal)t.Store.Tables["CalculoNotas"].Single()["nota"]);
        }

        /// <summary>
        /// A student with no classes yields an empty list and a needed average of 0. Deleting the
        /// student before the calculation page loads must produce "Estudiante no encontrado" and
        /// leave the page hidden.
        /// </summary>
        [Fact]
        public async Task Job33_EstudianteInexistente()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            await Submenu<CalculoPromedioPage>(t, "CalProm17", "20250005");
            var sinCreditos = Main.CalculoPromClases;
            await TestApp.Until(() => sinCreditos.IsVisible);
            sinCreditos.PromGlobalDeseado = 90;
            sinCreditos.CalculoPromCommand.Execute(null);
            Assert.Equal(0m, sinCreditos.PromNesesario);
            Assert.Empty(sinCreditos.ClasesProm);

            await Submenu<CalculoPromedioPage>(t, "CalProm17", "20250005", () => t.Store.Tables["Students"].RemoveAll(r => r["CodigoEstudiante"].ToString() == "20250005"));
            var vm = Main.CalculoPromClases;
            await TestApp.Until(() => t.Out.ToString().Contains("Estudiante no encontrado"));
            Assert.False(vm.IsVisible);
        }
    }
}
