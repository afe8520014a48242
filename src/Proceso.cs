/*
 * Backs a collection-notice form: it reads mail and license settings from the application config,
 * sends HTML email to a list of recipients, opens WhatsApp with a prepared message, and asks a
 * remote API how much of a license's monthly quota has been used. cargaConfigCorreo must run
 * before enviaCorreo, because the SMTP fields it fills otherwise stay empty with port 0.
 * AbrirWhatsAppConMensaje uses IsProtocolRegistered to pick which URL form BuildWhatsAppUrl
 * returns. LimpiarNumeroParaWhatsApp produces the digits-only phone form that the WhatsApp methods
 * take. Email and license results are written into MaterialSkin text boxes rather than returned.
 */
using MaterialSkin.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CobranzaAutComPre
{
    internal class Proceso
    {
        /// <summary>
        /// SMTP settings shared between cargaConfigCorreo, which fills them, and enviaCorreo, which
        /// reads them.
        /// </summary>
        private string correo = "";
        private string passCorreo = "";
        private int puertoCorreo = 0;
        private string smtp = "";
        private bool usaSSL = true;
        /// <summary>
        /// Base address of the license API, used when the urlServer key is absent from app
        /// settings.
        /// </summary>
        private string urlServer = ConfigurationManager.AppSettings["urlServer"] ?? "https://cobranza.example";

        public string ObtenerSerieDesdeRegedit()
        {
            // Reads the "serie" app setting, not the registry. It returns null when the key is
            // missing, and ConsultarUsoLicenciaAsync treats that as an invalid serial.
            return ConfigurationManager.AppSettings["serie"];
        }
        public void cargaConfigCorreo()
        {
            correo = ConfigurationManager.AppSettings["correo"];
            passCorreo = ConfigurationManager.AppSettings["passCorreo"];
            // A missing key gives 0 here and false for usaSSL below. Non-numeric or non-boolean
            // text throws a FormatException from this method.
            puertoCorreo = Convert.ToInt32(ConfigurationManager.AppSettings["puertoCorreo"]);
            smtp = ConfigurationManager.AppSettings["smtp"];
            usaSSL = Convert.ToBoolean(ConfigurationManager.AppSettings["usaSSL"]);
        }
        /// <summary>
        /// Sends one HTML message to every address in emailDestino and appends either a success
        /// line or the exception text to txtLog.
        /// </summary>
        public void enviaCorreo(List<string>
                            emailDestino, 
                            string body, 
                            string subjet, 
                            MaterialMultiLineTextBox2 txtLog
                            )
        {
            SmtpClient smtpClient = new SmtpClient();

            MailMessage mail = new MailMessage();
            // Configurar las opciones del cliente SMTP
            smtpClient.Port = puertoCorreo;
            smtpClient.Host = smtp;
            smtpClient.Credentials = new NetworkCredential(correo, passCorreo);
            smtpClient.EnableSsl = usaSSL; // Habilitar SSL  
            // Configurar el mensaje
            mail.From = new MailAddress(correo); // Dirección de correo del remitente
            mail.Subject = subjet; // subject del correo
            mail.Body = body; // Cuerpo del correo
            mail.IsBodyHtml = true; // Especificar si el cuerpo del correo es HTML (activado)
            mail.Priority = MailPriority.Normal;

            // All recipients go into the To list of a single message, so each one sees the others.
            foreach (var e in emailDestino)
            {
                mail.To.Add(e);  //Dirección de correo del destinatario
            }

            // Enviar el correo electrónico
            try
            {
                // Send failures are only logged to txtLog, so the caller cannot tell success from
                // failure except by that text.
                smtpClient.Send(mail);
                txtLog.Text += "Documentos enviados correctamente!!" + Environment.NewLine;
            }
            catch (Exception ex)
            {
                txtLog.Text += "Ocurrio un error enviando correo: " + ex.Message + Environment.NewLine;
            }
            finally
            {
                // Runs on both the success and failure paths, so the message and client are
                // released either way.
                mail.Dispose();
                smtpClient.Dispose();
            }
        }
        /// <summary>
        /// Devuelve true si el protocolo (p.ej. "whatsapp") está registrado en Windows.
        /// </summary>
        public bool IsProtocolRegistered(string scheme)
        {
            // Any registry access error is swallowed, and the method reports the scheme as
            // unregistered.
            try
            {
                // ClassesRoot is the merged machine and per-user view. The second lookup checks
                // the per-user classes key directly.
                using (var rk = Registry.ClassesRoot.OpenSubKey(scheme))
                    if (rk != null) return true;

                using (var rk = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + scheme))
                    if (rk != null) return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Deja solo dígitos, quita ceros al inicio, y antepone país si falta.
        /// Ej: "52" para México.
        /// </summary>
        public string LimpiarNumeroParaWhatsApp(string raw, string paisDefault = "52")
        {
            // Blank or null input returns null rather than an empty string, so callers must handle
            // null.
            if (string.IsNullOrWhiteSpace(raw)) return null;
            // solo dígitos
            var digits = new string(raw.Where(char.IsDigit).ToArray());
            // quita 00 o 0 si viene como "0052..." o "052..."
            while (digits.StartsWith("00")) digits = digits.Substring(2);
            while (digits.StartsWith("0")) digits = digits.Substring(1);
            // Si son 10 dígitos y no tiene prefijo país, anteponer el definido
            if (digits.Length == 10 && !digits.StartsWith(paisDefault))
                digits = paisDefault + digits;
            // Example: "(55) 1234-5678" becomes "5512345678", which is ten digits not starting
            // with "52", so "525512345678" is returned. "0052 55 1234 5678" loses its leading "00"
            // and is returned as "525512345678" without further change.
            return digits;
        }

        /// <summary>
        /// Construye la URL para WhatsApp (protocolo corto o wa.me) con mensaje escapado.
        /// </summary>
        public string BuildWhatsAppUrl(bool useProtocol, string phoneE164NoPlus, string mensaje)
        {
            // Percent-encodes spaces, ampersands and other reserved characters so the text cannot
            // break the query string. A null message becomes an empty text parameter.
            string msg = Uri.EscapeDataString(mensaje ?? "");
            if (useProtocol)
            {
                return string.IsNullOrWhiteSpace(phoneE164NoPlus)
                    ? $"whatsapp://send?text={msg}"
                    : $"whatsapp://send?phone={phoneE164NoPlus}&text={msg}";
            }
            else
            {
                // Without a phone number, the web send page is opened with only the text.
                return string.IsNullOrWhiteSpace(phoneE164NoPlus)
                    ? $"https://web.whatsapp.com/send?text={msg}"
                    : $"https://wa.me/{phoneE164NoPlus}?text={msg}";
            }
        }

        /// <summary>
        /// Abre WhatsApp con el mensaje (intenta protocolo primero y si falla, usa wa.me).
        /// </summary>
        public void AbrirWhatsAppConMensaje(string mensaje, string telefonoE164NoPlus = null)
        {
            // The protocol form is used only when a handler for "whatsapp" is found in the
            // registry.
            bool protoOk = IsProtocolRegistered("whatsapp");
            string url = BuildWhatsAppUrl(protoOk, telefonoE164NoPlus, mensaje);

            // UseShellExecute lets the OS open the URL with its registered handler instead of
            // treating it as an executable path.
            var psi = new ProcessStartInfo { FileName = url, UseShellExecute = true };
            try
            {
                Process.Start(psi);
            }
            catch
            {
                // Fallback explícito si algo falla: usa wa.me
                string fallback = BuildWhatsAppUrl(false, telefonoE164NoPlus, mensaje);
                // If this second launch also fails, its exception propagates to the caller.
                Process.Start(new ProcessStartInfo { FileName = fallback, UseShellExecute = true });
            }
        }

        /// <summary>
        /// Posts the configured serial to the license API and renders the license state, usage and
        /// expiry as colored text in txtInfoLic.
        /// </summary>
        public async Task ConsultarUsoLicenciaAsync(MaterialMultiLineTextBox2 txtInfoLic)
        {
            Proceso proceso = new Proceso();
            string serie = proceso.ObtenerSerieDesdeRegedit();

            if (string.IsNullOrWhiteSpace(serie))
            {
                txtInfoLic.Text = "Serie no válida.";
                return;
            }

            try
            {
                // The request goes to urlServer + "/api/licencia/uso" with a JSON body of the form
                // {"serie":"..."}.
                var client = new RestClient(urlServer + "/api");
                var request = new RestRequest("/licencia/uso", Method.Post);
                request.AddHeader("Content-Type", "application/json");

                var body = new { serie };
                request.AddStringBody(JsonConvert.SerializeObject(body), DataFormat.None);

                var response = await client.ExecuteAsync(request);

                // Cleared only after the response arrives, so earlier text stays visible while
                // waiting.
                txtInfoLic.Clear();
                txtInfoLic.ForeColor = System.Drawing.Color.Black;

                if (!response.IsSuccessful || string.IsNullOrWhiteSpace(response.Content))
                {
                    txtInfoLic.Text = "❌ Error al conectar con la API.\nVerifica tu conexión o la configuración del servidor.";
                    return;
                }

                dynamic data = JsonConvert.DeserializeObject(response.Content);

                // Any error property in the response is reported as an unregistered serial,
                // whatever its content.
                if (data.error != null)
                {
                    txtInfoLic.Text = $"❌ Serie '{serie}' no está registrada en el sistema.";
                    return;
                }

                // If valido is absent, null == false is false, so the response is handled as a
                // valid license.
                if (data.valido == false)
                {
                    string fechaVencimiento = data.fecha_vencimiento ?? "desconocida";

                    txtInfoLic.ForeColor = Color.Red;
                    txtInfoLic.Text = $@"
❌ LICENCIA VENCIDA

Serie      : {serie}
Estado     : VENCIDA
Vencimiento: {fechaVencimiento}

No se pueden generar más mensajes.
Contacta al administrador para renovar.
".Trim();

                    return;
                }

                // Licencia válida
                dynamic lic = data.licencia;
                string nombre = lic.nombre ?? "Desconocido";
                // Missing counters default to 0 through the null-coalescing fallbacks.
                int consumidas = lic.peticionesdelmes ?? 0;
                int limite = lic.peticionesxmes ?? 0;
                bool ilimitado = lic.ilimitado ?? false;

                string restantesTxt = ilimitado ? "ILIMITADAS" : (lic.restantes ?? 0).ToString();
                string limiteTxt = ilimitado ? "ILIMITADO" : limite.ToString();

                // Example: with limite 100, 85 used reaches 80, giving "ALTO USO" in orange, and
                // 100 used gives "LÍMITE ALCANZADO" in red. With limite 0 and not unlimited, even
                // 0 used counts as the limit reached.
                string estado = ilimitado ? "ACTIVA (ilimitada)"
                              : consumidas >= limite ? "LÍMITE ALCANZADO"
                              : consumidas >= limite * 0.8 ? "ALTO USO"
                              : "ACTIVA";

                Color estadoColor = ilimitado ? Color.Blue
                                 : estado == "LÍMITE ALCANZADO" ? Color.Red
                                 : estado == "ALTO USO" ? Color.Orange
                                 : Color.Green;

                txtInfoLic.ForeColor = estadoColor;

                string mensaje = ilimitado
                    ? "Peticiones ilimitadas - uso libre"
                    : $"Has usado {consumidas} de {limite} este mes.";

                // Prints fecha_vencimiento as received, with no fallback, unlike the expired
                // branch.
                txtInfoLic.Text = $@"
✅ {estado.ToUpper()}

Serie           : {serie}
Cliente         : {nombre}
Peticiones      : {consumidas} / {limiteTxt}
Restantes       : {restantesTxt}
Última petición : {(string)lic.ultimapeticion ?? "Nunca"}
Vencimiento     : {lic.fecha_vencimiento}

📊 {mensaje}
".Trim();
            }
            catch (Exception ex)
            {
                // Also catches dynamic binding failures, for example a response without a licencia
                // object, and shows them in red.
                txtInfoLic.ForeColor = System.Drawing.Color.Red;
                txtInfoLic.Text = $"❌ Error al consultar licencia:\r\n\r\n{ex.Message}\r\n\r\nRevisa la conexión o contacta al soporte.";
            }
        }
    }
}
