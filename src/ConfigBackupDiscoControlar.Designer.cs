namespace Garlavel
{
    partial class ConfigBackupDiscoControlar
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Designer de Componentes

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigBackupDiscoControlar));
            this.groupBase = new System.Windows.Forms.GroupBox();
            this.botaoPasta = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textCaminho = new System.Windows.Forms.TextBox();
            this.textXHoras = new Garlavel.Controls.InteiroEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.botaoPasta)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBase
            // 
            this.groupBase.Controls.Add(this.botaoPasta);
            this.groupBase.Controls.Add(this.label5);
            this.groupBase.Controls.Add(this.textCaminho);
            this.groupBase.Controls.Add(this.textXHoras);
            this.groupBase.Controls.Add(this.label8);
            this.groupBase.Controls.Add(this.label9);
            this.groupBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBase.Location = new System.Drawing.Point(0, 0);
            this.groupBase.Name = "groupBase";
            this.groupBase.Size = new System.Drawing.Size(500, 300);
            this.groupBase.TabIndex = 0;
            this.groupBase.TabStop = false;
            this.groupBase.Text = "CaminhoBackupDisco";
            // 
            // botaoPasta
            // 
            this.botaoPasta.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.botaoPasta.Image = ((System.Drawing.Image)(resources.GetObject("botaoPasta.Image")));
            this.botaoPasta.Location = new System.Drawing.Point(460, 45);
            this.botaoPasta.Name = "botaoPasta";
            this.botaoPasta.Size = new System.Drawing.Size(22, 21);
            this.botaoPasta.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.botaoPasta.TabIndex = 13;
            this.botaoPasta.TabStop = false;
            this.botaoPasta.Click += new System.EventHandler(this.botaoPasta_Click);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(6, 45);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 20);
            this.label5.TabIndex = 12;
            this.label5.Text = "Caminho";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textCaminho
            // 
            this.textCaminho.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textCaminho.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textCaminho.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textCaminho.Location = new System.Drawing.Point(85, 45);
            this.textCaminho.Name = "textCaminho";
            this.textCaminho.Size = new System.Drawing.Size(369, 20);
            this.textCaminho.TabIndex = 2;
            this.textCaminho.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            // 
            // textXHoras
            // 
            this.textXHoras.DataField = null;
            this.textXHoras.EditValue = null;
            this.textXHoras.Location = new System.Drawing.Point(85, 19);
            this.textXHoras.MaxLength = 3;
            this.textXHoras.Name = "textXHoras";
            this.textXHoras.Size = new System.Drawing.Size(28, 20);
            this.textXHoras.TabIndex = 0;
            this.textXHoras.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textXHoras.Value = 0;
            this.textXHoras.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 20);
            this.label8.TabIndex = 3;
            this.label8.Text = "Gerar a cada";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(115, 19);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(133, 20);
            this.label9.TabIndex = 1;
            this.label9.Text = "horas";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfigBackupDiscoControlar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBase);
            this.Name = "ConfigBackupDiscoControlar";
            this.Size = new System.Drawing.Size(500, 300);
            this.groupBase.ResumeLayout(false);
            this.groupBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.botaoPasta)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBase;
        private System.Windows.Forms.PictureBox botaoPasta;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textCaminho;
        private Controls.InteiroEdit textXHoras;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
    }
}
