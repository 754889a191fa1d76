/*
 * Edits the folder that disk backups are written to and how many hours apart they are generated.
 * OnCarregar copies the Servidor values into the two fields, OnValidar records problems in Erros,
 * and OnGravar writes the fields back; the folder button lets the user pick the path from a
 * dialog.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Garlavel
{
    public partial class ConfigBackupDiscoControlar : ConfigEditor
    {
        /// <summary>
        /// Starts false, so the field assignments in the first OnCarregar do not report a change;
        /// it is set only after them.
        /// </summary>
        private bool fHabilitarGravacao;

        public ConfigBackupDiscoControlar()
        {
            InitializeComponent();
        }

        #region override Classe ConfigLocal
        protected override void OnCarregar()
        {
            textCaminho.Text = Servidor.BackupCaminho;
            textXHoras.Value = Servidor.BackupGerarACadaXHoras;
            fHabilitarGravacao = true;
        }

        protected override void OnGravar()
        {
            Servidor.BackupCaminho = textCaminho.Text;
            Servidor.BackupGerarACadaXHoras = textXHoras.Value;
        }
        #endregion

        #region Eventos
        private void botaoPasta_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialogo = new FolderBrowserDialog())
            {
                dialogo.Description = "Seleciona a pasta de destino, onde será gerado o Backup.";
                try
                {
                    // Opens the dialog at the folder currently typed in the box.
                    dialogo.SelectedPath = textCaminho.Text;
                }
                catch (Exception)
                {
                }
                if (dialogo.ShowDialog() == DialogResult.OK)
                {
                    textCaminho.Text = dialogo.SelectedPath;
                    // A chosen folder is written both to the text box and straight to Servidor.
                    Servidor.BackupCaminho = dialogo.SelectedPath;
                }
            }
        }
        #endregion

        #region Validar
        protected override void OnValidar()
        {
            Erros.Clear();
            if (string.IsNullOrEmpty(textCaminho.Text))
                Erros.Add("Caminho não informado!");
            // The folder must exist and be reachable at validation time, not merely be typed in.
            if (!Directory.Exists(textCaminho.Text))
                Erros.Add(string.Format("Caminho ({0}) é inválido ou não está acessível!", textCaminho.Text));
            // Only zero is rejected here; any value of 1 hour or more passes.
            if (textXHoras.Value == 0)
                Erros.Add("A frequência geração de backup não pode ser inferior a 1 (uma) hora");
        }
        #endregion

        #region Propriedades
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


        #region Metodos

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
