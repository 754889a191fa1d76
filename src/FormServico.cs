using System.Drawing;
using System.Windows.Forms;
using Garlavel.Controls;

namespace Garlavel
{
    /// <summary>
    /// Janela da transmissão em serviço: inicia o serviço do CF-e, passa por ele os cupons
    /// pendentes e fecha.
    /// </summary>
    public class FormServico : FormBase
    {
        private Label labelMensagem;

        public FormServico()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Abre como está a janela principal (maximizada ou não) e fecha ao terminar a passagem.
        /// </summary>
        public void Processar(Processo processo, bool maximizado)
        {
            WindowState = maximizado ? FormWindowState.Maximized : FormWindowState.Normal;
            Show();
            Application.DoEvents();
            processo.Servidor.IniciarServicoCFe(true);
            labelMensagem.Text = "Transmitindo os cupons pendentes...";
            labelMensagem.Refresh();
            processo.Processar();
            Close();
        }

        private void InitializeComponent()
        {
            this.labelMensagem = new Label();
            this.SuspendLayout();
            // 
            // labelMensagem
            // 
            this.labelMensagem.Dock = DockStyle.Fill;
            this.labelMensagem.Name = "labelMensagem";
            this.labelMensagem.Text = "Iniciando o serviço do CF-e...";
            this.labelMensagem.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormServico
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 80);
            this.ControlBox = false;
            this.Controls.Add(this.labelMensagem);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormServico";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Serviço do CF-e";
            this.ResumeLayout(false);
        }
    }
}
