/*
 * Unit tests for Proceso's rules: phone cleaning, the forms of the WhatsApp link, detection of a
 * registered URL scheme, and the error paths of sending mail and querying the licence.
 * CambiaConfig rewrites keys in the test assembly's App.config, and each caller puts the old value
 * back in a finally block.
 */
using MaterialSkin.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using Xunit;

namespace CobranzaAutComPre
{
    public class ReglasTests
    {
        private readonly Proceso proceso = new Proceso();

        // Changes one key of this test assembly's App.config and returns the value it had.
        private static string CambiaConfig(string clave, string valor)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The key must already exist in App.config, because a missing key makes the indexer
            // return null and reading Value then throws.
            var anterior = config.AppSettings.Settings[clave].Value;
            config.AppSettings.Settings[clave].Value = valor;
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            // Mono keeps the configuration that it read first, whatever RefreshSection says, so it is dropped here too.
            var sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            // Both lookups use ?. so that on a runtime without these private fields the reflection
            // step does nothing.
            sistema?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(sistema, null);
            return anterior;
        }

        [Fact]
        public void LimpiaNumeroParaWhatsApp()
        {
            // Blank input gives null; the later cases expect non-digits removed, a 00 or 0 prefix
            // dropped, and 52 added when no country code is present.
            Assert.Null(proceso.LimpiarNumeroParaWhatsApp("  "));
            Assert.Equal("525512345678", proceso.LimpiarNumeroParaWhatsApp("+52 (55) 1234-5678"));
            Assert.Equal("525512345678", proceso.LimpiarNumeroParaWhatsApp("0052 55 1234 5678"));
            Assert.Equal("525512345678", proceso.LimpiarNumeroParaWhatsApp("055 1234 5678"));
            Assert.Equal("573012345678", proceso.LimpiarNumeroParaWhatsApp("301 234 5678", "57"));
            // Digits that already begin with 52 get no second prefix, even when only ten digits
            // remain.
            Assert.Equal("5212345678", proceso.LimpiarNumeroParaWhatsApp("52 1234 5678"));
        }

        [Fact]
        public void ArmaLasCuatroFormasDelEnlace()
        {
            // %C3%B3 is the UTF-8 form of ó, and %26 keeps the ampersand from being read as a
            // query separator.
            const string texto = "text=Pag%C3%B3%20%26%20ya%3F";
            Assert.Equal("whatsapp://send?phone=525512345678&" + texto, proceso.BuildWhatsAppUrl(true, "525512345678", "Pagó & ya?"));
            Assert.Equal("whatsapp://send?" + texto, proceso.BuildWhatsAppUrl(true, null, "Pagó & ya?"));
            Assert.Equal("https://wa.me/525512345678?" + texto, proceso.BuildWhatsAppUrl(false, "525512345678", "Pagó & ya?"));
            // An unregistered scheme with a blank phone falls back to web.whatsapp.com, and a null
            // message still yields an empty text parameter.
            Assert.Equal("https://web.whatsapp.com/send?text=", proceso.BuildWhatsAppUrl(false, " ", null));
        }

        [Fact]
        public void ReconoceProtocoloRegistradoPorElUsuario()
        {
            var esquema = "cobranza" + Guid.NewGuid().ToString("N");
            Assert.False(proceso.IsProtocolRegistered(esquema));
            Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + esquema).Dispose();
            try
            {
                Assert.True(proceso.IsProtocolRegistered(esquema));
            }
            finally
            {
                // The finally removes the key even when the assertion fails, so the user's
                // registry is left as it was.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + esquema);
            }
        }

        [Fact]
        public void ErroresAlEnviarCorreo()
        {
            var buzon = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var smtp = TrabajosTests.IniciaCorreo(buzon);
            try
            {
                var txtLog = new MaterialMultiLineTextBox2();
                proceso.cargaConfigCorreo();
                // A malformed address throws FormatException out of enviaCorreo before anything
                // reaches the log.
                Assert.Throws<FormatException>(() => proceso.enviaCorreo(new List<string> { "sin-arroba" }, "Hola", "Saldo", txtLog));
                Assert.Equal("", txtLog.Text);
                // An empty recipient list does not throw; it is reported in the log, and no
                // message is stored in the mailbox.
                proceso.enviaCorreo(new List<string>(), "Hola", "Saldo", txtLog);
                Assert.StartsWith("Ocurrio un error enviando correo: ", txtLog.Text);
                Assert.Empty(Directory.GetFiles(Path.Combine(buzon, "new")));
            }
            finally
            {
                smtp.Kill();
            }
        }

        [Fact]
        public void ErroresAlConsultarLicencia()
        {
            var txtInfoLic = new MaterialMultiLineTextBox2();
            var serie = CambiaConfig("serie", " ");
            try
            {
                // The task is not awaited; EsperaTexto pumps window messages until the method
                // writes its result into the box.
                _ = new Proceso().ConsultarUsoLicenciaAsync(txtInfoLic);
                Assert.Equal("Serie no válida.", TrabajosTests.EsperaTexto(txtInfoLic));
            }
            finally
            {
                CambiaConfig("serie", serie);
            }

            var urlServer = CambiaConfig("urlServer", "http://127.0.0.1:1");
            try
            {
                txtInfoLic.Text = "";
                // Clearing the text makes EsperaTexto wait for the new message, and red lets the
                // test see the method set the colour back to black.
                txtInfoLic.ForeColor = Color.Red;
                _ = new Proceso().ConsultarUsoLicenciaAsync(txtInfoLic);
                Assert.StartsWith("❌ Error al conectar con la API.", TrabajosTests.EsperaTexto(txtInfoLic));
                Assert.Equal(Color.Black, txtInfoLic.ForeColor);
            }
            finally
            {
                CambiaConfig("urlServer", urlServer);
            }
        }
    }
}
