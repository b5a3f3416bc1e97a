/*
 * Tests the help screen: opening it from the side menu, reporting a problem with a camera capture,
 * sending a suggestion, the validation messages, and opening the user manual picked from the
 * user's area. The camera is fed through the QUASATIA_CAMERA_PHOTO environment variable, which
 * Foto points at a temporary file. Saved reports are read back from the store's GestionErrores
 * table.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using QuasaTia.Pages;
using QuasaTia.ViewModels;
using Xunit;

namespace QuasaTia.Tests
{
    public class HelpTests
    {
        static async Task<GestionErroresViewModel> AbrirAyuda(TestApp t)
        {
            // Uses the side menu item titled Ayuda, waits for the help page, and returns the help
            // view model from the main instance.
            MainViewModel.GetInstance().Menu.First(m => m.Title == "Ayuda").NavigateCommand.Execute(null);
            await TestApp.Until(() => t.Top is AyudaPage);
            return MainViewModel.GetInstance().AyudaUser;
        }

        static string Foto(byte[] bytes)
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            // Environment variables are process-wide, so this path stays set for later code in the
            // same process until it is cleared.
            Environment.SetEnvironmentVariable("QUASATIA_CAMERA_PHOTO", path);
            return path;
        }

        [Fact]
        public async Task Job34_ReporteConCapturaSugerenciaYManualPorArea()
        {
            await using var t = await TestApp.Start();
            await t.LogIn("mlopez@universidad.example", "Clave456");
            var ayuda = await AbrirAyuda(t);
            Assert.Contains("activar los datos móviles", t.Out.ToString());
            var bytes = new byte[] { 1, 2, 3, 250 };
            Foto(bytes);
            ayuda.TakePictureCommand2.Execute(null);
            await TestApp.Until(() => ayuda.IsVisibleFoto);
            ayuda.TxtErorores = "La lista no carga";
            // The first save runs while t.RefuseCalls is in effect and must fail with the save
            // error, with IsRunning false and the help page still on top; calling the returned
            // action lets the retry through.
            var permitir = t.RefuseCalls();
            ayuda.GuardarErrorRecomendacionCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("Error al guardar el registro.") && !ayuda.IsRunning));
            Assert.IsType<AyudaPage>(t.Top);
            permitir();
            ayuda.GuardarErrorRecomendacionCommand.Execute(null);
            await TestApp.Until(() => t.Top is not AyudaPage);
            var error = t.Store.Tables["GestionErrores"].Single();
            // The stored image is the base64 form of the four captured bytes, and cod_Ges_Rec is 0
            // for this problem report, against 1 for the suggestion below.
            Assert.Equal(("mlopez", "mlopez@universidad.example", "0", "La lista no carga", Convert.ToBase64String(bytes)),
                (error.S("username"), error.S("email"), error.S("cod_Ges_Rec"), error.S("descripcion"), error.S("ImageArray")));
            Assert.Contains("Solicitud de problema fue enviado a Soporte.", t.Out.ToString());

            ayuda = await AbrirAyuda(t);
            // OPCION true makes the save a suggestion; it is stored without a capture, and the ??
            // treats a missing image column as empty.
            ayuda.OPCION = true;
            ayuda.TxtRecomendacion = "Agregar modo oscuro";
            ayuda.GuardarErrorRecomendacionCommand.Execute(null);
            await TestApp.Until(() => t.Store.Tables["GestionErrores"].Count == 2);
            var sugerencia = t.Store.Tables["GestionErrores"][1];
            Assert.Equal(("1", "Agregar modo oscuro", ""), (sugerencia.S("cod_Ges_Rec"), sugerencia.S("descripcion"), sugerencia.S("ImageArray") ?? ""));
            await TestApp.Until(() => t.Out.ToString().Contains("Recomendación fue enviada a soporte."));
            await TestApp.Until(() => t.Top is not AyudaPage);

            // The manual link depends on the user's area and is checked in the log's open entry.
            ayuda.ManualusuarioCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[open] https://mobile.university.example/manuales/Clinica.html")));
        }

        [Fact]
        public async Task Job34_SinTextoOSinCapturaMuestraMensaje()
        {
            // Clears the camera variable first so that a path left by another test cannot supply a
            // capture.
            Environment.SetEnvironmentVariable("QUASATIA_CAMERA_PHOTO", null);
            await using var t = await TestApp.Start();
            await t.LogIn();
            var ayuda = await AbrirAyuda(t);
            // With no text the observation message appears; with text but no photo variable,
            // taking a picture gives nothing and the capture message appears.
            ayuda.GuardarErrorRecomendacionCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("Debes ingresar una Observacion")));
            ayuda.TxtErorores = "Se cierra la app";
            ayuda.TakePictureCommand2.Execute(null);
            ayuda.GuardarErrorRecomendacionCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("Toma una captura de tu problema.")));
            // In suggestion mode the empty suggestion text gives the accented message, nothing is
            // stored, and the help page stays on top.
            ayuda.OPCION = true;
            ayuda.GuardarErrorRecomendacionCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("Debes ingresar una Observación")));
            Assert.Empty(t.Store.Tables["GestionErrores"]);
            Assert.True(t.Top is AyudaPage);
        }

        [Fact]
        public async Task Job34_ManualDelAdministradorYSinArea()
        {
            await using var t = await TestApp.Start();
            await t.LogIn();
            (await AbrirAyuda(t)).ManualusuarioCommand.Execute(null);
            Assert.True(await TestApp.Until(() => t.Out.ToString().Contains("[open] https://mobile.university.example/manuales/admin.html")));

            // A second app starts in the same test for another user, who must get the no-role
            // message and no open entry.
            await using var r = await TestApp.Start();
            await r.LogIn("rgarcia@universidad.example", "Clave789");
            (await AbrirAyuda(r)).ManualusuarioCommand.Execute(null);
            Assert.True(await TestApp.Until(() => r.Out.ToString().Contains("No tiene ningun Rol Asignado.")));
            Assert.DoesNotContain("[open]", r.Out.ToString());
        }
    }
}
