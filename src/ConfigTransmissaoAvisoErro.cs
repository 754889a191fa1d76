/*
 * Configures how transmission errors are announced: on screen, by e-mail to typed addresses, and
 * by message to users picked from a list. On load the controls are filled from Servidor, and the
 * stored codes are copied into fSelecionados, a table with the user columns and only the picked
 * rows. The combo shows every user minus the picked ones, and atualizarMensagemDestinatarios keeps
 * it in step after each add or remove. Saving writes the check boxes, the e-mail list and the
 * picked codes joined with commas, and OnValidar fills Erros.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Garlavel
{
	public class ConfigTransmissaoAvisoErro : ConfigEditor
	{
		/// <summary>
		/// Full user list, queried on the first load and kept for the life of the control.
		/// </summary>
		private DataTable fUsuarios;
		/// <summary>
		/// Users picked to receive messages; it has the same columns as fUsuarios and is rebuilt on
		/// every load.
		/// </summary>
		private DataTable fSelecionados;
		private bool fHabilitarGravacao;

		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBase;
		private GroupBox groupBox4;
		private CheckBox checkMensagem;
		private GroupBox groupBox7;
		private TextBox textEmailDestinatarios;
		private CheckBox checkEmail;
		private CheckBox checkTela;
		private Garlavel.Controls.PictureButton picRemove;
		private Garlavel.Controls.PictureButton picAdiciona;
		private ListBox listUsuarios;
		private ComboBox comboUsuarios;

		public ConfigTransmissaoAvisoErro()
		{
			InitializeComponent();
		}

		protected override void OnCarregar()
		{
			fHabilitarGravacao = false;
			if (fUsuarios == null)
				fUsuarios = new DbCFeSql().ConsultaListaUsuarios();

			// Clone copies the columns but no rows, so any picks left unsaved from a previous load
			// are dropped.
			fSelecionados = fUsuarios.Clone();
			listUsuarios.DataSource = new DataView(fSelecionados, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.DataSource = new DataView(fUsuarios, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.SelectedItem = null;

			checkTela.Checked = Servidor.TransmissaoAvisoErroTela;
			checkEmail.Checked = Servidor.TransmissaoAvisoErroEmail;
			checkMensagem.Checked = Servidor.TransmissaoAvisoErroMensagem;
			textEmailDestinatarios.Text = Servidor.TransmissaoAvisoErroEmailDestinatarios;
            if (Servidor.TransmissaoAvisoErroMensagemDestinatarios == null)
                Servidor.TransmissaoAvisoErroMensagemDestinatarios = string.Empty;
            if (!string.IsNullOrEmpty(Servidor.TransmissaoAvisoErroMensagemDestinatarios))
			{
				// The stored value is a comma-separated Codigo list such as "3,7", which becomes
				// the filter Codigo IN(3,7).
				var linhas = fUsuarios.Select(string.Format("Codigo IN({0})", Servidor.TransmissaoAvisoErroMensagemDestinatarios));
				foreach (var linha in linhas)
					fSelecionados.Rows.Add(linha.ItemArray);
				// Called only when something was picked, because the combo's DataView was just
				// created and starts unfiltered.
				atualizarMensagemDestinatarios();
			}

			atualizarCampos();

			fHabilitarGravacao = true;
		}

		protected override void OnGravar()
		{
			Servidor.TransmissaoAvisoErroTela = checkTela.Checked;
			Servidor.TransmissaoAvisoErroEmail = checkEmail.Checked;
			Servidor.TransmissaoAvisoErroMensagem = checkMensagem.Checked;
			Servidor.TransmissaoAvisoErroEmailDestinatarios = string.Join(", ", separaListaEmails(textEmailDestinatarios.Text));
			var ids = Array.ConvertAll<DataRow, string>(fSelecionados.Select(), f => f["Codigo"].ToString());
			Servidor.TransmissaoAvisoErroMensagemDestinatarios = string.Join(",", ids);
		}

		protected override void OnValidar()
		{
			Erros.Clear();
			if (checkEmail.Checked)
			{
				if (string.IsNullOrEmpty(textEmailDestinatarios.Text) && Erros.Count == 0)
					Erros.Add("Nenhum endereço de e-mail foi informado.!");

				// The address check runs only when the box is not empty, so an empty box gives one
				// error instead of two.
				if (Erros.Count == 0)
				{
					var invalidos = retornaEmailsInvalidos(textEmailDestinatarios.Text);
					if (invalidos.Length > 0)
						Erros.Add(string.Format("Os endereços de e-mail ({0}) são inválidos.", string.Join(", ", invalidos)));
				}
			}
			// These checks run whatever the e-mail result was, so several errors can be listed at
			// once.
			if (checkMensagem.Checked && fSelecionados.Rows.Count == 0)
				Erros.Add("Envio de mensagem habilitado sem funcionários configurados para recebê-las");

			if (!checkTela.Checked && !checkEmail.Checked && !checkMensagem.Checked)
				Erros.Add("Nenhum meio de aviso foi configurado");
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				groupBase.Text = value;
			}
		}

		private void atualizarMensagemDestinatarios()
		{
			var ids = Array.ConvertAll<DataRow, string>(fSelecionados.Select(), f => f["Codigo"].ToString());

			// Filtro de usuários não duplicados
			var filtro = string.Empty;
			// With picks 3 and 7 the filter is NOT Codigo IN(3,7), hiding them from the combo;
			// with no picks it stays empty, which shows every user.
			if (ids.Length > 0)
				filtro = string.Format("NOT Codigo IN({0})", string.Join(",", ids));
			// Requires OnCarregar to have bound the combo to a DataView first.
			var usuarios = comboUsuarios.DataSource as DataView;
			usuarios.RowFilter = filtro;
			comboUsuarios.SelectedItem = null;
		}
		private void atualizarCampos()
		{
			textEmailDestinatarios.Enabled = checkEmail.Checked;
            comboUsuarios.Enabled = listUsuarios.Enabled = picAdiciona.Enabled = picRemove.Enabled = checkMensagem.Checked;
		}
		/// <summary>
		/// Shared by the e-mail and message check boxes; checkTela goes straight to
		/// ControlEdit_TextChanged because it enables nothing.
		/// </summary>
		private void check_CheckedChanged(object sender, EventArgs e)
		{
			atualizarCampos();
			ControlEdit_TextChanged(sender, e);
		}
		private void textEmailDestinatarios_Validated(object sender, EventArgs e)
		{
			// Assigning Text raises TextChanged, so reformatting after load also marks the
			// configuration modified.
			textEmailDestinatarios.Text = arrumaListaEmails(textEmailDestinatarios.Text);
		}
		private void picAdiciona_Click(object sender, EventArgs e)
		{
			if (comboUsuarios.SelectedItem != null)
			{
				var dr = comboUsuarios.SelectedItem as DataRowView;
				if (dr != null)
				{
					// The combo filter already hides picked users, and this check also stops a
					// code from being added twice; the row is copied through ItemArray because a
					// DataRow can belong to only one table.
					if (fSelecionados.Select(string.Format("Codigo = {0}", dr["Codigo"])).Length == 0)
					{
						fSelecionados.Rows.Add(dr.Row.ItemArray);
						comboUsuarios.SelectedItem = null;
						atualizarMensagemDestinatarios();
						ControlEdit_TextChanged(sender, e);
					}
					else
						MessageBox.Show("Item já consta na lista!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}
		private void picRemove_Click(object sender, EventArgs e)
		{
			if (listUsuarios.SelectedItem != null)
			{
				// Removing the row and refiltering puts that user back into the combo.
				fSelecionados.Rows.Remove((listUsuarios.SelectedItem as DataRowView).Row);
				atualizarMensagemDestinatarios();
				ControlEdit_TextChanged(sender, e);
			}
		}
		private void comboUsuarios_KeyUp(object sender, KeyEventArgs e)
		{
			// Enter or the keypad plus key adds the chosen user, just as Delete in the list
			// removes the selected one.
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Add)
				picAdiciona_Click(picAdiciona, EventArgs.Empty);
		}
		private void listUsuarios_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
				picRemove_Click(picRemove, EventArgs.Empty);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigTransmissaoAvisoErro));
			this.groupBase = new GroupBox();
			this.groupBox4 = new GroupBox();
			this.picRemove = new Garlavel.Controls.PictureButton();
			this.picAdiciona = new Garlavel.Controls.PictureButton();
			this.listUsuarios = new ListBox();
			this.comboUsuarios = new ComboBox();
			this.checkMensagem = new CheckBox();
			this.groupBox7 = new GroupBox();
			this.textEmailDestinatarios = new TextBox();
			this.checkEmail = new CheckBox();
			this.checkTela = new CheckBox();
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
			this.groupBase.Dock = DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 274);
			this.groupBase.TabIndex = 0;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "TransmissaoAvisoErro";
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox4.Controls.Add(this.picRemove);
			this.groupBox4.Controls.Add(this.picAdiciona);
			this.groupBox4.Controls.Add(this.listUsuarios);
			this.groupBox4.Controls.Add(this.comboUsuarios);
			this.groupBox4.Controls.Add(this.checkMensagem);
			this.groupBox4.Location = new System.Drawing.Point(9, 138);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(480, 116);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			// 
			// picRemove
			// 
			this.picRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.picRemove.BackgroundImage = (System.Drawing.Image)resources.GetObject("picRemove.BackgroundImage");
			this.picRemove.BackgroundImageLayout = ImageLayout.Center;
			this.picRemove.Cursor = Cursors.Hand;
			this.picRemove.Location = new System.Drawing.Point(453, 49);
			this.picRemove.Name = "picRemove";
			this.picRemove.Size = new System.Drawing.Size(20, 20);
			this.picRemove.TabIndex = 27;
			this.picRemove.Click += new EventHandler(this.picRemove_Click);
			// 
			// picAdiciona
			// 
			this.picAdiciona.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.picAdiciona.BackgroundImage = (System.Drawing.Image)resources.GetObject("picAdiciona.BackgroundImage");
			this.picAdiciona.BackgroundImageLayout = ImageLayout.Center;
			this.picAdiciona.Cursor = Cursors.Hand;
			this.picAdiciona.Location = new System.Drawing.Point(453, 22);
			this.picAdiciona.Name = "picAdiciona";
			this.picAdiciona.Size = new System.Drawing.Size(20, 20);
			this.picAdiciona.TabIndex = 26;
			this.picAdiciona.Click += new EventHandler(this.picAdiciona_Click);
			// 
			// listUsuarios
			// 
			this.listUsuarios.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listUsuarios.DisplayMember = "Nome";
			this.listUsuarios.FormattingEnabled = true;
			this.listUsuarios.IntegralHeight = false;
			this.listUsuarios.Location = new System.Drawing.Point(8, 49);
			this.listUsuarios.Name = "listUsuarios";
			this.listUsuarios.Size = new System.Drawing.Size(442, 61);
			this.listUsuarios.TabIndex = 2;
			this.listUsuarios.ValueMember = "Codigo";
			this.listUsuarios.KeyDown += new KeyEventHandler(this.listUsuarios_KeyDown);
			// 
			// comboUsuarios
			// 
			this.comboUsuarios.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboUsuarios.DisplayMember = "Nome";
			this.comboUsuarios.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboUsuarios.FormattingEnabled = true;
			this.comboUsuarios.Location = new System.Drawing.Point(8, 22);
			this.comboUsuarios.Name = "comboUsuarios";
			this.comboUsuarios.Size = new System.Drawing.Size(442, 21);
			this.comboUsuarios.TabIndex = 1;
			this.comboUsuarios.ValueMember = "Codigo";
			this.comboUsuarios.KeyUp += new KeyEventHandler(this.comboUsuarios_KeyUp);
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
			this.checkMensagem.CheckedChanged += new EventHandler(this.check_CheckedChanged);
			// 
			// groupBox7
			// 
			this.groupBox7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox7.Controls.Add(this.textEmailDestinatarios);
			this.groupBox7.Controls.Add(this.checkEmail);
			this.groupBox7.Location = new System.Drawing.Point(9, 44);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(480, 80);
			this.groupBox7.TabIndex = 1;
			this.groupBox7.TabStop = false;
			// 
			// textEmailDestinatarios
			// 
			this.textEmailDestinatarios.AutoCompleteMode = AutoCompleteMode.Suggest;
			this.textEmailDestinatarios.AutoCompleteSource = AutoCompleteSource.FileSystem;
			this.textEmailDestinatarios.Dock = DockStyle.Fill;
			this.textEmailDestinatarios.Location = new System.Drawing.Point(3, 16);
			this.textEmailDestinatarios.MaxLength = 255;
			this.textEmailDestinatarios.Multiline = true;
			this.textEmailDestinatarios.Name = "textEmailDestinatarios";
			this.textEmailDestinatarios.Size = new System.Drawing.Size(474, 61);
			this.textEmailDestinatarios.TabIndex = 1;
			this.textEmailDestinatarios.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			this.textEmailDestinatarios.Validated += new EventHandler(this.textEmailDestinatarios_Validated);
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
			this.checkEmail.CheckedChanged += new EventHandler(this.check_CheckedChanged);
			// 
			// checkTela
			// 
			this.checkTela.Location = new System.Drawing.Point(19, 18);
			this.checkTela.Name = "checkTela";
			this.checkTela.Size = new System.Drawing.Size(178, 20);
			this.checkTela.TabIndex = 0;
			this.checkTela.Text = "Gerar aviso na tela";
			this.checkTela.UseVisualStyleBackColor = true;
			this.checkTela.CheckedChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// ConfigTransmissaoAvisoErro
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigTransmissaoAvisoErro";
			this.Size = new System.Drawing.Size(500, 274);
			this.groupBase.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
