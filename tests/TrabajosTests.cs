/*
 * End-to-end tests that drive frmPrincipal against real local servers: an SMTP server that stores
 * mail in a folder, and a Python licence server on the port of urlServer. IniciaServidor blocks
 * until the port accepts connections, and EsperaTexto pumps messages so that async results reach
 * the form's boxes. Tests run one at a time, so the fixed ports and App.config edits never
 * overlap.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CobranzaAutComPre
{
    public class TrabajosTests
    {
        // Starts a Python server of this machine and waits until it listens on its port.
        internal static Process IniciaServidor(string argumentos, int puerto)
        {
            var servidor = Process.Start(new ProcessStartInfo("/usr/bin/python3", argumentos) { UseShellExecute = false });
            // Retries a TCP connect every 100 ms; a SocketException is swallowed only before the
            // ten-second deadline, and after that it propagates.
            for (var limite = DateTime.Now.AddSeconds(10); ; Thread.Sleep(100))
            {
                try
                {
                    // A successful connect means the server is listening, so the client is closed
                    // at once and the process is returned.
                    using (new TcpClient("127.0.0.1", puerto)) return servidor;
                }
                catch (SocketException) when (DateTime.Now < limite) { }
            }
        }

        // Starts Debian's aiosmtpd on the configured port; it keeps each message in the Mailbox folder buzon.
        internal static Process IniciaCorreo(string buzon)
        {
            var puerto = ConfigurationManager.AppSettings["puertoCorreo"];
            // The same port string goes into the command line and, once parsed, into the readiness
            // check.
            return IniciaServidor($"-m aiosmtpd -n -l 127.0.0.1:{puerto} -c aiosmtpd.handlers.Mailbox {buzon}", int.Parse(puerto));
        }

        // Pumps the window's messages until the box shows a text, for at most ten seconds.
        internal static string EsperaTexto(Control caja)
        {
            // Stops at the first non-empty text or at the deadline, so a timeout returns an empty
            // string for the assertion to report.
            for (var limite = DateTime.Now.AddSeconds(10); caja.Text == "" && DateTime.Now < limite; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
            return caja.Text;
        }

        [Fact]
        public void EnviaCorreoDesdeLaVentana()
        {
            var buzon = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var smtp = IniciaCorreo(buzon);
            try
            {
                using (var frm = new frmPrincipal())
                {
                    frm.Show();
                    frm.txtDestinatarios.Text = "ana@example.com; luis@example.com";
                    frm.txtAsunto.Text = "Saldo pendiente";
                    frm.txtMensaje.Text = "<b>Tiene un saldo pendiente</b>";
                    // PerformClick runs the handler synchronously, so the log already holds the
                    // result on the next line.
                    frm.btnEnviarCorreo.PerformClick();
                    Assert.Equal("Documentos enviados correctamente!!" + Environment.NewLine, frm.txtLog.Text);
                }
                // Single requires exactly one stored message, which means both recipients share
                // one mail.
                var mensaje = File.ReadAllText(Directory.GetFiles(Path.Combine(buzon, "new")).Single());
                // The semicolon typed in the box comes out as a comma-separated To header.
                Assert.Contains("To: ana@example.com, luis@example.com", mensaje);
                Assert.Contains("Subject: Saldo pendiente", mensaje);
            }
            finally
            {
                smtp.Kill();
            }
        }

        [Fact]
        public void ArmaEnlaceDeWhatsAppComoElBoton()
        {
            // Under Mono the shell hand-off itself fails, so the link that the button would open is checked.
            var proceso = new Proceso();
            var url = proceso.BuildWhatsAppUrl(proceso.IsProtocolRegistered("whatsapp"),
                proceso.LimpiarNumeroParaWhatsApp("(55) 1234-5678"), "Pago pendiente & saldo");
            // With no whatsapp scheme registered, the wa.me form is expected, with 52 added to the
            // local number.
            Assert.Equal("https://wa.me/525512345678?text=Pago%20pendiente%20%26%20saldo", url);
        }

        [Fact]
        public void ConsultaLicenciaDesdeLaVentana()
        {
            // The server listens on the port of urlServer, so the form's request reaches it.
            var puerto = new Uri(ConfigurationManager.AppSettings["urlServer"]).Port;
            var script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/licencia_server.py");
            var licencias = IniciaServidor($"{Path.GetFullPath(script)} {puerto}", puerto);
            try
            {
                using (var frm = new frmPrincipal())
                {
                    frm.Show();
                    frm.btnConsultarLicencia.PerformClick();
                    // The server reports the configured serie as unregistered, and the form shows
                    // that message quoted.
                    Assert.Equal($"❌ Serie '{ConfigurationManager.AppSettings["serie"]}' no está registrada en el sistema.",
                        EsperaTexto(frm.txtInfoLic));
                }
            }
            finally
            {
                licencias.Kill();
            }
        }
    }
}
