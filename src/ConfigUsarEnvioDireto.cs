/*
 * Edits the direct e-mail sending settings (host, port, authentication flag, user and password)
 * held on Servidor. OnCarregar copies the Servidor values into the controls and OnGravar copies
 * them back. OnValidar fills Erros with one message per missing required value. While the load
 * flag is set, any edit calls Servidor.OnModificou. The test button sends a message using the
 * values currently typed, whether saved or not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garlavel;
using Garlavel.Controls;

namespace Garlavel
{
    public class ConfigUsarEnvioDireto : ConfigEditor
    {
		/// <summary>
		/// Gate for change notifications: OnCarregar clears it while it fills the controls and sets
		/// it again once all five values are in place.
		/// </summary>
		private bool fHabilitarGravacao;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBase;
        private System.Windows.Forms.CheckBox checkAutenticacao;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textSenha;
        private System.Windows.Forms.TextBox textUsuario;
        private System.Windows.Forms.TextBox textHost;
        private InteiroEdit textPorta;
        private AxXtremeSuiteControls.AxPushButton botaoTestar;

		public ConfigUsarEnvioDireto()
		{
			this.InitializeComponent();
			this.botaoTestar.Caption = "Testar";
		}

        #region Métodos
        /// <summary>
        /// Assigning the controls fires their TextChanged or CheckedChanged events, so the flag is
        /// cleared first; otherwise loading would mark the settings as modified.
        /// </summary>
        protected override void OnCarregar()
		{
            this.fHabilitarGravacao = false;
            this.textHost.Text = this.Servidor.EnvioDiretoHost;
            this.textPorta.Value = this.Servidor.EnvioDiretoPort;
            this.checkAutenticacao.Checked = this.Servidor.EnvioDiretoAutenticacao;
            this.textUsuario.Text = this.Servidor.EnvioDiretoUsuario;
            this.textSenha.Text = this.Servidor.EnvioDiretoSenha;
            this.fHabilitarGravacao = true;
		}

		protected override void OnGravar()
		{
            this.Servidor.EnvioDiretoHost = this.textHost.Text;
            this.Servidor.EnvioDiretoPort = this.textPorta.Value;
            this.Servidor.EnvioDiretoAutenticacao = this.checkAutenticacao.Checked;
            this.Servidor.EnvioDiretoUsuario = this.textUsuario.Text;
            this.Servidor.EnvioDiretoSenha = this.textSenha.Text;
		}

		/// <summary>
		/// Erros is rebuilt on every call. The password and authentication flag are not checked. A
		/// port of 0 counts as not informed. For example, an empty host with port 0 gives two
		/// messages.
		/// </summary>
		protected override void OnValidar()
		{
			Erros.Clear();
            if(string.IsNullOrEmpty(this.textHost.Text))
                Erros.Add("Host não informado");
            if (this.textPorta.Value == 0)
                Erros.Add("Porta não informada");
            if (string.IsNullOrEmpty(this.textUsuario.Text))
                Erros.Add("Usuário não informado");
		}

		/// <summary>
		/// Mirrors the caption onto the group box, which fills the whole control, so the title
		/// shown is the assigned text.
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				this.groupBase.Text = value;
			}
		}
        #endregion

		/// <summary>
		/// Sends with the unsaved control values and reports the returned exception in a message
		/// box instead of throwing it.
		/// </summary>
		private void botaoTestar_ClickEvent(object sender, EventArgs e)
		{
			// status
			Cursor.Current = Cursors.WaitCursor;

			// envia
			Exception erro = this.Servidor.EnviarEmail(this.textHost.Text, this.textUsuario.Text, this.textPorta.Value, this.textSenha.Text, 
				this.checkAutenticacao.Checked, this.textUsuario.Text, "Teste de envio de e-mail CF-e", "Teste de envio de e-mail CF-e");

			// status
			Cursor.Current = Cursors.Default;
			if (erro == null)
				MessageBox.Show("Mensagem teste enviada com sucesso!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				MessageBox.Show("Erro ao enviar a mensagem teste.\n" + erro.Message, "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shared handler for every edit control and the checkbox.
		/// </summary>
		private void ControlEdit_TextChanged(object sender, EventArgs e)
		{
			if (this.fHabilitarGravacao)
				this.Servidor.OnModificou();
		}

		#region Designer
		/// <summary>
		/// Limpar os recursos que estão sendo usados.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
					this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Wires each edit control's change event to ControlEdit_TextChanged and the button's
		/// ClickEvent to the test handler. The button's state is loaded from resources.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigUsarEnvioDireto));
            this.groupBase = new System.Windows.Forms.GroupBox();
            this.botaoTestar = new AxXtremeSuiteControls.AxPushButton();
            this.checkAutenticacao = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textSenha = new System.Windows.Forms.TextBox();
            this.textUsuario = new System.Windows.Forms.TextBox();
            this.textHost = new System.Windows.Forms.TextBox();
            this.textPorta = new Garlavel.Controls.InteiroEdit();
            this.groupBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.botaoTestar)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBase
            // 
            this.groupBase.Controls.Add(this.botaoTestar);
            this.groupBase.Controls.Add(this.checkAutenticacao);
            this.groupBase.Controls.Add(this.label11);
            this.groupBase.Controls.Add(this.label15);
            this.groupBase.Controls.Add(this.label14);
            this.groupBase.Controls.Add(this.label10);
            this.groupBase.Controls.Add(this.textSenha);
            this.groupBase.Controls.Add(this.textUsuario);
            this.groupBase.Controls.Add(this.textHost);
            this.groupBase.Controls.Add(this.textPorta);
            this.groupBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBase.Location = new System.Drawing.Point(0, 0);
            this.groupBase.Name = "groupBase";
            this.groupBase.Size = new System.Drawing.Size(500, 300);
            this.groupBase.TabIndex = 0;
            this.groupBase.TabStop = false;
            this.groupBase.Text = "UsarEnvioDireto";
            // 
            // botaoTestar
            // 
            this.botaoTestar.Location = new System.Drawing.Point(85, 148);
            this.botaoTestar.Name = "botaoTestar";
            this.botaoTestar.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoTestar.OcxState")));
            this.botaoTestar.Size = new System.Drawing.Size(83, 21);
            this.botaoTestar.TabIndex = 5;
            this.botaoTestar.ClickEvent += new System.EventHandler(this.botaoTestar_ClickEvent);
            // 
            // checkAutenticacao
            // 
            this.checkAutenticacao.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkAutenticacao.Location = new System.Drawing.Point(6, 67);
            this.checkAutenticacao.Name = "checkAutenticacao";
            this.checkAutenticacao.Size = new System.Drawing.Size(93, 24);
            this.checkAutenticacao.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            this.checkAutenticacao.TabIndex = 2;
            this.checkAutenticacao.Text = "Autenticação";
            this.checkAutenticacao.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkAutenticacao.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(6, 44);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(73, 20);
            this.label11.TabIndex = 12;
            this.label11.Text = "Porta";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(6, 121);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(73, 20);
            this.label15.TabIndex = 12;
            this.label15.Text = "Senha";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Location = new System.Drawing.Point(6, 95);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(73, 20);
            this.label14.TabIndex = 12;
            this.label14.Text = "Usuário";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(6, 18);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(73, 20);
            this.label10.TabIndex = 12;
            this.label10.Text = "Host";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textSenha
            // 
            this.textSenha.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textSenha.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textSenha.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.textSenha.Location = new System.Drawing.Point(85, 122);
            this.textSenha.MaxLength = 20;
            this.textSenha.Name = "textSenha";
            this.textSenha.PasswordChar = '|';
            this.textSenha.Size = new System.Drawing.Size(102, 20);
            this.textSenha.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            this.textSenha.TabIndex = 4;
            // 
            // textUsuario
            // 
            this.textUsuario.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textUsuario.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textUsuario.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textUsuario.Location = new System.Drawing.Point(85, 96);
            this.textUsuario.MaxLength = 50;
            this.textUsuario.Name = "textUsuario";
            this.textUsuario.Size = new System.Drawing.Size(401, 20);
            this.textUsuario.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            this.textUsuario.TabIndex = 3;
            // 
            // textHost
            // 
            this.textHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textHost.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textHost.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textHost.Location = new System.Drawing.Point(85, 19);
            this.textHost.MaxLength = 80;
            this.textHost.Name = "textHost";
            this.textHost.Size = new System.Drawing.Size(401, 20);
            this.textHost.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            this.textHost.TabIndex = 0;
            // 
            // textPorta
            // 
            this.textPorta.DataField = null;
            this.textPorta.EditValue = null;
            this.textPorta.Location = new System.Drawing.Point(85, 45);
            this.textPorta.MaxLength = 5;
            this.textPorta.Name = "textPorta";
            this.textPorta.Size = new System.Drawing.Size(41, 20);
            this.textPorta.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
            this.textPorta.TabIndex = 1;
            this.textPorta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textPorta.Value = 0;
            // 
            // ConfigUsarEnvioDireto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBase);
            this.Name = "ConfigUsarEnvioDireto";
            this.Size = new System.Drawing.Size(500, 300);
            this.groupBase.ResumeLayout(false);
            this.groupBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.botaoTestar)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
