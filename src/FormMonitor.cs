/*
 * Shows the server in a borderless window stretched over the main window's MDI area: a receipts
 * grid bound to fServidor.Cupoms, one control per process, the alerts, and a log. OnInterface does
 * the binding and subscribes to the server's events. From then on those events keep the status
 * label, the buttons, the alerts, the log and the grid current, and status changes are passed on
 * through StatusAtualizou. Iniciar, Parar and the manual send call straight into the server.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garlavel.Controls;

namespace Garlavel
{
    /// <summary>
    /// Monitor do servidor, a janela de fundo da principal: os cupons em contingência, os
    /// processos, os alertas e o log, com o início e a parada dos processos e a transmissão de um
    /// cupom à mão.
    /// </summary>
    public class FormMonitor : FormBase
    {
        #region Variaveis

        /// <summary>
        /// The log list keeps at most this many lines, newest first.
        /// </summary>
        private const int LINHAS_LOG = 500;

        private Servidor fServidor;
        private MdiClient fClient;

        private Panel panelTopo;
        private AxXtremeSuiteControls.AxPushButton botaoIniciar;
        private AxXtremeSuiteControls.AxPushButton botaoParar;
        private AxXtremeSuiteControls.AxPushButton botaoTransmitir;
        private Label labelStatus;
        private DataGridViewEdit gridCupoms;
        private Panel panelProcessos;
        private TabControl tabAvisos;
        private TabPage tabAlertas;
        private TabPage tabLog;
        private ListBox listAlertas;
        private ListBox listLog;

        #endregion

        /// <summary>
        /// Disparado quando o status do servidor muda.
        /// </summary>
        public event EventHandler StatusAtualizou;

        public FormMonitor(Servidor servidor)
        {
            InitializeComponent();
            fServidor = servidor;
        }

        #region Propriedades

        /// <summary>
        /// A área MDI da janela principal, que o monitor ocupa por inteiro.
        /// </summary>
        public MdiClient Client
        {
            set
            {
                // Hooks Resize on the given MDI client so the form follows its size, and sizes it
                // once now for the current size.
                fClient = value;
                fClient.Resize += (sender, e) => ocupar();
                ocupar();
            }
        }

        #endregion

        #region Métodos

        public override void OnInterface()
        {
            gridCupoms.DataSource = fServidor.Cupoms;
            // Controls docked Top that are added later end up above earlier ones, so walking the
            // processes in reverse leaves them on screen in the server's order.
            foreach (Processo processo in fServidor.Processos.AsEnumerable().Reverse())
            {
                processo.Configurar();
                ProcessoControl controle = ProcessoControl.GetInstance(processo);
                controle.Dock = DockStyle.Top;
                panelProcessos.Controls.Add(controle);
            }
            // The server's events drive the screen from here on; the two calls below fill alerts
            // and status once for the state before any event.
            fServidor.StatusAtualizou += servidor_StatusAtualizou;
            fServidor.AlertasAtualizou += (sender, e) => atualizarAlertas();
            fServidor.LogGerou += servidor_LogGerou;
            // Only repaints the grid, which reads the bound Cupoms as they are at that moment.
            fServidor.ComandoStatus += (sender, e) => gridCupoms.Refresh();
            atualizarAlertas();
            atualizarStatus();
        }

        public void Iniciar()
        {
            fServidor.Iniciar();
            atualizarStatus();
        }

        public void Parar()
        {
            fServidor.Parar();
        }

        private void ocupar()
        {
            // Covers the MDI client's client area from its top-left corner.
            Bounds = new Rectangle(Point.Empty, fClient.ClientSize);
        }

        private void atualizarStatus()
        {
            Processamento status = fServidor.Status;
            // Any status other than Iniciado or Parando reads as stopped.
            labelStatus.Text = status == Processamento.Iniciado ? "Processos iniciados." : status == Processamento.Parando ? "Parando os processos..." : "Processos parados.";
            // While Parando both Iniciar and Parar are off; each is on only in the one state it
            // can act from.
            botaoIniciar.Enabled = status == Processamento.Parado;
            botaoParar.Enabled = status == Processamento.Iniciado;
            // A transmissão à mão é para os processos parados, como o Iniciar.
            botaoTransmitir.Enabled = status == Processamento.Parado;
        }

        private void atualizarAlertas()
        {
            listAlertas.Items.Clear();
            // Rebuilt from scratch on each change, newest alert first.
            foreach (Alerta alerta in fServidor.Alertas.OrderByDescending(item => item.Data))
                listAlertas.Items.Add(string.Format("{0:dd/MM/yyyy HH:mm}  {1}", alerta.Data, alerta.Mensagem));
        }

        #endregion

        #region Eventos

        private void servidor_StatusAtualizou(object sender, EventArgs e)
        {
            atualizarStatus();
            // Raised after the form's own update, with this form as the sender.
            if (StatusAtualizou != null)
                StatusAtualizou(this, EventArgs.Empty);
        }

        private void servidor_LogGerou(object sender, LogEventArgs e)
        {
            // Newest entry at the top; once the count passes LINHAS_LOG, the oldest entry goes, so
            // the 501st entry removes the line at index 500.
            listLog.Items.Insert(0, e.Mensagem);
            if (listLog.Items.Count > LINHAS_LOG)
                listLog.Items.RemoveAt(LINHAS_LOG);
        }

        private void botaoIniciar_ClickEvent(object sender, EventArgs e)
        {
            Iniciar();
        }

        private void botaoParar_ClickEvent(object sender, EventArgs e)
        {
            Parar();
        }

        /// <summary>
        /// Transmite já o cupom escolhido na lista.
        /// </summary>
        private void botaoTransmitir_ClickEvent(object sender, EventArgs e)
        {
            // With no current row nothing happens; otherwise the Link column of the bound row is
            // what goes to Transmitir.
            if (gridCupoms.CurrentRow != null)
                fServidor.Transmitir(Convert.ToInt32(((System.Data.DataRowView)gridCupoms.CurrentRow.DataBoundItem)["Link"]));
        }

        #endregion

        #region Designer

        /// <summary>
        /// Docking runs from the last control added to the first, so panelTopo takes the top and
        /// tabAvisos the bottom, then panelProcessos the right, and the grid fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTopo = new Panel();
            this.botaoIniciar = botao("botaoIniciar", "Iniciar", 6, 6, 110, this.botaoIniciar_ClickEvent);
            this.botaoParar = botao("botaoParar", "Parar", 122, 6, 110, this.botaoParar_ClickEvent);
            this.botaoTransmitir = botao("botaoTransmitir", "Transmitir cupom", 238, 6, 110, this.botaoTransmitir_ClickEvent);
            this.labelStatus = new Label();
            this.gridCupoms = new DataGridViewEdit();
            this.panelProcessos = new Panel();
            this.tabAvisos = new TabControl();
            this.tabAlertas = new TabPage();
            this.tabLog = new TabPage();
            this.listAlertas = new ListBox();
            this.listLog = new ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridCupoms)).BeginInit();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new Point(360, 6);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(300, 23);
            this.labelStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelTopo
            // 
            this.panelTopo.Controls.AddRange(new Control[] { this.botaoIniciar, this.botaoParar, this.botaoTransmitir, this.labelStatus });
            this.panelTopo.Dock = DockStyle.Top;
            this.panelTopo.Name = "panelTopo";
            this.panelTopo.Size = new Size(800, 35);
            // 
            // gridCupoms
            // 
            this.gridCupoms.AllowUserToAddRows = false;
            this.gridCupoms.AllowUserToDeleteRows = false;
            this.gridCupoms.Columns.AddRange(new DataGridViewColumn[] { coluna("Numero", "Cupom", 70), coluna("Maquina", "PDV", 45), coluna("Emissao", "Emissão", 120),
                coluna("Cliente", "Cliente", 150), coluna("Status", "Situação", 120), coluna("TentativasRestantes", "Restantes", 70), coluna("Mensagem", "Mensagem", 300) });
            this.gridCupoms.Dock = DockStyle.Fill;
            this.gridCupoms.MultiSelect = false;
            this.gridCupoms.Name = "gridCupoms";
            this.gridCupoms.ReadOnly = true;
            this.gridCupoms.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // panelProcessos
            // 
            this.panelProcessos.AutoScroll = true;
            this.panelProcessos.Dock = DockStyle.Right;
            this.panelProcessos.Name = "panelProcessos";
            this.panelProcessos.Size = new Size(300, 300);
            // 
            // listAlertas, listLog
            // 
            this.listAlertas.Dock = DockStyle.Fill;
            this.listAlertas.IntegralHeight = false;
            this.listAlertas.Name = "listAlertas";
            this.listLog.Dock = DockStyle.Fill;
            this.listLog.IntegralHeight = false;
            this.listLog.Name = "listLog";
            // 
            // tabAvisos
            // 
            this.tabAlertas.Controls.Add(this.listAlertas);
            this.tabAlertas.Text = "Alertas";
            this.tabLog.Controls.Add(this.listLog);
            this.tabLog.Text = "Log";
            this.tabAvisos.Controls.Add(this.tabAlertas);
            this.tabAvisos.Controls.Add(this.tabLog);
            this.tabAvisos.Dock = DockStyle.Bottom;
            this.tabAvisos.Name = "tabAvisos";
            this.tabAvisos.Size = new Size(800, 150);
            // 
            // FormMonitor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 500);
            this.ControlBox = false;
            this.Controls.Add(this.gridCupoms);
            this.Controls.Add(this.panelProcessos);
            this.Controls.Add(this.tabAvisos);
            this.Controls.Add(this.panelTopo);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormMonitor";
            this.Text = "Monitor";
            ((System.ComponentModel.ISupportInitialize)(this.gridCupoms)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
