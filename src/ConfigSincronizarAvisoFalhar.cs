/*
 * An editor panel that loads, checks and saves the settings for warnings raised when
 * synchronization fails: a retry count, an on-screen warning, e-mail recipients, and the users who
 * receive in-program messages. OnCarregar copies the values from Servidor into the controls and
 * binds two DataViews. The combo shows every user except those already chosen. The list box shows
 * fSelecionados, which holds the chosen users. Adding or removing a user changes fSelecionados and
 * then rebuilds the combo's filter. OnGravar writes the controls back to Servidor, storing the
 * chosen user codes as a comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;

namespace Garlavel
{
	public class ConfigSincronizarAvisoFalhar : ConfigEditor
    {
		/// <summary>
		/// Queried once, then reused by later calls to OnCarregar.
		/// </summary>
		private DataTable fUsuarios = null;
		private DataTable fSelecionados = null;
        /// <summary>
        /// Kept false while OnCarregar fills the controls, so the change events this fires do not
        /// reach Servidor.OnModificou.
        /// </summary>
        private bool fHabilitarGravacao;

        private System.ComponentModel.IContainer components = null;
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

        #region Construtor
        public ConfigSincronizarAvisoFalhar()
		{
			InitializeComponent();
		}
		#endregion

		#region Eventos
		protected override void OnCarregar()
		{
			fHabilitarGravacao = false;
			if(fUsuarios == null)
				fUsuarios = new DbCFeSql().ConsultaListaUsuarios();
			// Clone copies the columns but no rows, so each load starts with an empty selection
			// that is filled below.
			fSelecionados = fUsuarios.Clone();
			listUsuarios.DataSource = new DataView(fSelecionados, 
                string.Empty, 
                "Nome", DataViewRowState.CurrentRows);

            comboUsuarios.DataSource = new DataView(fUsuarios,
                string.Empty,
                "Nome", 
                DataViewRowState.CurrentRows);
            // Clears the selection so that no user appears picked after binding.
            comboUsuarios.SelectedItem = null;

            this.textTentativas.Value = Servidor.SincronizarAvisoFalharTentativas;
			this.checkTela.Checked = Servidor.SincronizarAvisoFalharTela;
			this.checkEmail.Checked = Servidor.SincronizarAvisoFalharEmail;
			this.checkMensagem.Checked = Servidor.SincronizarAvisoFalharMensagem;
			this.textEmailDestinatarios.Text = Servidor.SincronizarAvisoFalharEmailDestinatarios;

            // The null is replaced in Servidor itself, so the setting stays non-null from here on.
            if (Servidor.SincronizarAvisoFalharMensagemDestinatarios == null)
                Servidor.SincronizarAvisoFalharMensagemDestinatarios = string.Empty;

            if(!string.IsNullOrEmpty(Servidor.SincronizarAvisoFalharMensagemDestinatarios))
			{
				// The setting holds codes such as "3,7", which gives the filter "Codigo IN(3,7)".
				// Codes with no matching user are dropped. Rows are copied by ItemArray because a
				// DataRow belongs to a single table.
				DataRow[] rows = fUsuarios.Select(string.Format("Codigo IN({0})", 
                    Servidor.SincronizarAvisoFalharMensagemDestinatarios));
				
				foreach(DataRow row in rows)
					fSelecionados.Rows.Add(row.ItemArray);

				atualizarMensagemDestinatarios();
			}

			atualizarCampos();
			fHabilitarGravacao = true;
		}

		protected override void OnGravar()
		{
			Servidor.SincronizarAvisoFalharTentativas = textTentativas.Value;
			Servidor.SincronizarAvisoFalharTela = checkTela.Checked;
			Servidor.SincronizarAvisoFalharEmail = checkEmail.Checked;
			Servidor.SincronizarAvisoFalharMensagem = checkMensagem.Checked;
			// Addresses are split by separaListaEmails and stored joined with ", ".
			Servidor.SincronizarAvisoFalharEmailDestinatarios = 
                string.Join(", ", separaListaEmails(textEmailDestinatarios.Text));

			// The codes are joined with "," and no spaces, the same form that OnCarregar puts into
			// its IN filter.
			string[] s = Array.ConvertAll<DataRow, string>(
                fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows),
				f => { return f["Codigo"].ToString(); });

            Servidor.SincronizarAvisoFalharMensagemDestinatarios = 
                string.Join(",", s);
		}

		protected override void OnValidar()
		{
			// Errors are rebuilt from scratch on every validation.
			Erros.Clear();

			if(checkEmail.Checked)
			{
				// An empty field adds this error, which makes the count nonzero and so skips the
				// address check below.
				if(string.IsNullOrEmpty(textEmailDestinatarios.Text) && Erros.Count == 0)
					Erros.Add("Nenhum endereço de e-mail foi informado.!");

				if(Erros.Count == 0)
				{
					string[] invalidos = retornaEmailsInvalidos(textEmailDestinatarios.Text);

					if(invalidos.Length > 0)
						Erros.Add(string.Format("Os endereços de e-mail ({0}) são inválidos.", 
                            string.Join(", ", invalidos)));
				}
			}

            // Messaging needs at least one chosen user.
            if (checkMensagem.Checked && fSelecionados.Rows.Count == 0)
                Erros.Add("Envio de mensagem habilitado sem funcionários configurados para recebê-las");

            // A retry count of zero passes with no channel enabled; any count above zero needs at
            // least one channel.
            if (textTentativas.Value > 0 && !(checkTela.Checked || checkEmail.Checked || checkMensagem.Checked))
                Erros.Add("Nenhum meio de aviso foi configurado");
        }

		/// <summary>
		/// The caption is mirrored onto the group box that fills the panel.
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
        #endregion

        #region Funções de suporte
        private void atualizarMensagemDestinatarios()
		{
			string[] s = Array.ConvertAll<DataRow, string>(
				fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows),
				f => { return f["Codigo"].ToString(); });

			// With no chosen users the filter stays empty and the combo lists everyone. With users
			// 3 and 7 chosen, it becomes "NOT Codigo IN(3,7)".
			string rowfilter = string.Empty;
			if(s.Length > 0)
				rowfilter = string.Format("NOT Codigo IN({0})", 
                    string.Join(",", s));

			// Changing RowFilter on the bound view refreshes the combo's items in place.
			DataView view = comboUsuarios.DataSource as DataView;
			view.RowFilter = rowfilter;
			comboUsuarios.SelectedItem = null;
		}

		/// <summary>
		/// Each input is enabled only while its channel's checkbox is ticked.
		/// </summary>
		private void atualizarCampos()
		{
			textEmailDestinatarios.Enabled = checkEmail.Checked;
			comboUsuarios.Enabled = listUsuarios.Enabled = picAdiciona.Enabled = 
                picRemove.Enabled = checkMensagem.Checked;
		}

        /// <summary>
        /// Shared by checkEmail and checkMensagem: it toggles the inputs and also flags a change.
        /// </summary>
        private void check_CheckedChanged(object sender, EventArgs e)
        {
            atualizarCampos();
            ControlEdit_TextChanged(sender, e);
        }

        private void textEmailDestinatarios_Validated(object sender, EventArgs e)
        {
            // Rewriting the text fires TextChanged, which marks the settings as modified.
            textEmailDestinatarios.Text = arrumaListaEmails(textEmailDestinatarios.Text);
        }

        private void picAdiciona_Click(object sender, EventArgs e)
        {
            if (comboUsuarios.SelectedItem != null)
            {
                DataRowView view = comboUsuarios.SelectedItem as DataRowView;
                if(view != null)
                {
                    // The combo already hides chosen users; this lookup is a second guard against
                    // duplicates.
                    if (fSelecionados.Select(
                        string.Format("Codigo = {0}", view["Codigo"])).Length == 0)
                    {
                        fSelecionados.Rows.Add(view.Row.ItemArray);
                        comboUsuarios.SelectedItem = null;
                        atualizarMensagemDestinatarios();
                        ControlEdit_TextChanged(sender, e);
                    }
                    else
                        MessageBox.Show("Item já consta na lista!",
                            "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void picRemove_Click(object sender, EventArgs e)
        {
            if (listUsuarios.SelectedItem != null)
            {
                // Rows.Remove drops the row outright, so the CurrentRows selects no longer return
                // it.
                fSelecionados.Rows.Remove((listUsuarios.SelectedItem as DataRowView).Row);
                atualizarMensagemDestinatarios();
                ControlEdit_TextChanged(sender, e);
            }
        }

        private void comboUsuarios_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter or the keypad plus key works the same as clicking the add button.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Add)
                picAdiciona_Click(picAdiciona, EventArgs.Empty);
        }

        private void listUsuarios_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                picRemove_Click(picRemove, EventArgs.Empty);
        }

        /// <summary>
        /// Every edit handler routes through here, so no change is reported until loading finishes.
        /// </summary>
        private void ControlEdit_TextChanged(object sender, EventArgs e)
        {
            if (fHabilitarGravacao)
                Servidor.OnModificou();
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigSincronizarAvisoFalhar));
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
            this.groupBase.Text = "SincronizarAvisoFalhar";
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            this.picRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picRemove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picRemove.BackgroundImage")));
            this.picRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRemove.Location = new System.Drawing.Point(453, 48);
            this.picRemove.Name = "picRemove";
            this.picRemove.Size = new System.Drawing.Size(20, 20);
            this.picRemove.TabIndex = 23;
            this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
            // 
            // picAdiciona
            // 
            this.picAdiciona.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picAdiciona.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picAdiciona.BackgroundImage")));
            this.picAdiciona.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picAdiciona.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAdiciona.Location = new System.Drawing.Point(453, 21);
            this.picAdiciona.Name = "picAdiciona";
            this.picAdiciona.Size = new System.Drawing.Size(20, 20);
            this.picAdiciona.TabIndex = 22;
            this.picAdiciona.Click += new System.EventHandler(this.picAdiciona_Click);
            // 
            // listUsuarios
            // 
            this.listUsuarios.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listUsuarios.DisplayMember = "Nome";
            this.listUsuarios.FormattingEnabled = true;
            this.listUsuarios.IntegralHeight = false;
            this.listUsuarios.Location = new System.Drawing.Point(8, 48);
            this.listUsuarios.Name = "listUsuarios";
            this.listUsuarios.Size = new System.Drawing.Size(442, 67);
            this.listUsuarios.TabIndex = 21;
            this.listUsuarios.ValueMember = "Codigo";
            this.listUsuarios.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listUsuarios_KeyDown);
            // 
            // comboUsuarios
            // 
            this.comboUsuarios.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.comboUsuarios.DisplayMember = "Nome";
            this.comboUsuarios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUsuarios.FormattingEnabled = true;
            this.comboUsuarios.Location = new System.Drawing.Point(8, 21);
            this.comboUsuarios.Name = "comboUsuarios";
            this.comboUsuarios.Size = new System.Drawing.Size(442, 21);
            this.comboUsuarios.TabIndex = 20;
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
            this.groupBox6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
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
            // ConfigSincronizarAvisoFalhar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBase);
            this.Name = "ConfigSincronizarAvisoFalhar";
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
