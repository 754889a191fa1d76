/*
 * A compact panel for one Processo, with a name label, a comment label and a progress bar.
 * GetInstance caches one control per process. The constructor subscribes to copy events when the
 * process implements ICopiaArquivos, otherwise to transmission events when it is a
 * ProcessoTransmitir, in which case the bar is hidden. The Disposed handler detaches the same set
 * of handlers. Copy events move the bar and show each file name with its outcome, while
 * transmission events only change the comment text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Garlavel
{
    [ToolboxItem(false)]
    public class ProcessoControl : UserControl
    {
        /// <summary>
        /// Set only by the constructor that takes a process; it stays null when the parameterless
        /// constructor is used on its own.
        /// </summary>
        private Processo fProcesso;
        /// <summary>
        /// Keyed by the process itself, so repeated GetInstance calls for the same process return the
        /// same control.
        /// </summary>
        static private Dictionary<Processo, ProcessoControl> fInstancias = new Dictionary<Processo, ProcessoControl>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelNome;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelComentario;
        
        public ProcessoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates and caches the control on first request, or when the cached one was disposed, and
        /// returns the cached one on every later call.
        /// </summary>
        public static ProcessoControl GetInstance(Processo processo)
        {
            // A disposed entry is overwritten in place, so the dictionary holds at most one
            // control per process.
            if (!fInstancias.ContainsKey(processo) || fInstancias[processo].IsDisposed)
            {
                fInstancias[processo] = new ProcessoControl(processo);
            }

            return fInstancias[processo];
        }

        public ProcessoControl(Processo processo)
            : this()
        {
            fProcesso = processo;

            // Goes through the hiding Text setter, so labelNome shows the process name as well.
            Text = this.Processo.Nome;
            // With the designer sizes this is 16 + 25 + 29 = 70 pixels.
            Height = labelNome.Height + labelComentario.Height + progressBar.Height;

            // The checks are else-if, so a process that is both ICopiaArquivos and
            // ProcessoTransmitir gets only the copy handlers, and the Disposed handler follows the
            // same branch.
            if (fProcesso is ICopiaArquivos)
            {
                ICopiaArquivos copia = fProcesso as ICopiaArquivos;
                copia.DiretoriosListaInicio+=copia_DiretoriosListaInicio;
                copia.ArquivosCopiaInicio += copia_ArquivosCopiaInicio;
                copia.ArquivoCopiou += copia_ArquivoCopiou;
            }
            else if (fProcesso is ProcessoTransmitir)
            {
                ProcessoTransmitir transmitir = fProcesso as ProcessoTransmitir;
                transmitir.TransmissaoIniciou += transmitir_Iniciou;
                transmitir.TransmissaoVerificou += transmitir_Verificou;
                transmitir.TransmissaoTerminou += transmitir_Terminou;
                

                progressBar.Visible = false;
                // Without the bar the height is 16 + 25 = 41 pixels.
                Height = labelNome.Height + labelComentario.Height;
            }

            // On disposal the handlers are detached, so the process no longer invokes a
            // disposed control.
            Disposed+=ProcessoControl_Disposed;
            Application.DoEvents();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The bar goes back to its minimum whenever the control is shown or hidden, so a
            // re-shown control does not display a stale position.
            progressBar.Value = progressBar.Minimum;
            base.OnVisibleChanged(e);
        }

        private void transmitir_Terminou(object sender, EventArgs e)
        {
            this.labelComentario.Text = "Transmissão finalizada.";
        }

        private void transmitir_Verificou(object sender, EventArgs e)
        {
            this.labelComentario.Text = "Transmitindo...";
        }

        private void transmitir_Iniciou(object sender, EventArgs e)
        {
            this.labelComentario.Text = "Transmitindo...";
        }

        void ProcessoControl_Disposed(object sender, EventArgs e)
        {
            if (fProcesso is ICopiaArquivos)
            {
                ICopiaArquivos copia = fProcesso as ICopiaArquivos;
                copia.DiretoriosListaInicio -= copia_DiretoriosListaInicio;
                copia.ArquivosCopiaInicio -= copia_ArquivosCopiaInicio;
                copia.ArquivoCopiou -= copia_ArquivoCopiou;
            }
            else if (fProcesso is ProcessoTransmitir)
            {
                ProcessoTransmitir transmitir = fProcesso as ProcessoTransmitir;
                transmitir.TransmissaoIniciou -= transmitir_Iniciou;
                transmitir.TransmissaoVerificou -= transmitir_Verificou;
                transmitir.TransmissaoTerminou -= transmitir_Terminou;
            }
        }

        void copia_ArquivoCopiou(object sender, CopiaEventArgs e)
        {
            // Copiado false means the file was skipped, and it is shown as "Já existe".
            if (e.Copiado)
            {
                this.labelComentario.Text = string.Format("{0} -> Copiado", Path.GetFileName(e.Arquivo));
            }
            else
            {
                this.labelComentario.Text = string.Format("{0} -> Já existe", Path.GetFileName(e.Arquivo));
            }
            // e.Posicao must lie within the range set by ArquivosCopiaInicio, or ProgressBar
            // throws.
            progressBar.Value = e.Posicao;
            Application.DoEvents();
        }

        void copia_ArquivosCopiaInicio(object sender, CopiaInicioEventArgs e)
        {
            progressBar.Minimum = 0;
            progressBar.Value = 0;
            progressBar.Maximum = e.Total;
        }

        void copia_DiretoriosListaInicio(object sender, EventArgs e)
        {
            labelComentario.Text = "Processando lista de arquivos...";
        }

        #region [ Properties ]

        public Processo Processo
        {
            get { return fProcesso; }
        }

        /// <summary>
        /// Because this hides rather than overrides Text, only calls through a ProcessoControl
        /// reference update labelNome. A Control-typed reference sets base.Text alone.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set 
            { 
                base.Text = value;
                this.labelNome.Text = value;
            }
        }
        #endregion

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
            this.labelNome = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelComentario = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelNome
            // 
            this.labelNome.BackColor = System.Drawing.Color.White;
            this.labelNome.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNome.Location = new System.Drawing.Point(0, 0);
            this.labelNome.Name = "labelNome";
            this.labelNome.Size = new System.Drawing.Size(395, 16);
            this.labelNome.TabIndex = 0;
            this.labelNome.Text = "Nome";
            this.labelNome.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.Location = new System.Drawing.Point(0, 41);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(395, 29);
            this.progressBar.TabIndex = 1;
            // 
            // labelComentario
            // 
            this.labelComentario.BackColor = System.Drawing.Color.White;
            this.labelComentario.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelComentario.Location = new System.Drawing.Point(0, 16);
            this.labelComentario.Name = "labelComentario";
            this.labelComentario.Size = new System.Drawing.Size(395, 25);
            this.labelComentario.TabIndex = 0;
            this.labelComentario.Text = "Comentário";
            this.labelComentario.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProcessoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelComentario);
            this.Controls.Add(this.labelNome);
            this.Name = "ProcessoControl";
            this.Size = new System.Drawing.Size(395, 70);
            this.ResumeLayout(false);
        }
    }
}
