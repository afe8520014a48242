using MaterialSkin.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace CobranzaAutComPre
{
    partial class frmPrincipal
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblDestinatarios = new Label();
            this.txtDestinatarios = new TextBox();
            this.lblAsunto = new Label();
            this.txtAsunto = new TextBox();
            this.lblMensaje = new Label();
            this.txtMensaje = new TextBox();
            this.btnEnviarCorreo = new Button();
            this.txtLog = new MaterialMultiLineTextBox2();
            this.lblTelefono = new Label();
            this.txtTelefono = new TextBox();
            this.btnWhatsApp = new Button();
            this.btnConsultarLicencia = new Button();
            this.txtInfoLic = new MaterialMultiLineTextBox2();
            this.SuspendLayout();
            this.lblDestinatarios.Location = new Point(12, 15);
            this.lblDestinatarios.Size = new Size(100, 20);
            this.lblDestinatarios.Text = "Destinatarios:";
            this.txtDestinatarios.Location = new Point(115, 12);
            this.txtDestinatarios.Size = new Size(455, 20);
            this.lblAsunto.Location = new Point(12, 41);
            this.lblAsunto.Size = new Size(100, 20);
            this.lblAsunto.Text = "Asunto:";
            this.txtAsunto.Location = new Point(115, 38);
            this.txtAsunto.Size = new Size(455, 20);
            this.lblMensaje.Location = new Point(12, 67);
            this.lblMensaje.Size = new Size(100, 20);
            this.lblMensaje.Text = "Mensaje:";
            this.txtMensaje.Location = new Point(115, 64);
            this.txtMensaje.Multiline = true;
            this.txtMensaje.Size = new Size(455, 80);
            this.btnEnviarCorreo.Location = new Point(115, 150);
            this.btnEnviarCorreo.Size = new Size(150, 25);
            this.btnEnviarCorreo.Text = "Enviar correo";
            this.btnEnviarCorreo.Click += new System.EventHandler(this.btnEnviarCorreo_Click);
            this.txtLog.Location = new Point(115, 181);
            this.txtLog.ReadOnly = true;
            this.txtLog.Size = new Size(455, 60);
            this.lblTelefono.Location = new Point(12, 250);
            this.lblTelefono.Size = new Size(100, 20);
            this.lblTelefono.Text = "Teléfono:";
            this.txtTelefono.Location = new Point(115, 247);
            this.txtTelefono.Size = new Size(150, 20);
            this.btnWhatsApp.Location = new Point(275, 245);
            this.btnWhatsApp.Size = new Size(150, 25);
            this.btnWhatsApp.Text = "Abrir WhatsApp";
            this.btnWhatsApp.Click += new System.EventHandler(this.btnWhatsApp_Click);
            this.btnConsultarLicencia.Location = new Point(115, 280);
            this.btnConsultarLicencia.Size = new Size(150, 25);
            this.btnConsultarLicencia.Text = "Uso de licencia";
            this.btnConsultarLicencia.Click += new System.EventHandler(this.btnConsultarLicencia_Click);
            this.txtInfoLic.Location = new Point(115, 311);
            this.txtInfoLic.ReadOnly = true;
            this.txtInfoLic.Size = new Size(455, 150);
            this.ClientSize = new Size(584, 473);
            this.Controls.Add(this.lblDestinatarios);
            this.Controls.Add(this.txtDestinatarios);
            this.Controls.Add(this.lblAsunto);
            this.Controls.Add(this.txtAsunto);
            this.Controls.Add(this.lblMensaje);
            this.Controls.Add(this.txtMensaje);
            this.Controls.Add(this.btnEnviarCorreo);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.lblTelefono);
            this.Controls.Add(this.txtTelefono);
            this.Controls.Add(this.btnWhatsApp);
            this.Controls.Add(this.btnConsultarLicencia);
            this.Controls.Add(this.txtInfoLic);
            this.Text = "Cobranza";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblDestinatarios;
        internal TextBox txtDestinatarios;
        private Label lblAsunto;
        internal TextBox txtAsunto;
        private Label lblMensaje;
        internal TextBox txtMensaje;
        internal Button btnEnviarCorreo;
        internal MaterialMultiLineTextBox2 txtLog;
        private Label lblTelefono;
        internal TextBox txtTelefono;
        internal Button btnWhatsApp;
        internal Button btnConsultarLicencia;
        internal MaterialMultiLineTextBox2 txtInfoLic;
    }
}
