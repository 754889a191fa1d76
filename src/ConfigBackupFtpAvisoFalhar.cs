/*
 * Loads the FTP backup failure-warning settings from Servidor into the controls, reports edits,
 * validates them and writes them back. OnCarregar fills two tables: fUsuarios, with every user,
 * and fSelecionados, with the same columns, holding the users who receive messages. The combo
 * shows fUsuarios filtered to leave out the selected codes, while the list shows fSelecionados, so
 * adding or removing a user moves it between the two. Each change calls Servidor.OnModificou only
 * while fHabilitarGravacao is true, and that flag is false during loading.
 */
namespace Garlavel
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.Linq;

    /// <summary>
    /// Janela para configurar os avisos de falha do backup FTP
    /// </summary>
    public partial class ConfigBackupFtpAvisoFalhar : ConfigEditor
    {
        /// <summary>
        /// Campos
        /// </summary>
        private DataTable fUsuarios;
        /// <summary>
        /// Recipients of the in-app message; its Codigo values drive the combo filter and the saved
        /// recipient string.
        /// </summary>
        private DataTable fSelecionados;
        /// <summary>
        /// Guard that keeps control changes made by OnCarregar from marking the configuration as
        /// modified.
        /// </summary>
        private bool fHabilitarGravacao;

        /// <summary>
        /// Construtor
        /// </summary>
        public ConfigBackupFtpAvisoFalhar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carrega as configurações na janela
        /// </summary>
        protected override void OnCarregar()
        {
            fHabilitarGravacao = false;
            // The user list is queried on the first load only; later loads reuse the cached table.
            if (fUsuarios == null)
                fUsuarios = new DbCFeSql().ConsultaListaUsuarios();

            // Clone copies the columns but no rows, so each load starts with an empty selection
            // that is then refilled from the saved codes.
            fSelecionados = fUsuarios.Clone();

            // Both views sort by Nome; the combo's view is the one atualizarMensagemDestinatarios
            // later re-filters.
            listUsuarios.DataSource = new DataView(fSelecionados, string.Empty, "Nome", DataViewRowState.CurrentRows);
            comboUsuarios.DataSource = new DataView(fUsuarios, string.Empty, "Nome", DataViewRowState.CurrentRows);
            comboUsuarios.SelectedItem = null;
            textTentativas.Value = Servidor.FtpBackupAvisoFalharTentativas;

            checkTela.Checked = Servidor.FtpBackupAvisoFalharTela;
            checkEmail.Checked = Servidor.FtpBackupAvisoFalharEmail;
            checkMensagem.Checked = Servidor.FtpBackupAvisoFalharMensagem;

            textEmailDestinatarios.Text = Servidor.FtpBackupAvisoFalharEmailDestinatarios;
            if (Servidor.FtpBackupAvisoFalharMensagemDestinatarios == null)
                Servidor.FtpBackupAvisoFalharMensagemDestinatarios = string.Empty;

            if (!string.IsNullOrEmpty(Servidor.FtpBackupAvisoFalharMensagemDestinatarios))
            {
                // The saved value is a comma list of codes, e.g. "3,7" gives "Codigo IN(3,7)";
                // codes with no matching user are dropped. Rows are copied by ItemArray because a
                // DataRow cannot be added to a second table.
                var linhas = fUsuarios.Select(String.Format("Codigo IN({0})", Servidor.FtpBackupAvisoFalharMensagemDestinatarios));
                foreach (var linha in linhas)
                    fSelecionados.Rows.Add(linha.ItemArray);
                atualizarMensagemDestinatarios();
            }

            atualizarCampos();
            // Enabled only after every control has been set, so later user edits are reported.
            fHabilitarGravacao = true;
        }

        /// <summary>
        /// Grava as configurações da janela
        /// </summary>
        protected override void OnGravar()
        {
            Servidor.FtpBackupAvisoFalharTentativas = textTentativas.Value;
            Servidor.FtpBackupAvisoFalharTela = checkTela.Checked;
            Servidor.FtpBackupAvisoFalharEmail = checkEmail.Checked;
            Servidor.FtpBackupAvisoFalharMensagem = checkMensagem.Checked;

            // E-mails are joined with ", " and user codes with plain ",", the form that OnCarregar
            // feeds back into its IN filter.
            Servidor.FtpBackupAvisoFalharEmailDestinatarios = string.Join(", ", separaListaEmails(textEmailDestinatarios.Text));
            string[] idUsuarios = Array.ConvertAll(fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows), f => f["Codigo"].ToString());
            Servidor.FtpBackupAvisoFalharMensagemDestinatarios = string.Join(",", idUsuarios);
        }

        /// <summary>
        /// Evento executado na validação das configurações
        /// </summary>
        protected override void OnValidar()
        {
            Erros.Clear();

            if (checkEmail.Checked)
            {
                if (string.IsNullOrEmpty(textEmailDestinatarios.Text) && Erros.Count == 0)
                    Erros.Add("Nenhum endereço de e-mail foi informado.!");

                // The address check runs only when no earlier error was recorded.
                if (Erros.Count == 0)
                {
                    var emailsInvalidos = retornaEmailsInvalidos(textEmailDestinatarios.Text);
                    if (emailsInvalidos.Length > 0)
                        Erros.Add(string.Format("Os endereços de e-mail ({0}) são inválidos.", string.Join(", ", emailsInvalidos)));
                }
            }
            if(checkMensagem.Checked)
                if (fSelecionados.Rows.Count == 0)
                    Erros.Add("Envio de mensagem habilitado sem funcionários configurados para recebê-las");

            // At least one warning channel must be enabled.
            if (!checkTela.Checked && !checkEmail.Checked && !checkMensagem.Checked)
                Erros.Add("Nenhum meio de aviso foi configurado");
        }

        /// <summary>
        ///  Propriedade para atualizar o groupbox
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

        private void atualizarMensagemDestinatarios()
        {

            // With codes 3 and 7 selected the filter becomes "NOT Codigo IN(3,7)"; with none it is
            // empty and the combo shows every user. The cast relies on the DataView that
            // OnCarregar assigned.
            string[] idUsuarios = Array.ConvertAll(fSelecionados.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows), f => f["Codigo"].ToString());
            string filtro = string.Empty;
            if (idUsuarios.Length > 0)
                filtro = string.Format("NOT Codigo IN({0})", string.Join(",", idUsuarios));

            DataView view = comboUsuarios.DataSource as DataView;
            view.RowFilter = filtro;
            // Clears the combo so a user just hidden by the filter is not left selected.
            comboUsuarios.SelectedItem = null;
        }

        private void atualizarCampos()
        {
            textEmailDestinatarios.Enabled = checkEmail.Checked;
            // The four recipient controls follow the message checkbox together.
            comboUsuarios.Enabled = listUsuarios.Enabled = picAdiciona.Enabled = picRemove.Enabled = checkMensagem.Checked;
        }

        /// <summary>
        /// Shared by checkEmail and checkMensagem, so each toggle refreshes the enabled controls
        /// and reports a change.
        /// </summary>
        private void check_CheckedChanged(object sender, EventArgs e)
        {
            atualizarCampos();
            ControlEdit_TextChanged(sender, e);
        }

        private void textEmailDestinatarios_Validated(object sender, EventArgs e)
        {
            // Função de arrumar a lista de e-mail
            textEmailDestinatarios.Text = arrumaListaEmails(textEmailDestinatarios.Text);
        }

        private void picAdiciona_Click(object sender, EventArgs e)
        {
            if (comboUsuarios.SelectedItem != null)
            {
                var usuario = comboUsuarios.SelectedItem as DataRowView;
                if (usuario != null)
                {
                    // Duplicates are detected by Codigo; a repeated user shows a notice instead of
                    // being added.
                    if (fSelecionados.Select(String.Format("Codigo = {0}", usuario["Codigo"])).Length == 0)
                    {
                        fSelecionados.Rows.Add(usuario.Row.ItemArray);
                        comboUsuarios.SelectedItem = null;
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
                // After removal the combo filter is rebuilt, so the user appears in the combo
                // again.
                fSelecionados.Rows.Remove((listUsuarios.SelectedItem as DataRowView).Row);
                atualizarMensagemDestinatarios();
                ControlEdit_TextChanged(sender, e);
            }
        }

        private void comboUsuarios_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter or the numeric-keypad plus key acts like the add button.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Add)
                picAdiciona_Click(picAdiciona, EventArgs.Empty);
        }

        private void listUsuarios_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts like the remove button.
            if (e.KeyCode == Keys.Delete)
                picRemove_Click(picRemove, EventArgs.Empty);
        }

        /// <summary>
        /// Shared change handler for the text box, the counter, the checkboxes and the recipient
        /// list.
        /// </summary>
        private void ControlEdit_TextChanged(object sender, EventArgs e)
        {
            if (fHabilitarGravacao)
                Servidor.OnModificou();
        }
    }
}
