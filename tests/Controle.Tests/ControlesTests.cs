/*
 * Tests three shared pieces of the interface: the command-bar menu wrapper, the address editor
 * with its CEP lookup, and theme switching. Each test hosts the piece on a plain Form, raises
 * input through PerformClick or Tecla and reads back the state the piece exposes. Windows that
 * open modally are handled by Janelas, which clicks message boxes or runs the action given to
 * Quando.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AxXtremeCommandBars;
using Garlavel;
using Garlavel.Controls;
using XtremeCommandBars;
using Xunit;

namespace Controle.Tests
{
    public class ControlesTests : Base
    {
        /// <summary>
        /// The command bars appear as ToolStrip controls on the form, so buttons and status panes
        /// are found among their items; First fails if none matches.
        /// </summary>
        private static ToolStripItem Item(Form form, Func<ToolStripItem, bool> condicao)
        {
            return form.Controls.OfType<ToolStrip>().SelectMany(barra => barra.Items.Cast<ToolStripItem>()).First(condicao);
        }

        [Fact]
        public void MenuInfo_ExecutaOIdDoBotaoOuDoPaneClicadoENaoODoBotaoDesabilitado()
        {
            using (Form form = new Form())
            {
                AxCommandBars barras = new AxCommandBars();
                form.Controls.Add(barras);
                MenuInfo menu = new MenuInfo(barras, Repositorio.Current.Icons, false, XTPBarPosition.xtpBarTop, true);
                List<int> ids = new List<int>();
                // Records the IconeID of each Execute in order, so the list holds exactly the ids
                // that ran.
                menu.Execute += (sender, e) => ids.Add(e.IconeID);
                RibbonGroup grupo = menu.AddRibbonBar("Ribbon").InsertTab(0, "Ferramentas").Groups.AddGroup("Cadastros", 1);
                grupo.Add(XTPControlType.xtpControlButton, 70, "&PDVs", false, false);
                grupo.Add(XTPControlType.xtpControlButton, 9001151, "&Manutenção", false, false);
                // The pane has empty text, so it is found by its tooltip.
                menu.AdicionarPane(barras.StatusBar, 9014, true, "", "Local da Instalação");
                barras.StatusBar.Visible = true;
                form.Show();

                Item(form, item => item.Text == "&PDVs").PerformClick();
                Item(form, item => item.ToolTipText == "Local da Instalação").PerformClick();
                // Once disabled, a click on the Manutenção button must raise nothing, leaving only
                // 70 and 9014 recorded.
                menu.SetEnabled(9001151, false);
                Item(form, item => item.Text == "&Manutenção").PerformClick();

                Assert.Equal(new[] { 70, 9014 }, ids.ToArray());
                Assert.False(menu.GetEnabled(9001151));
            }
        }

        [Fact]
        public void EnderecoEdit_AchaOCepNoCatalogoOuAbreACaixaDeSelecao()
        {
            Ceps();
            // The first handler confirms FormSelecionarCEP with Ok, taking whatever the box
            // offers.
            using (Form form = new Form())
            using (Janelas janelas = new Janelas().Quando<FormSelecionarCEP>(selecao => Controle<Button>(selecao, "botaoOk").PerformClick()))
            {
                EnderecoEdit endereco = new EnderecoEdit();
                form.Controls.Add(endereco);
                form.Show();
                MaskedTextBox cep = Controle<MaskedTextBox>(endereco, "textCEP");

                // F4 with an empty CEP opens the selection box, and the assert fixes the city and
                // UF that come back.
                Tecla(cep, Keys.F4);
                Assert.Equal(new[] { "NOVA PETROPOLIS", "RS" }, new[] { endereco.GetValor(EnderecoEdit.Campos.Cidade), endereco.GetValor(EnderecoEdit.Campos.UF) });

                cep.Text = "90010-000";
                // Return with a full CEP looks it up in the catalogue and opens no box.
                Tecla(cep, Keys.Return);
                Assert.Equal(new[] { "RUA DOS ANDRADAS", "CENTRO HISTORICO", "PORTO ALEGRE", "RS", "90010-000" },
                    new[] { EnderecoEdit.Campos.Endereco, EnderecoEdit.Campos.Bairro, EnderecoEdit.Campos.Cidade, EnderecoEdit.Campos.UF, EnderecoEdit.Campos.CEP }.Select(endereco.GetValor));

                // A CEP the catalogue lacks leaves the fields as they were.
                cep.Text = "99999-999";
                Tecla(cep, Keys.Return);
                Assert.Equal("RUA DOS ANDRADAS", endereco.GetValor(EnderecoEdit.Campos.Endereco));

                Tecla(cep, Keys.F4);
                Assert.Equal(new[] { "BORGES DE MEDEIROS", "90020-004" }, new[] { endereco.GetValor(EnderecoEdit.Campos.Endereco), endereco.GetValor(EnderecoEdit.Campos.CEP) });

                // Quando replaces the handler for that type. Each F4 opens a new box, so every
                // later box is answered by this action.
                janelas.Quando<FormSelecionarCEP>(selecao =>
                {
                    Controle<TextBox>(selecao, "textLogradouro").Text = "PROTASIO";
                    Controle<Button>(selecao, "botaoOk").PerformClick();
                });
                Tecla(cep, Keys.F4);
                Assert.Equal("PROTASIO ALVES", endereco.GetValor(EnderecoEdit.Campos.Endereco));

                janelas.Quando<FormSelecionarCEP>(selecao =>
                {
                    // Chooses SC and searches before confirming, so the result comes from that
                    // search.
                    Controle<ComboBox>(selecao, "comboUF").SelectedItem = "SC";
                    Controle<Button>(selecao, "botaoPesquisar").PerformClick();
                    Controle<Button>(selecao, "botaoOk").PerformClick();
                });
                Tecla(cep, Keys.F4);
                Assert.Equal(new[] { "FELIPE SCHMIDT", "CENTRO", "FLORIANOPOLIS", "SC", "88010-400" },
                    new[] { EnderecoEdit.Campos.Endereco, EnderecoEdit.Campos.Bairro, EnderecoEdit.Campos.Cidade, EnderecoEdit.Campos.UF, EnderecoEdit.Campos.CEP }.Select(endereco.GetValor));

                // This city's name puts the municipality in parentheses, and the assert shows the
                // editor keeps only that inner name as the city.
                new DbSql("CEPs.mdb").ExecuteNonQuery("INSERT INTO Tabela_Cidade (Codigo, UF, Nome, CEP) VALUES (1, 'SC', 'RIBEIRAO DA ILHA (FLORIANOPOLIS)', '88064-000')");
                cep.Text = "88064-000";
                Tecla(cep, Keys.Return);
                Assert.Equal("FLORIANOPOLIS", endereco.GetValor(EnderecoEdit.Campos.Cidade));
            }
        }

        [Fact]
        public void Tema_SemAsDllsDosTemasCaiNoPadraoEMostraOFormulario()
        {
            using (Form form = new Form())
            using (Form dialogo = new Form())
            using (Janelas janelas = new Janelas().Quando<Form>(aberto => aberto.Close()))
            {
                AxCommandBars barras = new AxCommandBars();
                form.Controls.Add(barras);
                form.Show();

                // Asking for a theme that can't be loaded here still returns true, but Atual stays
                // TemaOffice2003 and one message names the theme that was asked for.
                Assert.True(TemaUtil.SetTema(typeof(TemaOffice2010Blak), barras));
                Assert.IsType<TemaOffice2003>(TemaUtil.Atual);
                Assert.Contains("Preto 2010", janelas.Mensagens.Single());

                dialogo.Controls.Add(new GroupBox());
                // Under the fallback theme the dialog's group box keeps the system control colour.
                TemaUtil.ShowDialog(dialogo, form);
                Assert.Equal(System.Drawing.SystemColors.Control, dialogo.Controls[0].BackColor);
            }
        }
    }
}
