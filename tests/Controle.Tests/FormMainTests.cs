/*
 * End-to-end test of `FormMain`: at startup it opens the monitor and transmits what it can, then
 * MDI children open once, dialogs follow the run state, a manual transmission is made and the form
 * closes after confirming. `Janelas` is given a Yes answer and one closing action per dialog type.
 * Its `Vistas` and `Mensagens` are then checked for the dialogs and messages that appeared.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class FormMainTests : Base
    {
        /// <summary>
        /// Finds a menu or toolbar item by its text, searching the top-level items of every
        /// `ToolStrip` on the form plus one level of drop-down items; `First` throws when nothing
        /// matches.
        /// </summary>
        private static ToolStripItem Item(Form form, string texto)
        {
            return form.Controls.OfType<ToolStrip>().SelectMany(barra => barra.Items.Cast<ToolStripItem>())
                .SelectMany(item => new[] { item }.Concat(item is ToolStripMenuItem ? ((ToolStripMenuItem)item).DropDownItems.Cast<ToolStripItem>() : new ToolStripItem[0]))
                .First(item => item.Text == texto);
        }

        private static int[] Cupons(FormMonitor monitor)
        {
            // Reads the `Link` of each row bound to the monitor grid, sorted so comparisons ignore
            // the grid's order.
            return Controle<DataGridView>(monitor, "gridCupoms").Rows.Cast<DataGridViewRow>().Select(row => Convert.ToInt32(((DataRowView)row.DataBoundItem)["Link"])).OrderBy(link => link).ToArray();
        }

        [Fact]
        public void FormMain_AbreOsCadastrosTransmiteEFechaDepoisDeParar()
        {
            string raiz = Path.GetFullPath(Path.Combine(Pasta, "..", "..", "..", "..", ".."));
            // Goes five folders up from `Pasta` and prepends that folder's `stubs/bin` to `PATH`
            // with a ':' separator, so executables there are found before any others.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(raiz, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Licenca(2);
            new Tabela_CFe_PDV() { Numero = 1, Nome = "CAIXA 1", Caminho = PastaNova(), Validade = DateTime.Today.AddYears(1) }.Gravar(new DbSql());
            Nota(1, 1, "2026-12-10 09:00:00", chave: Chave(1, 1));
            Nota(2, 1, "2026-12-10 09:05:00", chave: Chave(1, 2));
            Nota(3, 1, "2026-12-10 09:10:00", chave: Chave(1, 3));
            XmlNoServidor(Chave(1, 1), 1);
            // Note 1 already has its XML on the server, note 2 is flagged as rejected, and note 3
            // has neither, which gives the three startup outcomes checked below.
            new Tabela_CFe_Nota() { Link = 2, Erro = true, Mensagem = "Rejeição 999" }.Gravar(new DbSql());

            using (Janelas janelas = new Janelas() { Resposta = DialogResult.Yes }
                .Quando<FormPendencias>(pendencias => pendencias.Close())
                .Quando<FormConfig>(config => Controle<Button>(config, "botaoCancelar").PerformClick())
                .Quando<FormManutencao>(manutencao => manutencao.Close()))
            {
                FormMain form = new FormMain();
                form.Show();
                // Waits until the monitor is open and `Manutenção` is disabled, the state expected
                // while processing runs.
                Assert.True(Esperar(() => form.MdiChildren.OfType<FormMonitor>().Any() && !Item(form, "&Manutenção").Enabled));
                FormMonitor monitor = form.MdiChildren.OfType<FormMonitor>().Single();
                // Note 3 has no XML yet, so manual transmission starts disabled.
                Assert.False(Controle<Button>(monitor, "botaoTransmitir").Enabled);
                Assert.Equal(new[] { typeof(FormPendencias) }, janelas.Vistas.ToArray());
                Assert.Empty(janelas.Mensagens);
                // Note 1 was transmitted at startup (`StatusNFe` 1), so only notes 2 and 3 remain
                // in the grid.
                Assert.Equal(new[] { 2, 3 }, Cupons(monitor));
                Assert.Equal(1, new DbSql().ExecuteScalarInt("SELECT StatusNFe FROM Tabela_Nota1 WHERE Link = 1", null));

                // The repeated clicks on `PDVs` and `Contabilista` must not open a second child.
                // `Configuração` shows its dialog, but `Manutenção` shows nothing while running.
                foreach (string botao in new[] { "&PDVs", "&PDVs", "&Contabilista", "&Contabilista", "&Configuração", "&Manutenção" })
                    Item(form, botao).PerformClick();
                Assert.Equal(new[] { "FormContabilista", "FormMonitor", "FormPDV" }, form.MdiChildren.Select(filho => filho.GetType().Name).OrderBy(nome => nome).ToArray());
                Assert.Equal(new[] { typeof(FormPendencias), typeof(FormConfig) }, janelas.Vistas.ToArray());

                Controle<Button>(monitor, "botaoParar").PerformClick();
                Item(form, "&Manutenção").PerformClick();
                // Once processing is stopped, `Manutenção` opens its dialog.
                Assert.Equal(typeof(FormManutencao), janelas.Vistas.Last());
                Item(form, "Local da Instalação").PerformClick();

                XmlNoServidor(Chave(1, 3), 1);
                DataGridView grid = Controle<DataGridView>(monitor, "gridCupoms");
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(row => Convert.ToInt32(((DataRowView)row.DataBoundItem)["Link"]) == 3).Cells[0];
                Assert.True(Controle<Button>(monitor, "botaoTransmitir").Enabled);
                Controle<Button>(monitor, "botaoTransmitir").PerformClick();
                // With note 3's XML now present, selecting its row enables `Transmitir`, and the
                // manual send removes it from the grid.
                Assert.True(Esperar(() => Cupons(monitor).SequenceEqual(new[] { 2 })));

                Controle<Button>(monitor, "botaoIniciar").PerformClick();
                form.Close();
                // Processing was started again, so closing asks to stop all processes, and the Yes
                // answer lets the form close.
                Assert.Contains(janelas.Mensagens, mensagem => mensagem.StartsWith("Todos os processos serão parados"));
                Assert.True(Esperar(() => form.IsDisposed));
            }
            // Once the window is gone, no authorizer process may remain running.
            Assert.True(Esperar(() => Autorizadores() == 0));
        }
    }
}
