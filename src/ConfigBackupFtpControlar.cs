/*
 * Edits the FTP backup settings held on the Servidor: OnCarregar copies the Servidor values into
 * the boxes, OnValidar fills Erros from the boxes, and OnGravar writes the boxes back. Each box's
 * change event goes to ControlEdit_TextChanged. That handler calls Servidor.OnModificou only after
 * the first load has set fHabilitarGravacao, so filling the boxes while loading does not itself
 * mark the settings as changed.
 */
using System;
using System.Windows.Forms;

namespace Garlavel
{
	/// <summary>
	/// Panel for the FTP server that receives the XML backup (host, user, password, passive mode)
	/// and for where and how often the backup goes.
	/// </summary>
	public class ConfigBackupFtpControlar : ConfigEditor
	{
		private bool fHabilitarGravacao;

		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBase;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private TextBox textHost;
		private TextBox textUsuario;
		private TextBox textSenha;
		private TextBox textCaminho;
		private Garlavel.Controls.InteiroEdit textXHoras;
		private CheckBox checkModoPassivo;

		public ConfigBackupFtpControlar()
		{
			InitializeComponent();
		}

		protected override void OnCarregar()
		{
			textXHoras.Value = Servidor.FtpBackupGerarACadaXHoras;
			textHost.Text = Servidor.FtpHost;
			textUsuario.Text = Servidor.FtpUsuario;
			textSenha.Text = Servidor.FtpSenha;
			textCaminho.Text = Servidor.FtpBackupCaminho;
			checkModoPassivo.Checked = Servidor.FtpModoPassivo;
			// Set last so that the change events raised by the assignments above do not call
			// Servidor.OnModificou; nothing here clears it again.
			fHabilitarGravacao = true;
		}

		protected override void OnGravar()
		{
			Servidor.FtpBackupGerarACadaXHoras = textXHoras.Value;
			Servidor.FtpHost = textHost.Text;
			Servidor.FtpUsuario = textUsuario.Text;
			Servidor.FtpSenha = textSenha.Text;
			Servidor.FtpBackupCaminho = textCaminho.Text;
			Servidor.FtpModoPassivo = checkModoPassivo.Checked;
		}

		protected override void OnValidar()
		{
			Erros.Clear();
			if (string.IsNullOrEmpty(textHost.Text))
				Erros.Add("Servidor FTP não informado!");
			if (string.IsNullOrEmpty(textUsuario.Text))
				Erros.Add("Usuário do FTP não informado!");
			// Value reads an empty or unparsable box as 0, so a blank frequency also fails here;
			// MaxLength 3 keeps typed values at or below 999.
			if (textXHoras.Value == 0)
				Erros.Add("A frequência geração de backup não pode ser inferior a 1 (uma) hora");
		}

		/// <summary>
		/// Setting the page's Text also sets the title of the group box that fills the page.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				groupBase.Text = value;
			}
		}

		private void ControlEdit_TextChanged(object sender, EventArgs e)
		{
			if (fHabilitarGravacao)
				Servidor.OnModificou();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBase = new GroupBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.textXHoras = new Garlavel.Controls.InteiroEdit();
			this.textHost = new TextBox();
			this.textUsuario = new TextBox();
			this.textSenha = new TextBox();
			this.textCaminho = new TextBox();
			this.checkModoPassivo = new CheckBox();
			this.groupBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBase
			// 
			this.groupBase.Controls.Add(this.label1);
			this.groupBase.Controls.Add(this.textXHoras);
			this.groupBase.Controls.Add(this.label2);
			this.groupBase.Controls.Add(this.label3);
			this.groupBase.Controls.Add(this.textHost);
			this.groupBase.Controls.Add(this.label4);
			this.groupBase.Controls.Add(this.textUsuario);
			this.groupBase.Controls.Add(this.label5);
			this.groupBase.Controls.Add(this.textSenha);
			this.groupBase.Controls.Add(this.label6);
			this.groupBase.Controls.Add(this.textCaminho);
			this.groupBase.Controls.Add(this.checkModoPassivo);
			this.groupBase.Dock = DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 300);
			this.groupBase.TabIndex = 0;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "BackupFtp";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 20);
			this.label1.Text = "Gerar a cada";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textXHoras
			// 
			this.textXHoras.Location = new System.Drawing.Point(85, 19);
			this.textXHoras.MaxLength = 3;
			this.textXHoras.Name = "textXHoras";
			this.textXHoras.Size = new System.Drawing.Size(28, 20);
			this.textXHoras.TabIndex = 0;
			this.textXHoras.TextAlign = HorizontalAlignment.Center;
			this.textXHoras.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(115, 19);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(133, 20);
			this.label2.Text = "horas";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 45);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(73, 20);
			this.label3.Text = "Servidor";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textHost
			// 
			this.textHost.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textHost.Location = new System.Drawing.Point(85, 45);
			this.textHost.Name = "textHost";
			this.textHost.Size = new System.Drawing.Size(397, 20);
			this.textHost.TabIndex = 1;
			this.textHost.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(6, 71);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 20);
			this.label4.Text = "Usuário";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textUsuario
			// 
			this.textUsuario.Location = new System.Drawing.Point(85, 71);
			this.textUsuario.MaxLength = 30;
			this.textUsuario.Name = "textUsuario";
			this.textUsuario.Size = new System.Drawing.Size(160, 20);
			this.textUsuario.TabIndex = 2;
			this.textUsuario.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(6, 97);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(73, 20);
			this.label5.Text = "Senha";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textSenha
			// 
			this.textSenha.Location = new System.Drawing.Point(85, 97);
			this.textSenha.Name = "textSenha";
			this.textSenha.PasswordChar = '*';
			this.textSenha.Size = new System.Drawing.Size(160, 20);
			this.textSenha.TabIndex = 3;
			this.textSenha.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(6, 123);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(73, 20);
			this.label6.Text = "Pasta";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textCaminho
			// 
			this.textCaminho.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textCaminho.Location = new System.Drawing.Point(85, 123);
			this.textCaminho.MaxLength = 200;
			this.textCaminho.Name = "textCaminho";
			this.textCaminho.Size = new System.Drawing.Size(397, 20);
			this.textCaminho.TabIndex = 4;
			this.textCaminho.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// checkModoPassivo
			// 
			this.checkModoPassivo.Location = new System.Drawing.Point(85, 149);
			this.checkModoPassivo.Name = "checkModoPassivo";
			this.checkModoPassivo.Size = new System.Drawing.Size(200, 20);
			this.checkModoPassivo.TabIndex = 5;
			this.checkModoPassivo.Text = "Modo passivo";
			this.checkModoPassivo.CheckedChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// ConfigBackupFtpControlar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigBackupFtpControlar";
			this.Size = new System.Drawing.Size(500, 300);
			this.groupBase.ResumeLayout(false);
			this.groupBase.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
