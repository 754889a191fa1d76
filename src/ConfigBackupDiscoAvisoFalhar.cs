/*
 * Edits the settings for warning when a disk backup fails: attempt count, on-screen warning,
 * e-mail to a recipient list, and in-program messages to chosen users. OnCarregar copies the
 * Servidor values into the controls and rebuilds the selected-user table, OnValidar records
 * problems in Erros, and OnGravar writes the values back. The chosen users live in fSelecionados,
 * shown by listUsuarios, while comboUsuarios shows fUsuarios filtered to hide them, so every add
 * or remove must refilter the combo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;

namespace Garlavel
{
    public partial class ConfigBackupDiscoAvisoFalhar : ConfigEditor
    {
        /// <summary>
        /// Full user list, queried once and kept across reloads; fSelecionados has the same columns
        /// and holds only the chosen recipients.
        /// </summary>
        private DataTable fUsuarios;
        private DataTable fSelecionados;

        /// <summary>
        /// False while OnCarregar fills the controls, so those assignments do not report the
        /// settings as modified.
        /// </summary>
        private bool fHabilitarGravacao;

        public ConfigBackupDiscoAvisoFalhar()
        {
            InitializeComponent();
        }

        #region override
        protected override void OnCarregar()
        {
            fHabilitarGravacao = false;
            if (fUsuarios == null)
                fUsuarios = new DbCFeSql().ConsultaListaUsuarios();

            // Clone copies only the columns, so each load starts with an empty selection that is
            // refilled from the saved codes below.
            fSelecionados = fUsuarios.Clone();
            listUsuarios.DataSource = new DataView(fSelecionados, string.Empty, "Nome", DataViewRowState.CurrentRows);
            // Both views sort by Nome; the combo view's RowFilter is later used to hide users who
            // are already selected.
            comboUsuarios.DataSource = new DataView(fUsuarios, string.Empty, "Nome", DataViewRowState.CurrentRows);
            comboUsuarios.SelectedItem = null;


            textTentativas.Value = Servidor.BackupAvisoFalharTentativas;
            checkTela.Checked = Servidor.BackupAvisoFalharTela;
            checkEmail.Checked = Servidor.BackupAvisoFalharEmail;
            checkMensagem.Checked = Servidor.BackupAvisoFalharMensagem;
            textEmailDestinatarios.Text = Servidor.BackupAvisoFalharEmailDestinatarios;

            if (Servidor.BackupAvisoFalharMensagemDestinatarios == null)
                Servidor.BackupAvisoFalharMensagemDestinatarios = string.Empty;

            if (!string.IsNullOrEmpty(Servidor.BackupAvisoFalharMensagemDestinatarios))
            {
                // The saved value is a comma-separated code list, so "3,7" becomes the filter
                // "Codigo IN(3,7)"; the matching rows are copied value by value into
                // fSelecionados.
                DataRow[] linhas = fUsuarios.Select(string.Format("Codigo IN({0})", Servidor.BackupAvisoFalharMensagemDestinatarios));
                foreach (var linha in linhas)
                {
                    fSelecionados.Rows.Add(linha.ItemArray);
                }
                atualizarMensagemDestinatarios(); //atualiza campo da combo
            }
            atualizarCampos();
            fHabilitarGravacao = true;
        }

        protected override void OnGravar()
        {
            Servidor.BackupAvisoFalharTentativas = textTentativas.Value;
            Servidor.BackupAvisoFalharTela = checkTela.Checked;
            Servidor.BackupAvisoFalharEmail = checkEmail.Checked;
            Servidor.BackupAvisoFalharMensagem = checkMensagem.Checked;
            Servidor.BackupAvisoFalharEmailDestinatarios = string.Join(", ", separaListaEmails(textEmailDestinatarios.Text));
            // Codes are joined with a bare comma, the same form OnCarregar places inside its IN()
            // filter.
            string[] lista = Array.ConvertAll(fSelecionados.Select(), f => f["Codigo"].ToString());

            Servidor.BackupAvisoFalharMensagemDestinatarios = string.Join(",", lista);
        }

        protected override void OnValidar()
        {
            // Each run rebuilds Erros from scratch; problems accumulate, so several messages can
            // be reported at once.
            Erros.Clear();

            if (checkEmail.Checked)
            {
                if (string.IsNullOrEmpty(textEmailDestinatarios.Text) && Erros.Count == 0)
                    Erros.Add("Nenhum endereço de e-mail foi informado.!");

                // The address check runs only when no error was added above, which means the box
                // is not empty.
                if (Erros.Count == 0)
                {
                    string[] emailInvalidos = retornaEmailsInvalidos(textEmailDestinatarios.Text);
                    if (emailInvalidos.Length > 0)
                    {
                        Erros.Add(string.Format("Os endereços de e-mail ({0}) são inválidos.", string.Join(", ", emailInvalidos)));
                    }
                }
            }
            if (checkMensagem.Checked && fSelecionados.Rows.Count == 0)
            {
                Erros.Add("Envio de mensagem habilitado sem funcionários configurados para recebê-las");
            }
            if (!checkTela.Checked && !checkEmail.Checked && !checkMensagem.Checked)
            {
                Erros.Add("Nenhum meio de aviso foi configurado");
            }
        }
        #endregion

        #region Propriedade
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

        #region Metodos privados
        private void atualizarMensagemDestinatarios()
        {
            // With codes 3 and 7 selected the filter is "NOT Codigo IN(3,7)"; with none it is
            // empty and the combo shows every user.
            string[] lista = Array.ConvertAll(fSelecionados.Select(), f => f["Codigo"].ToString());
            string filtro = string.Empty;
            if (lista.Length > 0)
                filtro = string.Format("NOT Codigo IN({0})", string.Join(",", lista));

            var view = comboUsuarios.DataSource as DataView;
            view.RowFilter = filtro;

            comboUsuarios.SelectedItem = null; //limpa campo da combo
        }

        private void atualizarCampos()
        {
            textEmailDestinatarios.Enabled = checkEmail.Checked;
            // The user picker and both of its buttons are usable only while message sending is
            // checked.
            comboUsuarios.Enabled = listUsuarios.Enabled = picAdiciona.Enabled = picRemove.Enabled = checkMensagem.Checked;

        }
        #endregion

        #region Eventos

        private void check_CheckedChanged(object sender, EventArgs e)
        {
            atualizarCampos();
            ControlEdit_TextChanged(sender, e);
        }

        private void textEmailDestinatarios_Validated(object sender, EventArgs e)
        {
            // Runs after the box passes validation as focus leaves it, replacing the text with the
            // result of arrumaListaEmails.
            textEmailDestinatarios.Text = arrumaListaEmails(textEmailDestinatarios.Text);
        }

        private void picAdiciona_Click(object sender, EventArgs e)
        {
            if (comboUsuarios.SelectedItem != null)
            {
                DataRowView usuario = comboUsuarios.SelectedItem as DataRowView;
                if (usuario != null)
                {
                    // Refuses a user whose Codigo is already in fSelecionados and shows a notice
                    // instead.
                    if (fSelecionados.Select(string.Format("Codigo = {0}", usuario["Codigo"])).Length == 0)
                    {
                        fSelecionados.Rows.Add(usuario.Row.ItemArray);
                        comboUsuarios.SelectedItem = null; //limpa campo da combo
                        // Refilters the combo so the newly added user drops out of it, then
                        // reports the change.
                        atualizarMensagemDestinatarios();
                        ControlEdit_TextChanged(sender, e);
                    }
                    else
                        MessageBox.Show("Item já consta na lista!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void picRemove_Click(object sender, EventArgs e)
        {
            if (listUsuarios.SelectedItem != null)
            {
                // The list is bound to a view of fSelecionados, so the selected row belongs to
                // that table and can be removed from it directly; refiltering then makes the user
                // selectable in the combo again.
                fSelecionados.Rows.Remove(((DataRowView)listUsuarios.SelectedItem).Row);
                atualizarMensagemDestinatarios();
                ControlEdit_TextChanged(sender, e);
            }
        }

        private void comboUsuarios_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter or the keypad plus key adds the chosen user, as if the add button were
            // clicked.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Add)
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

        private void ControlEdit_TextChanged(object sender, EventArgs e)
        {
            if (fHabilitarGravacao)
            {
                Servidor.OnModificou();
            }
        }

        #endregion
    }
}
