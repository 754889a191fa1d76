/*
 * Edits the certificate-expiry warning settings held by Servidor: which day thresholds trigger a
 * warning, whether to warn on screen, by e-mail or by in-app message, and who receives them.
 * OnCarregar copies Servidor values into the controls, OnValidar checks the e-mail and message
 * choices, and OnGravar writes the controls back. Message recipients live in two views of one user
 * table: fSelecionados feeds the list, and the combo's view of fUsuarios is filtered to hide
 * whoever is already in that list.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace Garlavel
{
	public class ConfigCertificadoAvisoValidade : Garlavel.ConfigEditor
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBase;
		private System.Windows.Forms.CheckBox checkDias60;
		private System.Windows.Forms.CheckBox checkDias5;
		private System.Windows.Forms.CheckBox checkDias10;
		private System.Windows.Forms.CheckBox checkDias20;
		private System.Windows.Forms.CheckBox checkDias30;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox5;
		private Garlavel.Controls.PictureButton picRemove;
		private Garlavel.Controls.PictureButton picAdiciona;
		private System.Windows.Forms.ListBox listUsuarios;
		private System.Windows.Forms.ComboBox comboUsuarios;
		private System.Windows.Forms.CheckBox checkMensagem;
		/// <summary>
		/// All users, queried once and reused on every later load.
		/// </summary>
		private DataTable fUsuarios;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.TextBox textEmailDestinatarios;
		private System.Windows.Forms.CheckBox checkEmail;
		private System.Windows.Forms.CheckBox checkTela;
		/// <summary>
		/// Rows chosen as message recipients; same columns as fUsuarios.
		/// </summary>
		private DataTable fSelecionados;
		/// <summary>
		/// False while loading so that control events raised by filling the form do not call
		/// Servidor.OnModificou.
		/// </summary>
		private bool fHabilitarGravacao;

		public ConfigCertificadoAvisoValidade() : base()
		{
			InitializeComponent();
		}

		protected override void OnCarregar()
		{
			fHabilitarGravacao = false;
			if (fUsuarios == null)
			{
				fUsuarios = new DbCFeSql().ConsultaListaUsuarios();
			}

			// DataTable.Clone copies only the columns, so the recipient list starts empty on each
			// load.
			fSelecionados = fUsuarios.Clone();
			listUsuarios.DataSource = new DataView(fSelecionados, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.DataSource = new DataView(fUsuarios, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.SelectedItem = null;

			checkDias60.Checked = Servidor.CertificadoAvisoValidade60;
			checkDias30.Checked = Servidor.CertificadoAvisoValidade30;
			checkDias20.Checked = Servidor.CertificadoAvisoValidade20;
			checkDias10.Checked = Servidor.CertificadoAvisoValidade10;
			checkDias5.Checked = Servidor.CertificadoAvisoValidade5;
			
			checkTela.Checked = Servidor.CertificadoAvisoValidadeTela;			
			checkEmail.Checked = Servidor.CertificadoAvisoValidadeEmail;			
			checkMensagem.Checked = Servidor.CertificadoAvisoValidadeMensagem;
			
			textEmailDestinatarios.Text = Servidor.CertificadoAvisoValidadeEmailDestinatarios;
			if (Servidor.CertificadoAvisoValidadeMensagemDestinatarios == null)
			{
				Servidor.CertificadoAvisoValidadeMensagemDestinatarios = string.Empty;
			}

			if (!string.IsNullOrEmpty(Servidor.CertificadoAvisoValidadeMensagemDestinatarios))
			{
				// The stored value is a comma-separated code list, so "3,7" becomes the filter
				// "Codigo IN(3,7)"; matching rows are copied into fSelecionados by value.
				DataRow[] rows = fUsuarios.Select(string.Format("Codigo IN({0})", Servidor.CertificadoAvisoValidadeMensagemDestinatarios));
				foreach (DataRow row in rows)
				{
					fSelecionados.Rows.Add(row.ItemArray);
				}
				atualizarMensagemDestinatarios();
			}

			atualizarCampos();
			fHabilitarGravacao = true;
		}

		protected override void OnGravar()
		{
			Servidor.CertificadoAvisoValidade60 = checkDias60.Checked;
			Servidor.CertificadoAvisoValidade30 = checkDias30.Checked;
			Servidor.CertificadoAvisoValidade20 = checkDias20.Checked;
			Servidor.CertificadoAvisoValidade10 = checkDias10.Checked;
			Servidor.CertificadoAvisoValidade5 = checkDias5.Checked;

			Servidor.CertificadoAvisoValidadeTela = checkTela.Checked;
			Servidor.CertificadoAvisoValidadeEmail = checkEmail.Checked;
			Servidor.CertificadoAvisoValidadeMensagem = checkMensagem.Checked;
			
			// Addresses are saved joined with ", " from what separaListaEmails returns for the
			// text box.
			Servidor.CertificadoAvisoValidadeEmailDestinatarios = string.Join(", ", separaListaEmails(textEmailDestinatarios.Text));

			string[] selecionados = Array.ConvertAll<DataRow,string>(
					fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows),
						f => f["Codigo"].ToString()
					);

			// Saved as codes joined with "," only, the same list format OnCarregar feeds into its
			// IN filter.
			Servidor.CertificadoAvisoValidadeMensagemDestinatarios = string.Join(",", selecionados);
		}

		protected override void OnValidar()
		{
			// Erros is rebuilt on every call, so messages from an earlier validation do not carry
			// over.
			Erros.Clear();

			if (checkEmail.Checked)
			{
				if (string.IsNullOrEmpty(textEmailDestinatarios.Text) && Erros.Count == 0)
				{
					Erros.Add("Nenhum endereço de e-mail foi informado.!");
				}

				// When the empty-address error was just added, the invalid-address check is
				// skipped.
				if (Erros.Count == 0)
				{
					string[] emailsInvalidos = retornaEmailsInvalidos(textEmailDestinatarios.Text);
					if (emailsInvalidos.Length > 0)
					{
						Erros.Add(string.Format("Os endereços de e-mail ({0}) são inválidos.", string.Join(", ", emailsInvalidos)));
					}
				}
			}
				
			if (checkMensagem.Checked && fSelecionados.Rows.Count == 0)
			{
				Erros.Add("Envio de mensagem habilitado sem funcionários configurados para recebê-las");
			}
		}

		/// <summary>
		/// Also shows the caption on the inner group box.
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
		
		/// <summary>
		/// Hides already chosen users from the combo: with codes 3 and 7 chosen the filter is "NOT
		/// Codigo IN(3,7)"; with none it is cleared and every user shows.
		/// </summary>
		private void atualizarMensagemDestinatarios()
		{
			string[] selecionados = Array.ConvertAll<DataRow,string>(
				fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows),
				f => f["Codigo"].ToString()
				); 

			string filtro = string.Empty;
			if (selecionados.Length > 0)
			{
				filtro = string.Format("NOT Codigo IN({0})", string.Join(",",selecionados));
			}
			
			DataView data = comboUsuarios.DataSource as DataView;
			data.RowFilter = filtro;
			comboUsuarios.SelectedItem = null;
		}

		private void atualizarCampos()
		{
			textEmailDestinatarios.Enabled = checkEmail.Checked;
			// The four recipient controls are enabled only while in-app messaging is checked.
			comboUsuarios.Enabled = listUsuarios.Enabled = picAdiciona.Enabled = picRemove.Enabled = checkMensagem.Checked;
		}
		
		/// <summary>
		/// Shared by checkEmail and checkMensagem.
		/// </summary>
		private void check_CheckedChanged(object sender, EventArgs e)
		{
			atualizarCampos();
			ControlEdit_TextChanged(sender, e);
		}
		
		private void textEmailDestinatarios_Validated(object sender, EventArgs e)
		{
			textEmailDestinatarios.Text = arrumaListaEmails(textEmailDestinatarios.Text);
		}
		
		private void picAdiciona_Click(object sender, EventArgs e)
		{
			if (comboUsuarios.SelectedItem != null)
			{
				DataRowView dataRow = comboUsuarios.SelectedItem as DataRowView;

				if (dataRow != null)
				{
					// Rejects a user whose Codigo is already in the list; otherwise the row is
					// copied, the combo selection is cleared and the combo is filtered again.
					if (fSelecionados.Select(string.Format("Codigo = {0}", dataRow["Codigo"])).Length == 0)
					{
						fSelecionados.Rows.Add(dataRow.Row.ItemArray);
						comboUsuarios.SelectedItem = null;
						atualizarMensagemDestinatarios();				
						ControlEdit_TextChanged(sender, e);
					}
					else
					{
						MessageBox.Show("Item já consta na lista!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
		}

		private void picRemove_Click(object sender, EventArgs e)
		{
			if (listUsuarios.SelectedItem != null)
			{
				// The removed user reappears in the combo once the filter is rebuilt.
				fSelecionados.Rows.Remove((listUsuarios.SelectedItem as DataRowView).Row);
				atualizarMensagemDestinatarios();				
				ControlEdit_TextChanged(sender, e);
			}
		}

		private void comboUsuarios_KeyUp(object sender, KeyEventArgs e)
		{
			// Enter or the numeric keypad plus key adds the combo's user as the add button would.
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Add)
			{
				picAdiciona_Click(picAdiciona, EventArgs.Empty);
			}
		}

		private void listUsuarios_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				picRemove_Click(picRemove, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Any attempt to uncheck is reverted at once, so this box stays checked even when
		/// OnCarregar loads false.
		/// </summary>
		private void checkDias5_CheckedChanged(object sender, EventArgs e)
		{
			checkDias5.Checked = true;
		}

		/// <summary>
		/// Same as checkDias5: the box is forced back to checked.
		/// </summary>
		private void checkTela_CheckedChanged(object sender, EventArgs e)
		{
			checkTela.Checked = true;
		}
		
		/// <summary>
		/// Shared by the 20, 30 and 60-day boxes and the e-mail text; reports a change only after
		/// loading has finished.
		/// </summary>
		private void ControlEdit_TextChanged(object sender, EventArgs e)
		{
			if (fHabilitarGravacao)
			{
				Servidor.OnModificou();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds the layout and connects the handlers; checkDias5 and checkTela start checked and
		/// are connected to handlers that keep them checked.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Garlavel.ConfigCertificadoAvisoValidade));
			this.groupBase = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.picRemove = new Garlavel.Controls.PictureButton();
			this.picAdiciona = new Garlavel.Controls.PictureButton();
			this.listUsuarios = new System.Windows.Forms.ListBox();
			this.comboUsuarios = new System.Windows.Forms.ComboBox();
			this.checkMensagem = new System.Windows.Forms.CheckBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.textEmailDestinatarios = new System.Windows.Forms.TextBox();
			this.checkEmail = new System.Windows.Forms.CheckBox();
			this.checkTela = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkDias60 = new System.Windows.Forms.CheckBox();
			this.checkDias30 = new System.Windows.Forms.CheckBox();
			this.checkDias5 = new System.Windows.Forms.CheckBox();
			this.checkDias20 = new System.Windows.Forms.CheckBox();
			this.checkDias10 = new System.Windows.Forms.CheckBox();
			this.groupBase.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBase
			// 
			this.groupBase.Controls.Add(this.groupBox5);
			this.groupBase.Controls.Add(this.groupBox6);
			this.groupBase.Controls.Add(this.checkTela);
			this.groupBase.Controls.Add(this.groupBox1);
			this.groupBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 397);
			this.groupBase.TabIndex = 1;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "CertificadoAvisoValidade";
			// 
			// groupBox5
			// 
			this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox5.Controls.Add(this.picRemove);
			this.groupBox5.Controls.Add(this.picAdiciona);
			this.groupBox5.Controls.Add(this.listUsuarios);
			this.groupBox5.Controls.Add(this.comboUsuarios);
			this.groupBox5.Controls.Add(this.checkMensagem);
			this.groupBox5.Location = new System.Drawing.Point(10, 219);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(480, 158);
			this.groupBox5.TabIndex = 10;
			this.groupBox5.TabStop = false;
			// 
			// picRemove
			// 
			this.picRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picRemove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picRemove.BackgroundImage")));
			this.picRemove.BackgroundImageLayout = ImageLayout.Center;
			this.picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picRemove.Location = new System.Drawing.Point(453, 48);
			this.picRemove.Name = "picRemove";
			this.picRemove.Size = new System.Drawing.Size(20, 20);
			this.picRemove.TabIndex = 23;
			this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
			// 
			// picAdiciona
			// 
			this.picAdiciona.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picAdiciona.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picAdiciona.BackgroundImage")));
			this.picAdiciona.BackgroundImageLayout = ImageLayout.Center;
			this.picAdiciona.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picAdiciona.Location = new System.Drawing.Point(453, 21);
			this.picAdiciona.Name = "picAdiciona";
			this.picAdiciona.Size = new System.Drawing.Size(20, 20);
			this.picAdiciona.TabIndex = 22;
			this.picAdiciona.Click += new System.EventHandler(this.picAdiciona_Click);
			// 
			// listUsuarios
			// 
			this.listUsuarios.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right));
			this.listUsuarios.DisplayMember = "Nome";
			this.listUsuarios.FormattingEnabled = true;
			this.listUsuarios.IntegralHeight = false;
			this.listUsuarios.Location = new System.Drawing.Point(8, 48);
			this.listUsuarios.Name = "listUsuarios";
			this.listUsuarios.Size = new System.Drawing.Size(442, 104);
			this.listUsuarios.TabIndex = 21;
			this.listUsuarios.ValueMember = "Codigo";
			this.listUsuarios.KeyDown +=new KeyEventHandler(listUsuarios_KeyDown);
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
			this.comboUsuarios.TabIndex = 20;
			this.comboUsuarios.ValueMember = "Codigo";
			this.comboUsuarios.KeyUp +=new KeyEventHandler(comboUsuarios_KeyUp);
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
			// groupBox6
			// 
			this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox6.Controls.Add(this.textEmailDestinatarios);
			this.groupBox6.Controls.Add(this.checkEmail);
			this.groupBox6.Location = new System.Drawing.Point(10, 125);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(480, 80);
			this.groupBox6.TabIndex = 9;
			this.groupBox6.TabStop = false;
			// 
			// textEmailDestinatarios
			// 
			this.textEmailDestinatarios.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.textEmailDestinatarios.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.textEmailDestinatarios.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textEmailDestinatarios.Location = new System.Drawing.Point(3, 16);
			this.textEmailDestinatarios.MaxLength = 255;
			this.textEmailDestinatarios.Multiline = true;
			this.textEmailDestinatarios.Name = "textEmailDestinatarios";
			this.textEmailDestinatarios.Size = new System.Drawing.Size(474, 61);
			this.textEmailDestinatarios.TabIndex = 1;
			this.textEmailDestinatarios.TextChanged +=new EventHandler(ControlEdit_TextChanged);
			this.textEmailDestinatarios.Validated +=new EventHandler(textEmailDestinatarios_Validated);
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
			this.checkTela.Checked = true;
			this.checkTela.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkTela.Location = new System.Drawing.Point(20, 99);
			this.checkTela.Name = "checkTela";
			this.checkTela.Size = new System.Drawing.Size(178, 20);
			this.checkTela.TabIndex = 8;
			this.checkTela.Text = "Gerar aviso na tela";
			this.checkTela.UseVisualStyleBackColor = true;
			this.checkTela.CheckedChanged += new System.EventHandler(this.checkTela_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.checkDias60);
			this.groupBox1.Controls.Add(this.checkDias30);
			this.groupBox1.Controls.Add(this.checkDias5);
			this.groupBox1.Controls.Add(this.checkDias20);
			this.groupBox1.Controls.Add(this.checkDias10);
			this.groupBox1.Location = new System.Drawing.Point(9, 19);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(481, 70);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Avisar quando certificado estiver para vencer em:";
			// 
			// checkDias60
			// 
			this.checkDias60.Location = new System.Drawing.Point(6, 19);
			this.checkDias60.Name = "checkDias60";
			this.checkDias60.Size = new System.Drawing.Size(62, 20);
			this.checkDias60.TabIndex = 5;
			this.checkDias60.Text = "60 dias";
			this.checkDias60.UseVisualStyleBackColor = true;
			this.checkDias60.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
			// 
			// checkDias30
			// 
			this.checkDias30.Location = new System.Drawing.Point(6, 45);
			this.checkDias30.Name = "checkDias30";
			this.checkDias30.Size = new System.Drawing.Size(62, 20);
			this.checkDias30.TabIndex = 5;
			this.checkDias30.Text = "30 dias";
			this.checkDias30.UseVisualStyleBackColor = true;
			this.checkDias30.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
			// 
			// checkDias5
			// 
			this.checkDias5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.checkDias5.Checked = true;
			this.checkDias5.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkDias5.Location = new System.Drawing.Point(137, 19);
			this.checkDias5.Name = "checkDias5";
			this.checkDias5.Size = new System.Drawing.Size(338, 45);
			this.checkDias5.TabIndex = 5;
			this.checkDias5.Text = "5 dias, e diariamente até a ataulização do certificado";
			this.checkDias5.UseVisualStyleBackColor = true;
			this.checkDias5.CheckedChanged += new System.EventHandler(this.checkDias5_CheckedChanged);
			// 
			// checkDias20
			// 
			this.checkDias20.Location = new System.Drawing.Point(70, 19);
			this.checkDias20.Name = "checkDias20";
			this.checkDias20.Size = new System.Drawing.Size(62, 20);
			this.checkDias20.TabIndex = 5;
			this.checkDias20.Text = "20 dias";
			this.checkDias20.UseVisualStyleBackColor = true;
			this.checkDias20.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
			// 
			// checkDias10
			// 
			this.checkDias10.Location = new System.Drawing.Point(70, 45);
			this.checkDias10.Name = "checkDias10";
			this.checkDias10.Size = new System.Drawing.Size(62, 20);
			this.checkDias10.TabIndex = 5;
			this.checkDias10.Text = "10 dias";
			this.checkDias10.UseVisualStyleBackColor = true;
			this.checkDias10.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
			// 
			// ConfigCertificadoAvisoValidade
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigCertificadoAvisoValidade";
			this.Size = new System.Drawing.Size(500, 397);
			this.groupBase.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
