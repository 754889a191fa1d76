/*
 * Opens FormConfig on a loaded Servidor, edits its pages through their controls and checks the
 * outcome of Ok and of Cancel. Pages are found by type anywhere in the form. A switch is toggled
 * by selecting its tree node and pressing space. Ok is judged by loading a second Servidor from
 * the database, and Cancel by comparing a snapshot of the config row and the live server before
 * and after.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class ConfigTests : Base
    {
        private readonly Servidor fServidor;

        public ConfigTests()
        {
            Licenca(1);
            fServidor = new Servidor();
            fServidor.Carregar();
            fServidor.Carregar();
        }

        /// <summary>
        /// Walks the control tree depth first, placing each parent before its children, so that
        /// pages nested in panels can be reached.
        /// </summary>
        private static IEnumerable<Control> Todos(Control pai)
        {
            return pai.Controls.Cast<Control>().SelectMany(filho => new[] { filho }.Concat(Todos(filho)));
        }

        private static T Pagina<T>(Form form) where T : ConfigEditor
        {
            return Todos(form).OfType<T>().Single();
        }

        /// <summary>
        /// Does the same walk for tree nodes, since the switches sit at different depths of
        /// treeConfig.
        /// </summary>
        private static IEnumerable<TreeNode> Nos(TreeNodeCollection nos)
        {
            return nos.Cast<TreeNode>().SelectMany(no => new[] { no }.Concat(Nos(no.Nodes)));
        }

        /// <summary>
        /// Selects the switch in the tree and presses the space bar on it.
        /// </summary>
        private static void Alternar(Form form, string texto)
        {
            TreeView arvore = Controle<TreeView>(form, "treeConfig");
            // The text must match exactly one check node, or Single fails the test.
            arvore.SelectedNode = Nos(arvore.Nodes).OfType<ConfigNodeCheck>().Single(no => no.Text == texto);
            Tecla(arvore, Keys.Space);
        }

        private static string Config()
        {
            // Joins every column of the first config row with "|", so any changed column changes
            // the string; the row must exist.
            return string.Join("|", new DbSql().Fill("SELECT * FROM Tabela_CFe_Config").Rows[0].ItemArray);
        }

        [Fact]
        public void Ok_ValidaAsPaginasGravaEOCarregarLeTudoDeVolta()
        {
            using (Janelas janelas = new Janelas())
            using (FormConfig form = new FormConfig(fServidor))
            {
                form.Show();
                Controle<TextBox>(Pagina<ConfigSincronizarIntervaloXMinutos>(form), "textXMinutos").Text = "7";
                Alternar(form, "Avisar falhas na transmissão");
                ConfigTransmissaoAvisoFalhar aviso = Pagina<ConfigTransmissaoAvisoFalhar>(form);
                Controle<TextBox>(aviso, "textTentativas").Text = "4";
                Controle<CheckBox>(aviso, "checkEmail").Checked = true;
                // The list holds one address with no domain, which the first Ok must refuse.
                Controle<TextBox>(aviso, "textEmailDestinatarios").Text = "gerente@loja.com.br; contador@";
                Alternar(form, "Enviar direto (SMTP)");
                ConfigUsarEnvioDireto smtp = Pagina<ConfigUsarEnvioDireto>(form);
                Controle<TextBox>(smtp, "textHost").Text = "smtp.loja.example";
                Controle<TextBox>(smtp, "textPorta").Text = "587";
                Controle<TextBox>(smtp, "textUsuario").Text = "controle@loja.example";
                Controle<TextBox>(smtp, "textSenha").Text = "senha";
                Alternar(form, "Backup em FTP");
                ConfigBackupFtpControlar ftp = Pagina<ConfigBackupFtpControlar>(form);
                Controle<TextBox>(ftp, "textHost").Text = "ftp.loja.example:2121";
                Controle<TextBox>(ftp, "textUsuario").Text = "loja";
                Controle<TextBox>(ftp, "textSenha").Text = "SEGREDO";
                Controle<TextBox>(ftp, "textCaminho").Text = "backup/xml";
                Controle<TextBox>(ftp, "textXHoras").Text = "6";
                Controle<CheckBox>(ftp, "checkModoPassivo").Checked = false;
                Alternar(form, "Iniciar com o Windows");

                Controle<Button>(form, "botaoOk").PerformClick();
                // The refused Ok leaves one message naming the bad part and keeps the form open;
                // the list is then fixed with a comma separator.
                Assert.Contains("(contador@) são inválidos", janelas.Mensagens.Single());
                Assert.True(form.Visible);

                Controle<TextBox>(aviso, "textEmailDestinatarios").Text = "gerente@loja.com.br, contador@escritorio.com.br";
                Controle<Button>(form, "botaoOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            // A new Servidor reads everything back from the database, so nothing comes from the
            // instance the form edited. UsarEnvioPadrao reads false once direct SMTP sending is
            // switched on.
            Servidor lido = new Servidor();
            lido.Carregar();
            Assert.Equal(new object[] { 7, true, 4, true, "gerente@loja.com.br, contador@escritorio.com.br", true, false, "smtp.loja.example", 587, "controle@loja.example", "senha" },
                new object[] { lido.SincronizarIntervaloXMinutos, lido.TransmissaoAvisoFalhar, lido.TransmissaoAvisoFalharTentativas, lido.TransmissaoAvisoFalharEmail, lido.TransmissaoAvisoFalharEmailDestinatarios,
                    lido.UsarEnvioDireto, lido.UsarEnvioPadrao, lido.EnvioDiretoHost, lido.EnvioDiretoPort, lido.EnvioDiretoUsuario, lido.EnvioDiretoSenha });
            Assert.Equal(new object[] { true, "ftp.loja.example:2121", "loja", "SEGREDO", "backup/xml", 6, false, true },
                new object[] { lido.FtpBackupControlar, lido.FtpHost, lido.FtpUsuario, lido.FtpSenha, lido.FtpBackupCaminho, lido.FtpBackupGerarACadaXHoras, lido.FtpModoPassivo, lido.IniciarComWindows });
        }

        [Fact]
        public void Cancelar_DeixaABaseEOServidorComoEstavam()
        {
            // Snapshots the row, the interval and an alert added to the live server, all compared
            // after Cancel.
            string antes = Config();
            int intervalo = fServidor.SincronizarIntervaloXMinutos;
            Alerta alerta = new Alerta() { Aviso = Avisos.TransmissaoErro, Mensagem = "Rejeição do cupom", Link = 1, Data = DateTime.Now };
            fServidor.Alertas.Add(alerta);
            using (FormConfig form = new FormConfig(fServidor))
            {
                form.Show();
                Alternar(form, "Backup em disco");
                Controle<TextBox>(Pagina<ConfigBackupDiscoControlar>(form), "textCaminho").Text = Pasta;
                Controle<TextBox>(Pagina<ConfigSincronizarIntervaloXMinutos>(form), "textXMinutos").Text = "9";
                // Cancel must drop the disk backup switch, its folder and the new interval, both
                // in the database and on fServidor, and keep the same alert instance.
                Controle<Button>(form, "botaoCancelar").PerformClick();
            }

            Assert.Equal(antes, Config());
            Assert.Equal(new object[] { intervalo, false, null }, new object[] { fServidor.SincronizarIntervaloXMinutos, fServidor.BackupControlar, fServidor.BackupCaminho });
            Assert.Same(alerta, fServidor.Alertas.Single());
        }
    }
}
