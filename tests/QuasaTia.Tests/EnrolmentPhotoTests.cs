/*
 * Exercises the enrolment-process summary, its lists of completed and pending students, and the
 * student photo workflow through a TestApp host. The pages' event handlers and named controls are
 * reached by reflection through Call and Field, and view models are read from the MainViewModel
 * singleton. Tests also change the backing store directly, adding or removing students, to see how
 * reloads react. They call RefuseCalls to check how failures are handled.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microcharts;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace QuasaTia.Tests
{
    public class EnrolmentPhotoTests
    {
        static MainViewModel Main => MainViewModel.GetInstance();

        /// <summary>
        /// Invokes an instance method by name, public or not, so tests can fire event handlers such
        /// as ListView_ItemSelected as the UI would; if the name is wrong, GetMethod returns null
        /// and the Invoke call throws NullReferenceException.
        /// </summary>
        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>
        /// Reads a non-public instance field, which is how the tests reach controls named Chart1 or
        /// Requisito; the cast throws if T does not match the field's type.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// Logs in, runs the menu option with the given code and returns whichever page replaces
        /// the menu on top, leaving the caller to assert its type.
        /// </summary>
        static async Task<Page> Open(TestApp t, string codigo)
        {
            await t.LogIn();
            var menu = (MenuOpcionesViewModel)t.Top.BindingContext;
            (await TestApp.Until(() => menu.MenuOpc.FirstOrDefault(o => o.Codigo == codigo))).SelectOpcionCommand.Execute(null);
            return await TestApp.Until(() => t.Top.GetType().Name != "MenuOpcionesPage" ? t.Top : null);
        }

        /// <summary>
        /// Turns a chart into Label=Value pairs joined by semicolons, for example Pago de
        /// matrícula=2;Examen médico=1, so a whole chart can be compared as one string.
        /// </summary>
        static string Resumen(Chart c) => string.Join(";", c.Entries.Select(e => $"{e.Label}={e.Value}"));

        [Fact]
        public async Task Job17_TotalesYGraficosDelProcesoDeMatricula()
        {
            await using var t = await TestApp.Start();
            var page = Assert.IsType<ProcMatriculaPage>(await Open(t, "Mat1"));
            var vm = Main.ProcMatricula;
            // Three requirements load, and each is counted over four students.
            Assert.True(await TestApp.Until(() => vm.ProcMatriculaL.Count == 3));
            Assert.Equal(new[] { "Pago de matrícula|Total: 4|Completados: 2|Pendientes: 2", "Examen médico|Total: 4|Completados: 1|Pendientes: 3",
                "Fotografía|Total: 4|Completados: 1|Pendientes: 3" }, vm.ProcMatriculaL.Select(r => $"{r.Requisito}|{r.PTotal}|{r.PCompletadas}|{r.PRestante}"));
            await TestApp.Refrescar(vm.RefreshProcCommand, () => vm.IsRefreshing);
            Assert.Equal(3, vm.ProcMatriculaL.Count);
            var chart = Field<Microcharts.Forms.ChartView>(page, "Chart1");
            // The bar chart plots the completed count, with one bar per requirement.
            Assert.Equal("Pago de matrícula=2;Examen médico=1;Fotografía=1", Resumen(await TestApp.Until(() => chart.Chart as BarChart)));

            // Selecting the second row switches the labels to that requirement and the chart to a
            // donut of pending (3) against completed (1).
            Call(page, "ListView_ItemSelected", page, new SelectedItemChangedEventArgs(vm.ProcMatriculaL[1]));
            Assert.Equal("Examen médico", Field<Label>(page, "Requisito").Text);
            Assert.Equal("Total: 4", Field<Label>(page, "txt_total").Text);
            Assert.Equal("Pendientes=3;Completados=1", Resumen(Assert.IsType<DonutChart>(chart.Chart)));

            // Adds nine cloned students, 20260000 to 20260008, each with a requirement row of code
            // 2 in state S; after the toolbar reload, Examen médico shows 1 + 9 = 10 completed and
            // leads the bars.
            for (int i = 0; i < 9; i++)
            {
                var st = t.Store.T("Students")[0].DeepClone().AsObject();
                st["CodigoEstudiante"] = "2026000" + i;
                t.Store.T("Students").Add(st);
                t.Store.T("RequisitosEstudiante").Add(new System.Text.Json.Nodes.JsonObject { ["CodigoEstudiante"] = "2026000" + i, ["Codigo"] = "2", ["Estado"] = "S" });
            }
            // The toolbar reload brings back the bar chart and the Total Completados heading.
            Call(page, "ToolbarItem_Clicked", page, EventArgs.Empty);
            Assert.Equal("Examen médico=10;Pago de matrícula=2;Fotografía=1", Resumen(await TestApp.Until(() => chart.Chart as BarChart)));
            Assert.Equal("Total Completados", Field<Label>(page, "Requisito").Text);

            // With calls refused, a reload must leave the same chart object in place; the
            // one-second delay gives a failed reload time to act before Assert.Same checks it.
            var barras = chart.Chart;
            t.RefuseCalls();
            Call(page, "ToolbarItem_Clicked", page, EventArgs.Empty);
            await Task.Delay(1000);
            Assert.Same(barras, chart.Chart);
        }

        [Fact]
        public async Task Job18_CompletadasPendientesBusquedaYEstudiante()
        {
            await using var t = await TestApp.Start();
            var page = await Open(t, "Mat1");
            var pago = await TestApp.Until(() => Main.ProcMatricula.ProcMatriculaL.FirstOrDefault());
            // Names are sorted so the comparison does not depend on load order.
            string Nombres() => string.Join(",", Main.CPMatricula.ProcMatrPC.Select(s => s.Nombres).OrderBy(n => n));

            // The handler takes the requirement from the MenuItem's CommandParameter, so the first
            // row, Pago de matrícula, is passed that way.
            Call(page, "OnPendiente", new MenuItem { CommandParameter = pago }, EventArgs.Empty);
            Assert.IsType<PendientesCompleMatricula>(await TestApp.Until(() => t.Top as PendientesCompleMatricula));
            // The lambda gives null while the list is empty, so Until waits for the pending
            // students to load.
            Assert.Equal("Diego,Lucía", await TestApp.Until(() => Nombres() == "" ? null : Nombres()));

            await t.Top.Navigation.PopAsync();
            Call(page, "OnCompletada", new MenuItem { CommandParameter = pago }, EventArgs.Empty);
            // The completed list reuses CPMatricula, so the wait skips both the empty state and
            // the previous pending names.
            Assert.Equal("Ana María,Carlos", await TestApp.Until(() => Nombres() == "Diego,Lucía" || Nombres() == "" ? null : Nombres()));

            var cp = Main.CPMatricula;
            // Lucía is pending rather than completed, so filtering the completed list for her
            // leaves it empty; méndez then leaves only 20220002.
            cp.FilterStudenProcM = "lucía";
            cp.SearchStudentProcMatCommand.Execute(null);
            Assert.True(await TestApp.Until(() => cp.ProcMatrPC.Count == 0));
            cp.FilterStudenProcM = "méndez";
            cp.SearchStudentProcMatCommand.Execute(null);
            var carlos = await TestApp.Until(() => cp.ProcMatrPC.Count == 1 ? cp.ProcMatrPC[0] : null);
            Assert.Equal("20220002", carlos.CodigoEstudiante);
            // Refreshing is expected to restore both completed students despite the filter.
            await TestApp.Refrescar(cp.RefreshCommand, () => cp.IsRefreshing);
            Assert.Equal(2, cp.ProcMatrPC.Count);

            carlos.ListStudentProcMatriculaCommand.Execute(null);
            Assert.IsType<InfoStudentPage>(await TestApp.Until(() => t.Top as InfoStudentPage));
        }

        [Fact]
        public async Task Job24_EstudiantesSinFotoBusquedaYSeleccion()
        {
            await using var t = await TestApp.Start();
            var vm = Assert.IsType<TomaFotografiaEstudiantesViewModel>((await Open(t, "FotStu1")).BindingContext);
            string Codigos() => string.Join(",", vm.ListadoEstudiantes.Select(s => s.CodigoEstudiante));
            // Three students load at first; the padded filter then finds 20230003, which is not
            // among them, and a refresh lists all four.
            Assert.Equal("20210001,20220002,20250005", await TestApp.Until(() => Codigos() == "" ? null : Codigos()));

            vm.FilterStudent = " fernández ";
            await TestApp.Refrescar(vm.SearchStudentCommand, () => vm.IsRefreshing);
            Assert.Equal("20230003", Codigos());
            await TestApp.Refrescar(vm.RefreshCommand, () => vm.IsRefreshing);
            Assert.Equal("20210001,20220002,20230003,20250005", Codigos());

            // The second listed student is Carlos, and the camera view model must receive his
            // name.
            vm.ListadoEstudiantes[1].SelectStudenttakePicture.Execute(null);
            Assert.IsType<CamaraProcesoMatricula>(await TestApp.Until(() => t.Top as CamaraProcesoMatricula));
            Assert.Equal("Carlos", Main.CamaraPM.nombre);
            // A refresh while calls are refused must show the denial alert.
            t.RefuseCalls();
            vm.RefreshCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[alert] Error | Authorization has been denied")));
        }

        [Fact]
        public async Task Job25_TomarCancelarEnviarYErrores()
        {
            // Writes a small temporary file that the environment variable below points the camera
            // at; its bytes are later compared with the stored image.
            var foto = Path.GetTempFileName();
            File.WriteAllBytes(foto, new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 });
            await using var t = await TestApp.Start();
            var lista = (TomaFotografiaEstudiantesViewModel)(await Open(t, "FotStu1")).BindingContext;
            (await TestApp.Until(() => lista.ListadoEstudiantes.FirstOrDefault(s => s.CodigoEstudiante == "20220002"))).SelectStudenttakePicture.Execute(null);
            Assert.NotNull(await TestApp.Until(() => t.Top as CamaraProcesoMatricula));
            var cam = Main.CamaraPM;
            try
            {
                // With no photo path set, taking a picture gives nothing, so sending must warn,
                // keep the photo hidden and stay on the camera page.
                Environment.SetEnvironmentVariable("QUASATIA_CAMERA_PHOTO", null);
                cam.TakePictureCommand.Execute(null);
                cam.EnviarSolicitudCommand.Execute(null);
                Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("Debes tomar una fotografia del estudiante.")));
                Assert.False(cam.IsVisibleFoto);
                Assert.IsType<CamaraProcesoMatricula>(t.Top);

                Environment.SetEnvironmentVariable("QUASATIA_CAMERA_PHOTO", foto);
                cam.TakePictureCommand.Execute(null);
                Assert.True(await TestApp.Until(() => cam.IsVisibleFoto));
                // Deleting the picture must set IsVisibleAñadir and clear OtraPicture before the
                // next take.
                cam.DeletePictureCommand.Execute(null);
                Assert.True(cam.IsVisibleAñadir && !cam.OtraPicture);
                cam.TakePictureCommand.Execute(null);
                Assert.True(await TestApp.Until(() => cam.IsVisibleFoto));
                cam.EnviarSolicitudCommand.Execute(null);
                Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("La imagen fue guardada de manera correcta")));
                Assert.True(await TestApp.Until(() => t.Top is TomaFotografiaPage));
                // The saved row holds the image as Base64, which must decode to exactly the file's
                // bytes.
                var fila = t.Store.Tables["Fotografias"].Single(r => r["CodigoEstudiante"].ToString() == "20220002");
                Assert.Equal(File.ReadAllBytes(foto), Convert.FromBase64String(fila["ImageArray"].ToString()));
                lista.Refresh();
                Assert.True(await TestApp.Until(() => lista.ListadoEstudiantes.Count == 4));
                // After a reload, the student carries an ImageUrl built from the folder and the
                // student code.
                Assert.Equal("fotosestudiantes/20220002.jpg", lista.ListadoEstudiantes.Single(s => s.CodigoEstudiante == "20220002").ImageUrl);

                lista.ListadoEstudiantes.Single(s => s.CodigoEstudiante == "20250005").SelectStudenttakePicture.Execute(null);
                Assert.NotNull(await TestApp.Until(() => t.Top as CamaraProcesoMatricula));
                cam = Main.CamaraPM;
                cam.TakePictureCommand.Execute(null);
                Assert.True(await TestApp.Until(() => cam.IsVisibleFoto));
                // Removing 20250005 from Students after the photo is taken makes the save fail;
                // the app must alert, return to the list and store no photo row.
                t.Store.Tables["Students"].RemoveAll(r => r["CodigoEstudiante"].ToString() == "20250005");
                cam.EnviarSolicitudCommand.Execute(null);
                Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("Error al guardar la imagen intente nuevamente.")));
                Assert.True(await TestApp.Until(() => t.Top is TomaFotografiaPage));
                Assert.DoesNotContain(t.Store.Tables["Fotografias"], r => r["CodigoEstudiante"].ToString() == "20250005");
            }
            finally
            {
                // The variable applies to the whole process, so clearing it here, together with
                // deleting the file, runs even when an assertion fails.
                Environment.SetEnvironmentVariable("QUASATIA_CAMERA_PHOTO", null);
                File.Delete(foto);
            }
        }
    }
}
