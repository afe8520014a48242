/*
 * Main form: each button reads the typed fields and hands them to one shared Proceso, and the mail
 * and licence results appear in the form's read-only boxes.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CobranzaAutComPre
{
    public partial class frmPrincipal : Form
    {
        private readonly Proceso proceso = new Proceso();

        public frmPrincipal()
        {
            InitializeComponent();
        }

        private void btnEnviarCorreo_Click(object sender, EventArgs e)
        {
            var destinatarios = txtDestinatarios.Text
                .Split(';', ',')
                .Select(d => d.Trim())
                .Where(d => d != "")
                .ToList();
            // Mail settings are reloaded on every click, before sending.
            proceso.cargaConfigCorreo();
            proceso.enviaCorreo(destinatarios, txtMensaje.Text, txtAsunto.Text, txtLog);
        }

        private void btnWhatsApp_Click(object sender, EventArgs e)
        {
            proceso.AbrirWhatsAppConMensaje(txtMensaje.Text, proceso.LimpiarNumeroParaWhatsApp(txtTelefono.Text));
        }

        private async void btnConsultarLicencia_Click(object sender, EventArgs e)
        {
            await proceso.ConsultarUsoLicenciaAsync(txtInfoLic);
        }
    }
}
