using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using QuasaTia.ViewModels.ProfileUsers;
using QuasaTia.Views.TrackingAnotaciones;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace QuasaTia.Tests
{
    public class AnnotationsAveragesTests
    {
        static T Campo<T>(object page, string name) => (T)page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        static void Llamar(object page, string name) => page.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });

        static AnotacionesPage AbrirAnotacion(string codigo, string nombre)
        {
            new ListadoSeguimientoItemViewModel { OpcionDetalle = "Anot", CodigoEstudiante = codigo, NombreEstudiante = nombre }.SelectTipoSeguimientoCommand.Execute(null);
            return (AnotacionesPage)PopupNavigation.Instance.PopupStack.Last();
        }

        static async Task Guardar(TestApp t, AnotacionesPage page, string titulo, string texto)
        {
            var alertas = Alertas(t);
            Campo<Entry>(page, "TituloEntry").Text = titulo;
            Campo<Editor>(page, "DescripcionEntry").Text = texto;
            Llamar(page, "btn_guardar_Clicked");
            await TestApp.Until(() => Campo<VisualElement>(page, "btn_guardar").IsEnabled && (Campo<Entry>(page, "TituloEntry").Text == "" || Alertas(t) > alertas));
        }

        static int Alertas(TestApp t) => t.Out.ToString().Split("[alert]").Length;

        [Fact]
        public async Task Job29_AnotacionGuardadaApareceEnTracking()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var page = AbrirAnotacion("20220002", "CARLOS MÉNDEZ RUIZ");
            Assert.Equal("Nueva Anotación Carlos Méndez Ruiz", Campo<Label>(page, "lbl_anotacion").Text);

            var texto = "El estudiante se comprometió a asistir a todas las tutorías de química orgánica del trimestre.";
            await Guardar(t, page, "Compromiso académico", texto);
            Assert.Equal("", Campo<Editor>(page, "DescripcionEntry").Text);
            Assert.Contains(t.Store.Tables["Anotaciones"], r => (string)r["CodigoEstudiante"] == "20220002" && (string)r["UsuarioCrea"] == "jperez");

            Llamar(page, "Vertracking_Tapped");
            await TestApp.Until(() => t.Top is ProductDeliveryTrackingPage);
            var vm = ViewModels.MainViewModel.GetInstance().TrackingAnotacionEstudiante;
            var paso = await TestApp.Until(() => vm.TrackingAnotaciones.SingleOrDefault());
            Assert.Equal("Compromiso académico", paso.Encabezado);
            Assert.Equal(texto.Replace("las tutorías", "las\ntutorías"), paso.Anotacion);
            Assert.Equal(Syncfusion.XForms.ProgressBar.StepStatus.Completed, paso.StepStatus);
            Assert.False(vm.IsVisible);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task Job29_TituloOTextoVacioYErrorDelServidor()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            var filas = t.Store.Tables["Anotaciones"].Count;
            var page = AbrirAnotacion("20210001", "ANA MARÍA RODRÍGUEZ PAZ");
            await Guardar(t, page, "", "Algo");
            Assert.Contains("Debes ingresar un título", t.Out.ToString());
            await Guardar(t, page, "Título", "");
            Assert.Contains("Debes ingresar una descripción", t.Out.ToString());
            Assert.Equal(filas, t.Store.Tables["Anotaciones"].Count);

            page = AbrirAnotacion("99999999", "NADIE");
            await Guardar(t, page, "Título", "Texto");
            Assert.Contains("Error al guardar el registro.", t.Out.ToString());
            Assert.Equal("Título", Campo<Entry>(page, "TituloEntry").Text);
        }

        [Fact]
        public async Task Job30_TrackingPorEstudiante()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            new ListadoSeguimientoItemViewModel { OpcionDetalle = "Tracking", CodigoEstudiante = "20210001", NombreEstudiante = "Ana María" }.SelectTipoSeguimientoCommand.Execute(null);
            await TestApp.Until(() => t.Top is ProductDeliveryTrackingPage);
            var vm = ViewModels.MainViewModel.GetInstance().TrackingAnotacionEstudiante;
            await TestApp.Until(() => vm.TrackingAnotaciones.Count == 2);
            Assert.Equal(new[] { "Rendimiento en Estadística", "Ausencias" }, vm.TrackingAnotaciones.Select(a => a.Encabezado));
            Assert.Equal(new[] { "Cerrada", "En proceso" }, vm.TrackingAnotaciones.Select(a => a.Status));
            Assert.Equal(Syncfusion.XForms.ProgressBar.StepStatus.InProgress, vm.TrackingAnotaciones[1].StepStatus);
            Assert.Equal("Revisar en noviembre", vm.DatosExtra);
            Assert.Equal("Código Estudiante: 20210001", vm.CodigoEst);

            vm = new ViewModels.TrackingAnotaciones.TrackingAnotacionesViewModel("20230003", "Lucía");
            await TestApp.Until(() => vm.TrackingAnotaciones.Count == 1);
            Assert.Equal("Bienvenida", vm.TrackingAnotaciones[0].Encabezado);
            vm = new ViewModels.TrackingAnotaciones.TrackingAnotacionesViewModel("20220002", "Carlos");
            Assert.True(await TestApp.Until(() => vm.IsVisible));
            Assert.Null(vm.DatosExtra);
        }

        static async Task<T> Submenu<T>(TestApp t, string codigo, string estudiante) where T : Page
        {
            new SubMenuSeguimientoEstudiantesItemViewModel { Codigo = codigo, CodigoEstudiante = estudiante, FullName = estudiante }.SelectOpcionCommand.Execute(null);
            return (T)await TestApp.Until(() => t.Top as T);
        }

        [Fact]
        public async Task Job32_HistorialDePromedios()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            foreach (var (codigo, global, ultimo, periodos, ranking) in new[] { ("20210001", "82.62 %", "88 %", "3", "2"), ("20220002", "77.57 %", "81 %", "2", "4") })
            {
                await Submenu<HistorialSeguimientoPage>(t, "HistAca17", codigo);
                var vm = ViewModels.MainViewModel.GetInstance().HISTORIALStudent;
                await TestApp.Until(() => vm.RANKING == ranking);
                Assert.Equal((global, ultimo, periodos), (vm.PeriodoGlobal, vm.PeriodoUltTrimetre, vm.CantidadPeriodos));
                Assert.False(vm.IsvisibleProm);
            }
            await Submenu<HistorialSeguimientoPage>(t, "HistAca17", "20250005");
            var sin = ViewModels.MainViewModel.GetInstance().HISTORIALStudent;
            Assert.True(await TestApp.Until(() => sin.IsvisibleProm));
            Assert.Empty(sin.HISTORIAL);
        }

        [Fact]
        public async Task Job33_PromedioNecesarioYNotaEditada()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            await Submenu<CalculoPromedioPage>(t, "CalProm17", "20220002");
            var vm = ViewModels.MainViewModel.GetInstance().CalculoPromClases;
            await TestApp.Until(() => vm.IsVisible);
            Assert.Equal(82.43m, vm.PromNesesario);
            Assert.Equal("Promedio Trimestre: 73.43", vm.PromTrimestreText);

            await Submenu<CalculoPromedioPage>(t, "CalProm17", "20210001");
            vm = ViewModels.MainViewModel.GetInstance().CalculoPromClases;
            await TestApp.Until(() => vm.IsVisible);
            Assert.Equal(74m, vm.PromNesesario);
            Assert.Equal(new[] { ("AGR401", 84m, 48m), ("AGR402", 71m, 30.43m) }, vm.ClasesProm.Select(c => (c.CodigoActividadAcademica, c.Nota.Value, c.Total.Value)));
            vm.PromGlobalDeseado = 90;
            vm.CalculoPromCommand.Execute(null);
            Assert.Equal(106.86m, vm.PromNesesario);
            vm.PromGlobalDeseado = 150;
            vm.CalculoPromCommand.Execute(null);
            Assert.Equal(100m, vm.PromGlobalDeseado);

            var fila = vm.ClasesProm[1];
            fila.BeginEdit();
            fila.Nota = 120;
            fila.EndEdit();
            await TestApp.Until(() => vm.ClasesProm.Count == 2 && vm.ClasesProm[1] != fila && !vm.IsVisibleLoading);
            Assert.Equal((100m, 42.86m), (vm.ClasesProm[1].Nota.Value, vm.ClasesProm[1].Total.Value));
            Assert.Equal("Promedio Trimestre: 90.86 ", vm.PromTrimestreText);
            Assert.Equal(100m, (decimal)t.Store.Tables["CalculoNotas"].Single()["nota"]);
        }

        [Fact]
        public async Task Job33_EstudianteInexistente()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            await Submenu<CalculoPromedioPage>(t, "CalProm17", "99999999");
            var vm = ViewModels.MainViewModel.GetInstance().CalculoPromClases;
            await TestApp.Until(() => t.Out.ToString().Contains("Estudiante no encontrado"));
            Assert.False(vm.IsVisible);
        }
    }
}
