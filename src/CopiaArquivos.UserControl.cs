/*
 * Shows the progress of a file copy driven by an ICopiaArquivos instance. Gerenciar attaches this
 * control's handlers to the copier's events, and those handlers keep the state in step with the
 * copy. DiretoriosListaInicio clears the log, resets the bar and makes the control visible.
 * ArquivosCopiaInicio sets the bar's maximum to the file total, each ArquivoCopiou advances the
 * bar, and ArquivosCopiaFinal hides the control again. Path and copy errors are reported in
 * message boxes. The cancel button only raises CancelClick, and EnabledCancelButton shows or hides
 * that button by resizing its table column.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garlavel
{
    public class CopiaArquivosProgresso : UserControl
    {
        /// <summary>
        /// Raised with EventArgs.Empty when the button is clicked; the control itself does not stop
        /// the copier, so a subscriber must do that.
        /// </summary>
        public event EventHandler CancelClick;

        /// <summary>
        /// Last progress line written to the log. It is reset to null on DiretoriosListaInicio so
        /// that the first file of a new run always logs a line.
        /// </summary>
        private string caminhoAtual;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupProcesso;
        private AxXtremeSuiteControls.AxPushButton botaoAcao;
        private System.Windows.Forms.ListBox listLogs;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

        public CopiaArquivosProgresso()
        {
            InitializeComponent();
            botaoAcao.Caption = "Cancelar";
        }

        [Category("Behavior")]
        public bool EnabledCancelButton
        {
            get
            {
                // The column is percent-sized in InitializeComponent, so a width of 0 collapses
                // the button's cell and counts as disabled.
                return (tableLayoutPanel.ColumnStyles[1].Width > 0);
            }

            set
            {
                if (value)
                {
                    // 15 percent is slightly narrower than the designer's 16.25, so after the
                    // button is re-enabled it does not return to exactly its designed width.
                    tableLayoutPanel.ColumnStyles[1].Width = 15.0f;
                }
                else
                {
                    tableLayoutPanel.ColumnStyles[1].Width = 0.0f;
                }
            }
        }

        /// <summary>
        /// Only adds handlers and never removes them, so calling this twice for the same copier
        /// makes every event run twice, with duplicate log lines and message boxes.
        /// </summary>
        public void Gerenciar(ICopiaArquivos copiador)
        {
            copiador.DiretoriosListaInicio += copiador_DiretoriosListaInicio;
            copiador.ArquivosCopiaInicio += copiador_ArquivosCopiaInicio;
            copiador.ArquivoCopiou += copiador_ArquivoCopiou;
            copiador.CaminhoErro += copiador_CaminhoErro;
            copiador.ArquivosCopiaFinal += copiador_ArquivosCopiaFinal;
            copiador.ArquivoCopiaErro += copiador_ArquivoCopiaErro;
        }

        private void copiador_ArquivoCopiaErro(object sender, CopiaEventArgs e)
        {
            string msgFim = "O processo será encerrado";
            // The message says the process will end, but this handler only informs the user; the
            // copier decides whether it stops.
            MessageBox.Show(string.Format("Erro ao copiar o arquivo ({0})\n{1}", e.Arquivo, msgFim), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void copiador_ArquivosCopiaFinal(object sender, EventArgs e)
        {            
            this.Visible = false;
        }

        private void copiador_CaminhoErro(object sender, CaminhoEventArgs e)
        {
            string msgFim = "O processo será encerrado!";

            // A null or empty path gets its own message, because there is no path to show in the
            // second text.
            if (string.IsNullOrEmpty(e.Caminho))
            {
                MessageBox.Show(string.Format("Nenhum caminho informado.\n{0}", msgFim), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(string.Format("Erro ao acessar o caminho ({0})\n{1}", e.Caminho, msgFim), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void copiador_ArquivoCopiou(object sender, CopiaEventArgs e)
        {
            // Value must lie between the Minimum and Maximum set by ArquivosCopiaInicio, or
            // ProgressBar throws ArgumentOutOfRangeException.
            progressBar.Value = e.Posicao;
            string caminhoProcessamento = string.Format("{0},  Copiando {1} de {2}.", e.PDV, e.Mes, e.Ano);
            // A line is logged only when the PDV, month and year text changes, so a run of files
            // for the same combination adds a single log entry.
            if (this.caminhoAtual == null || this.caminhoAtual != caminhoProcessamento)
            {
                this.caminhoAtual = caminhoProcessamento;
                addLog(caminhoProcessamento);              
            }
            // Pumps pending window messages, such as repaints and cancel-button clicks, before
            // control returns to the copier.
            Application.DoEvents();
        }

        private void copiador_ArquivosCopiaInicio(object sender, CopiaInicioEventArgs e)
        {
            progressBar.Minimum = 0;
            // The bar counts files, from 0 up to e.Total.
            progressBar.Maximum = e.Total;
            addLog("Iniciando cópia de arquivos...");
        }

        private void copiador_DiretoriosListaInicio(object sender, EventArgs e)
        {
            groupProcesso.Text = "Copiando";

            listLogs.Items.Clear();
            caminhoAtual = null;
            progressBar.Minimum = 0;
            progressBar.Value = 0;
            // Provisional range until ArquivosCopiaInicio sets the real total.
            progressBar.Maximum = 100;
            Visible = true;

            addLog("Criando lista de arquivos para cópia.");
            Application.DoEvents();
        }

        private void addLog(string text)
        {
            // Inserts at index 0, so the newest entry is always at the top, stamped with the local
            // time.
            listLogs.Items.Insert(0, string.Format("{0:HH:mm:ss} {1}", DateTime.Now, text));
        }


        private void botaoAcao_ClickEvent(object sender, EventArgs e)
        {
            if (CancelClick != null) CancelClick(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the bar sits in column 0 and the button in column 1 of a single-row
        /// table. The design-time Value of 20 is reset by DiretoriosListaInicio.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopiaArquivosProgresso));
            this.groupProcesso = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.botaoAcao = new AxXtremeSuiteControls.AxPushButton();
            this.listLogs = new System.Windows.Forms.ListBox();
            this.groupProcesso.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.botaoAcao)).BeginInit();
            this.SuspendLayout();
            // 
            // groupProcesso
            // 
            this.groupProcesso.Controls.Add(this.tableLayoutPanel);
            this.groupProcesso.Controls.Add(this.listLogs);
            this.groupProcesso.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupProcesso.Location = new System.Drawing.Point(1, 0);
            this.groupProcesso.Name = "groupProcesso";
            this.groupProcesso.Size = new System.Drawing.Size(653, 144);
            this.groupProcesso.TabIndex = 0;
            this.groupProcesso.TabStop = false;
            this.groupProcesso.Text = "Processando";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83.75F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.25F));
            this.tableLayoutPanel.Controls.Add(this.progressBar, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.botaoAcao, 1, 0);
            this.tableLayoutPanel.Location = new System.Drawing.Point(4, 116);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(641, 25);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(3, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(530, 19);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 0;
            this.progressBar.Value = 20;
            // 
            // botaoAcao
            // 
            this.botaoAcao.Dock = System.Windows.Forms.DockStyle.Fill;
            this.botaoAcao.Location = new System.Drawing.Point(539, 3);
            this.botaoAcao.Name = "botaoAcao";
            this.botaoAcao.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoAcao.OcxState")));
            this.botaoAcao.Size = new System.Drawing.Size(99, 19);
            this.botaoAcao.TabIndex = 1;
            this.botaoAcao.ClickEvent += new System.EventHandler(this.botaoAcao_ClickEvent);
            // 
            // listLogs
            // 
            this.listLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listLogs.FormattingEnabled = true;
            this.listLogs.IntegralHeight = false;
            this.listLogs.Location = new System.Drawing.Point(6, 15);
            this.listLogs.Name = "listLogs";
            this.listLogs.Size = new System.Drawing.Size(640, 100);
            this.listLogs.TabIndex = 0;
            // 
            // CopiaArquivosProgresso
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupProcesso);
            this.Name = "CopiaArquivosProgresso";
            this.Padding = new System.Windows.Forms.Padding(1, 0, 0, 1);
            this.Size = new System.Drawing.Size(654, 145);
            this.groupProcesso.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.botaoAcao)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
