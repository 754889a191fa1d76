namespace Garlavel
{
    partial class ConfigBackupFtpAvisoFalhar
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigBackupFtpAvisoFalhar));
            this.groupBase = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.picRemove = new Garlavel.Controls.PictureButton();
            this.picAdiciona = new Garlavel.Controls.PictureButton();
            this.listUsuarios = new System.Windows.Forms.ListBox();
            this.comboUsuarios = new System.Windows.Forms.ComboBox();
            this.checkMensagem = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.textEmailDestinatarios = new System.Windows.Forms.TextBox();
            this.checkEmail = new System.Windows.Forms.CheckBox();
            this.checkTela = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textTentativas = new Garlavel.Controls.InteiroEdit();
            this.groupBase.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBase
            // 
            this.groupBase.Controls.Add(this.groupBox4);
            this.groupBase.Controls.Add(this.groupBox7);
            this.groupBase.Controls.Add(this.checkTela);
            this.groupBase.Controls.Add(this.label16);
            this.groupBase.Controls.Add(this.textTentativas);
            this.groupBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBase.Location = new System.Drawing.Point(0, 0);
            this.groupBase.Name = "groupBase";
            this.groupBase.Size = new System.Drawing.Size(500, 300);
            this.groupBase.TabIndex = 0;
            this.groupBase.TabStop = false;
            this.groupBase.Text = "BackupAvisoFalhar";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.picRemove);
            this.groupBox4.Controls.Add(this.picAdiciona);
            this.groupBox4.Controls.Add(this.listUsuarios);
            this.groupBox4.Controls.Add(this.comboUsuarios);
            this.groupBox4.Controls.Add(this.checkMensagem);
            this.groupBox4.Location = new System.Drawing.Point(9, 162);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(480, 121);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            // 
            // picRemove
            // 
            this.picRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picRemove.BackColor = System.Drawing.Color.Transparent;
            this.picRemove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picRemove.BackgroundImage")));
            this.picRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRemove.Location = new System.Drawing.Point(453, 48);
            this.picRemove.Name = "picRemove";
            this.picRemove.Size = new System.Drawing.Size(20, 20);
            this.picRemove.TabIndex = 19;
            this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
            // 
            // picAdiciona
            // 
            this.picAdiciona.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picAdiciona.BackColor = System.Drawing.Color.Transparent;
            this.picAdiciona.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picAdiciona.BackgroundImage")));
            this.picAdiciona.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picAdiciona.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAdiciona.Location = new System.Drawing.Point(453, 21);
            this.picAdiciona.Name = "picAdiciona";
            this.picAdiciona.Size = new System.Drawing.Size(20, 20);
            this.picAdiciona.TabIndex = 18;
            this.picAdiciona.Click += new System.EventHandler(this.picAdiciona_Click);
            // 
            // listUsuarios
            // 
            this.listUsuarios.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listUsuarios.DisplayMember = "Nome";
            this.listUsuarios.FormattingEnabled = true;
            this.listUsuarios.IntegralHeight = false;
            this.listUsuarios.Location = new System.Drawing.Point(8, 48);
            this.listUsuarios.Name = "listUsuarios";
            this.listUsuarios.Size = new System.Drawing.Size(442, 67);
            this.listUsuarios.TabIndex = 2;
            this.listUsuarios.ValueMember = "Codigo";
            this.listUsuarios.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listUsuarios_KeyDown);
            // 
            // comboUsuarios
            // 
            this.comboUsuarios.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboUsuarios.DisplayMember = "Nome";
            this.comboUsuarios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUsuarios.FormattingEnabled = true;
            this.comboUsuarios.Location = new System.Drawing.Point(8, 21);
            this.comboUsuarios.Name = "comboUsuarios";
            this.comboUsuarios.Size = new System.Drawing.Size(442, 21);
            this.comboUsuarios.TabIndex = 1;
            this.comboUsuarios.ValueMember = "Codigo";
            this.comboUsuarios.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboUsuarios_KeyUp);
            // 
            // checkMensagem
            // 
            this.checkMensagem.AutoSize = true;
            this.checkMensagem.Location = new System.Drawing.Point(10, 0);
            this.checkMensagem.Name = "checkMensagem";
            this.checkMensagem.Size = new System.Drawing.Size(188, 17);
            this.checkMensagem.TabIndex = 0;
            this.checkMensagem.Text = "Enviar mensagem pelo Garlavel para";
            this.checkMensagem.UseVisualStyleBackColor = true;
            this.checkMensagem.CheckedChanged += new System.EventHandler(this.check_CheckedChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox7.Controls.Add(this.textEmailDestinatarios);
            this.groupBox7.Controls.Add(this.checkEmail);
            this.groupBox7.Location = new System.Drawing.Point(9, 68);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(480, 80);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            // 
            // textEmailDestinatarios
            // 
            this.textEmailDestinatarios.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textEmailDestinatarios.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textEmailDestinatarios.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.textEmailDestinatarios.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEmailDestinatarios.Location = new System.Drawing.Point(3, 16);
            this.textEmailDestinatarios.MaxLength = 255;
            this.textEmailDestinatarios.Multiline = true;
            this.textEmailDestinatarios.Name = "textEmailDestinatarios";
            this.textEmailDestinatarios.Size = new System.Drawing.Size(474, 61);
            this.textEmailDestinatarios.TabIndex = 1;
            this.textEmailDestinatarios.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            this.textEmailDestinatarios.Validated += new System.EventHandler(this.textEmailDestinatarios_Validated);
            // 
            // checkEmail
            // 
            this.checkEmail.AutoSize = true;
            this.checkEmail.Location = new System.Drawing.Point(10, 0);
            this.checkEmail.Name = "checkEmail";
            this.checkEmail.Size = new System.Drawing.Size(110, 17);
            this.checkEmail.TabIndex = 0;
            this.checkEmail.Text = "Enviar e-mail para";
            this.checkEmail.UseVisualStyleBackColor = true;
            this.checkEmail.CheckedChanged += new System.EventHandler(this.check_CheckedChanged);
            // 
            // checkTela
            // 
            this.checkTela.Location = new System.Drawing.Point(19, 42);
            this.checkTela.Name = "checkTela";
            this.checkTela.Size = new System.Drawing.Size(178, 20);
            this.checkTela.TabIndex = 4;
            this.checkTela.Text = "Gerar aviso na tela";
            this.checkTela.UseVisualStyleBackColor = true;
            this.checkTela.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(53, 15);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(175, 20);
            this.label16.TabIndex = 3;
            this.label16.Text = "Tentativas antes de gerar aviso";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textTentativas
            // 
            this.textTentativas.DataField = null;
            this.textTentativas.EditValue = null;
            this.textTentativas.Location = new System.Drawing.Point(19, 16);
            this.textTentativas.MaxLength = 3;
            this.textTentativas.Name = "textTentativas";
            this.textTentativas.Size = new System.Drawing.Size(28, 20);
            this.textTentativas.TabIndex = 2;
            this.textTentativas.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textTentativas.Value = 0;
            this.textTentativas.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            // 
            // ConfigBackupFtpAvisoFalhar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBase);
            this.Name = "ConfigBackupFtpAvisoFalhar";
            this.Size = new System.Drawing.Size(500, 300);
            this.groupBase.ResumeLayout(false);
            this.groupBase.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBase;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox checkMensagem;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox textEmailDestinatarios;
        private System.Windows.Forms.CheckBox checkEmail;
        private System.Windows.Forms.CheckBox checkTela;
        private System.Windows.Forms.Label label16;
        private Garlavel.Controls.InteiroEdit textTentativas;
        private System.Windows.Forms.ComboBox comboUsuarios;
        private System.Windows.Forms.ListBox listUsuarios;
        private Garlavel.Controls.PictureButton picRemove;
        private Garlavel.Controls.PictureButton picAdiciona;
    }
}
