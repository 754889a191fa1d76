/*
 * Edits the alert settings held in Servidor's TransmissaoAvisoFalhar properties: how many attempts
 * happen before an alert, and three alert channels (screen, e-mail, and a message to chosen
 * users). OnCarregar copies the stored values into the controls and builds two tables: the full
 * user list, and a clone of it that holds the selected recipients. The combo lists only users not
 * yet chosen, and atualizarMensagemDestinatarios re-filters it after each load, add or remove.
 * OnValidar fills Erros, and OnGravar writes the controls back to Servidor. While
 * fHabilitarGravacao is false, control changes do not report a modification.
 */
using System.Collections.Generic;

namespace Garlavel
{
	using System;
	using System.Windows.Forms;
	using System.Data;

	public class ConfigTransmissaoAvisoFalhar : ConfigEditor
	{
		#region Variáveis privadas
		
		/// <summary>
		/// Full user list, queried on the first OnCarregar and reused by later loads of the same
		/// instance.
		/// </summary>
		DataTable fUsuarios;
		/// <summary>
		/// Selected recipients. It has the same columns as fUsuarios, but its rows are copies made
		/// from ItemArray, not rows shared with fUsuarios.
		/// </summary>
		DataTable fSelecionados;
		/// <summary>
		/// Stays false while OnCarregar fills the controls, so setting their values does not call
		/// Servidor.OnModificou.
		/// </summary>
		bool fHabilitarGravacao;

		#endregion

		#region Construtor e Destrutor
		
		public ConfigTransmissaoAvisoFalhar ()
		{
			InitializeComponent();
		}
		
		#endregion

		#region Inicializadores rápidos

		protected override void OnCarregar ()
		{
			fHabilitarGravacao = false;
			if (fUsuarios == null)
			{
				fUsuarios = new DbCFeSql().ConsultaListaUsuarios();
			}

			// Clone copies only the schema, so the selection starts empty on every load before the
			// stored codes are added back.
			fSelecionados = fUsuarios.Clone();
			
			listUsuarios.DataSource = new DataView (fSelecionados, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.DataSource = new DataView (fUsuarios, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.SelectedItem = null;
			
			textTentativas.Value = Servidor.TransmissaoAvisoFalharTentativas;
			checkTela.Checked = Servidor.TransmissaoAvisoFalharTela;
			checkEmail.Checked = Servidor.TransmissaoAvisoFalharEmail;
			checkMensagem.Checked = Servidor.TransmissaoAvisoFalharMensagem;
			textEmailDestinatarios.Text = Servidor.TransmissaoAvisoFalharEmailDestinatarios;
			
			if (Servidor.TransmissaoAvisoFalharMensagemDestinatarios == null)
			{
				Servidor.TransmissaoAvisoFalharMensagemDestinatarios = string.Empty;
			}
			
			if (! string.IsNullOrEmpty (Servidor.TransmissaoAvisoFalharMensagemDestinatarios))
			{				
				// The stored value is a comma list of Codigo values. For "3,7" the filter is
				// "Codigo IN(3,7)". Codes with no matching user are dropped.
				DataRow[] selecionados = fUsuarios.Select(string.Format("Codigo IN({0})", Servidor.TransmissaoAvisoFalharMensagemDestinatarios));
				
				foreach(DataRow registro in selecionados)
				{
					fSelecionados.Rows.Add(registro.ItemArray);
				}
				
				// Hides the recipients just loaded from the combo.
				atualizarMensagemDestinatarios ();
			}
			
			atualizarCampos();

			// Set last, after all the assignments above that raise change events.
			fHabilitarGravacao = true;
		}

		protected override void OnGravar ()
		{
			Servidor.TransmissaoAvisoFalharTentativas = textTentativas.Value;
			Servidor.TransmissaoAvisoFalharTela = checkTela.Checked;
			Servidor.TransmissaoAvisoFalharEmail = checkEmail.Checked;
			Servidor.TransmissaoAvisoFalharMensagem = checkMensagem.Checked;
			Servidor.TransmissaoAvisoFalharEmailDestinatarios = string.Join (", ", separaListaEmails (textEmailDestinatarios.Text));

			// CurrentRows leaves out removed rows. Rows with codes 3 and 7 are stored as "3,7",
			// and an empty selection is stored as an empty string, which OnCarregar then skips.
			var selecionados = Array.ConvertAll(fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows),
												f => f["Codigo"].ToString());
			Servidor.TransmissaoAvisoFalharMensagemDestinatarios = String.Join (",", selecionados);
		}

		protected override void OnValidar()
		{
			Erros.Clear();
			
			if (checkEmail.Checked)
			{
				if (string.IsNullOrEmpty(textEmailDestinatarios.Text) && (Erros.Count == 0))
				{
					Erros.Add("Nenhum endereço de e-mail foi informado.!");
				}
				
				// Checks for invalid addresses only when the field is not empty.
				if(Erros.Count == 0)
				{
					string[] emailFora = retornaEmailsInvalidos(textEmailDestinatarios.Text);
					
					if (emailFora.Length > 0)
					{
						Erros.Add(string.Format("Os endereços de e-mail ({0}) são inválidos.", string.Join(", ", emailFora)));
					}
				}
			}

			if (checkMensagem.Checked
				&& (fSelecionados.Rows.Count == 0))
			{
				Erros.Add("Envio de mensagem habilitado sem funcionários configurados para recebê-las");
			}
			
			// At least one channel is required, so a single validation can report up to three
			// errors.
			if(!checkTela.Checked && !checkEmail.Checked && !checkMensagem.Checked)
			{
				Erros.Add("Nenhum meio de aviso foi configurado");
			}
		}

		#endregion

		#region Propriedades públicas

		/// <summary>
		/// The same caption is also shown as the title of groupBase.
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
				groupBase.Text = value;
			}
		}
		#endregion

		#region Manipulação de Eventos

		/// <summary>
		/// Hides the selected users from the combo, for example with "NOT Codigo IN(3,7)". With
		/// nothing selected the filter is cleared and every user shows. The combo selection is
		/// reset so that no hidden row stays selected.
		/// </summary>
		void atualizarMensagemDestinatarios ()
		{
			var selecionados = Array.ConvertAll(fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows),
												f => f["Codigo"].ToString());
			
			string filtro = string.Empty;
			
			if (selecionados.Length > 0)
			{
				filtro = String.Format ("NOT Codigo IN({0})", String.Join (",", selecionados));
			}
			
			var view = comboUsuarios.DataSource as DataView;
			view.RowFilter = filtro;
			comboUsuarios.SelectedItem = null;
		}

		void atualizarCampos ()
		{
			textEmailDestinatarios.Enabled = checkEmail.Checked;
			// The recipient controls can be used only while the message channel is checked.
			comboUsuarios.Enabled = listUsuarios.Enabled = picAdiciona.Enabled = picRemove.Enabled = checkMensagem.Checked;
		}

		/// <summary>
		/// Shared by checkEmail and checkMensagem. It refreshes which controls are enabled, then
		/// flags the change.
		/// </summary>
		void check_CheckedChanged(object sender, EventArgs e)
		{
			atualizarCampos();
			ControlEdit_TextChanged(sender, e);
		}

		/// <summary>
		/// Reformats the text through arrumaListaEmails when focus leaves the field. The assignment
		/// raises TextChanged, which can mark the settings as modified.
		/// </summary>
		void textEmailDestinatarios_Validated(object sender, EventArgs e)
		{	
			textEmailDestinatarios.Text = arrumaListaEmails(textEmailDestinatarios.Text);
		}

		void picAdiciona_Click(object sender, EventArgs e)
		{
			if (comboUsuarios.SelectedItem != null)
			{
				DataRowView selecionado = (comboUsuarios.SelectedItem as DataRowView);
				
				if (selecionado != null)
				{
					// Compares by Codigo, so the same user cannot be added twice.
					if (fSelecionados.Select(String.Format("Codigo = {0}", selecionado["Codigo"])).Length == 0)
					{
						fSelecionados.Rows.Add(selecionado.Row.ItemArray);
						comboUsuarios.SelectedItem = null;
						
						atualizarMensagemDestinatarios();
					}
					else
					{
						MessageBox.Show ("Item já consta na lista!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}	
		}

		void picRemove_Click(object sender, EventArgs e)
		{
			if (listUsuarios.SelectedItem != null)
			{
				// Removing the row updates the list through its DataView, and the re-filter below
				// shows that user in the combo again.
				fSelecionados.Rows.Remove ((listUsuarios.SelectedItem as DataRowView).Row);
				atualizarMensagemDestinatarios();
			}
		}

		void comboUsuarios_KeyUp(object sender, KeyEventArgs e)
		{
			// Enter or the numeric keypad plus key adds the chosen user.
			if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Add))
			{
				picAdiciona_Click (picAdiciona, EventArgs.Empty);
			}
		}

		void listUsuarios_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				picRemove_Click (picRemove, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Shared handler for value changes. It reports a modification only after loading has
		/// finished.
		/// </summary>
		void ControlEdit_TextChanged(object sender, EventArgs e)
		{
			if (fHabilitarGravacao)
			{
				Servidor.OnModificou();
			}
		}
		
		#endregion

		#region Funções locais
		
		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) {
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#endregion

		#region Designer
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBase;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.CheckBox checkMensagem;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.TextBox textEmailDestinatarios;
		private System.Windows.Forms.CheckBox checkEmail;
		private System.Windows.Forms.CheckBox checkTela;
		private System.Windows.Forms.Label label2;
		private Garlavel.Controls.InteiroEdit textTentativas;
		private Garlavel.Controls.PictureButton picRemove;
		private Garlavel.Controls.PictureButton picAdiciona;
		private System.Windows.Forms.ListBox listUsuarios;
		private System.Windows.Forms.ComboBox comboUsuarios;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigTransmissaoAvisoFalhar));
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
			this.label2 = new System.Windows.Forms.Label();
			this.textTentativas = new Garlavel.Controls.InteiroEdit();
			this.groupBase.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBase
			// 
			this.groupBase.Controls.Add(this.groupBox5);
			this.groupBase.Controls.Add(this.groupBox6);
			this.groupBase.Controls.Add(this.checkTela);
			this.groupBase.Controls.Add(this.label2);
			this.groupBase.Controls.Add(this.textTentativas);
			this.groupBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 300);
			this.groupBase.TabIndex = 0;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "ControlarAvisoIntervaloTransmissaoXMinuto";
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
			this.groupBox5.Location = new System.Drawing.Point(9, 162);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(480, 121);
			this.groupBox5.TabIndex = 4;
			this.groupBox5.TabStop = false;
			// 
			// picRemove
			// 
			this.picRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picRemove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picRemove.BackgroundImage")));
			this.picRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picRemove.Location = new System.Drawing.Point(453, 47);
			this.picRemove.Name = "picRemove";
			this.picRemove.Size = new System.Drawing.Size(20, 20);
			this.picRemove.TabIndex = 31;
			this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
			// 
			// picAdiciona
			// 
			this.picAdiciona.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picAdiciona.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picAdiciona.BackgroundImage")));
			this.picAdiciona.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.picAdiciona.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picAdiciona.Location = new System.Drawing.Point(453, 20);
			this.picAdiciona.Name = "picAdiciona";
			this.picAdiciona.Size = new System.Drawing.Size(20, 20);
			this.picAdiciona.TabIndex = 30;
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
			this.listUsuarios.Location = new System.Drawing.Point(8, 47);
			this.listUsuarios.Name = "listUsuarios";
			this.listUsuarios.Size = new System.Drawing.Size(442, 61);
			this.listUsuarios.TabIndex = 29;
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
			this.comboUsuarios.Location = new System.Drawing.Point(8, 20);
			this.comboUsuarios.Name = "comboUsuarios";
			this.comboUsuarios.Size = new System.Drawing.Size(442, 21);
			this.comboUsuarios.TabIndex = 28;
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
			// groupBox6
			// 
			this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox6.Controls.Add(this.textEmailDestinatarios);
			this.groupBox6.Controls.Add(this.checkEmail);
			this.groupBox6.Location = new System.Drawing.Point(9, 68);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(480, 80);
			this.groupBox6.TabIndex = 3;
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
			this.textEmailDestinatarios.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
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
			this.checkTela.TabIndex = 2;
			this.checkTela.Text = "Gerar aviso na tela";
			this.checkTela.UseVisualStyleBackColor = true;
			this.checkTela.CheckedChanged += new System.EventHandler(this.ControlEdit_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(53, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(175, 20);
			this.label2.TabIndex = 1;
			this.label2.Text = "Tentativas antes de gerar aviso";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textTentativas
			// 
			this.textTentativas.DataField = null;
			this.textTentativas.EditValue = null;
			this.textTentativas.Location = new System.Drawing.Point(19, 16);
			this.textTentativas.MaxLength = 3;
			this.textTentativas.Name = "textTentativas";
			this.textTentativas.Size = new System.Drawing.Size(28, 20);
			this.textTentativas.TabIndex = 0;
			this.textTentativas.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textTentativas.Value = 0;
			this.textTentativas.TextChanged += new System.EventHandler(this.ControlEdit_TextChanged);
			// 
			// ConfigTransmissaoAvisoFalhar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigTransmissaoAvisoFalhar";
			this.Size = new System.Drawing.Size(500, 300);
			this.groupBase.ResumeLayout(false);
			this.groupBase.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
