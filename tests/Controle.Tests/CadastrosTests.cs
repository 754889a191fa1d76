/*
 * Drives the PDV, accountant and maintenance forms as a user would, by filling controls found by
 * name and clicking buttons, then checks what the form shows and what reached the database or the
 * disk. Message boxes raised along the way are answered by a Janelas instance, and its Mensagens
 * list is what the asserts compare with the expected error texts. Each test builds its own rows on
 * the fresh database that the base constructor creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garlavel;
using Garlavel.Controls;
using Xunit;

namespace Controle.Tests
{
    public class CadastrosTests : Base
    {
        /// <summary>
        /// Searches every level below pai, not just direct children; Single fails the test if the
        /// name matches no control or more than one.
        /// </summary>
        private static void Clicar(Control pai, string botao)
        {
            Controle<Button>(pai, botao).PerformClick();
        }

        [Fact]
        public void FormPDV_IncluiRecusaNumeroRepetidoENomeVazioEExclui()
        {
            // Because the licence covers one PDV, the second PDV saved below is shown with the
            // "[SEM LICENÇA]" tag.
            Licenca(1);
            Servidor servidor = new Servidor();
            servidor.Carregar();
            // With Resposta set to Yes, every message box gets its Yes button, or its first button
            // if it has no Yes.
            using (Janelas janelas = new Janelas() { Resposta = DialogResult.Yes })
            using (FormPDV form = new FormPDV(servidor))
            {
                form.Show();
                form.OnInterface();
                // Each call fills every field, using a new empty folder and a validity 90 days
                // ahead, so only the number and the name decide whether Gravar accepts the record.
                Action<string, string> incluir = (numero, nome) =>
                {
                    Clicar(form, "botaoNovo");
                    Controle<TextBox>(form, "textNumero").Text = numero;
                    Controle<TextBox>(form, "textNome").Text = nome;
                    Controle<TextBox>(form, "textCaminho").Text = PastaNova();
                    Controle<DateTimePicker>(form, "dataValidade").Value = DateTime.Today.AddDays(90);
                    Clicar(form, "botaoGravar");
                };

                incluir("1", "CAIXA 1");
                incluir("2", "CAIXA 2");
                // The repeated number 2 and the empty name are both refused, which leaves exactly
                // the two messages below and two records in the list.
                incluir("2", "CAIXA 3");
                incluir("3", "");

                Assert.Equal(new[] { "Número já informado para outro PDV.", "Nome não informado." }, janelas.Mensagens.ToArray());
                ListBox lista = Controle<ListBox>(form, "listPDV");
                Assert.Equal(new[] { "CAIXA 1", "CAIXA 2 [SEM LICENÇA] " }, lista.Items.Cast<PDV>().Select(pdv => pdv.Descricao).ToArray());

                // Picking an item after Novo must still load that item into the fields, so the
                // first PDV's name shows.
                lista.SelectedIndex = 1;
                Clicar(form, "botaoNovo");
                lista.SelectedIndex = 0;
                Assert.Equal("CAIXA 1", Controle<TextBox>(form, "textNome").Text);

                lista.SelectedIndex = 1;
                // The two asserts check that the row is gone from Tabela_CFe_PDV and that the list
                // was refreshed to match.
                Clicar(form, "botaoExcluir");
                Assert.Equal(new[] { "CAIXA 1" }, DbTabelaDef.CarregarTodos<Tabela_CFe_PDV>(new DbSql(), "").Select(pdv => pdv.Nome).ToArray());
                Assert.Equal(new[] { "CAIXA 1" }, lista.Items.Cast<PDV>().Select(pdv => pdv.Descricao).ToArray());
            }
        }

        [Fact]
        public void FormContabilista_GravaOEnderecoDaPesquisaDeCepERecusaCpfInvalido()
        {
            Ceps();
            using (Janelas janelas = new Janelas())
            using (FormContabilista form = new FormContabilista())
            {
                form.Show();
                form.OnInterface();
                Clicar(form, "botaoNovo");
                Controle<TextBox>(form, "textNome").Text = "ESCRITORIO CONTABIL";
                MaskedTextBox cep = Controle<MaskedTextBox>(form, "textCEP");
                cep.Text = "90020-004";
                Tecla(cep, Keys.Return);
                Controle<TextBox>(form, "textNumero").Text = "100";
                // An all-ones CPF must be refused with one message and nothing written to
                // Tabela_Sped_Contabilista.
                Controle<CPFEdit>(form, "textCpf").Text = "11111111111";
                Clicar(form, "botaoGravar");
                Assert.Equal("CPF inválido.", janelas.Mensagens.Single());
                Assert.Empty(DbTabelaDef.CarregarTodos<Tabela_Sped_Contabilista>(new DbSql(), ""));

                Controle<CPFEdit>(form, "textCpf").Text = "52998224725";
                Clicar(form, "botaoGravar");
                Clicar(form, "botaoNovo");
                Controle<TextBox>(form, "textNome").Text = "ZETA CONTABIL";
                Clicar(form, "botaoGravar");
                Clicar(form, "botaoNovo");
                // With two records saved, index 0 must load the first one, so its name comes first
                // in the list.
                Controle<ListBox>(form, "listContabilista").SelectedIndex = 0;
                Assert.Equal("ESCRITORIO CONTABIL", Controle<TextBox>(form, "textNome").Text);
            }

            Tabela_Sped_Contabilista contabilista = DbTabelaDef.CarregarTodos<Tabela_Sped_Contabilista>(new DbSql(), "Nome").First();
            // The address fields hold what the Return on the CEP filled from the catalogue, and
            // the CPF is stored with its mask punctuation.
            Assert.Equal(new[] { "ESCRITORIO CONTABIL", "AVENIDA BORGES DE MEDEIROS", "100", "CENTRO HISTORICO", "PORTO ALEGRE", "RS", "90020-004", "529.982.247-25" },
                new[] { contabilista.Nome, contabilista.Endereco_Logradouro, contabilista.Endereco_Numero, contabilista.Bairro, contabilista.Cidade, contabilista.Uf, contabilista.Cep, contabilista.Cpf });
        }

        [Fact]
        public void FormManutencao_CopiaOsMesesDoPDVEscolhidoEConfereComABase()
        {
            DateTime mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            string caixa1 = PastaNova(), caixa2 = PastaNova();
            // Writes an empty file under caminho/XML/CFe/PDVnn/yyyy-MM, named by the key for that
            // PDV, number and month. For example, PDV 1 and number 1003 give folder PDV01 and a
            // key holding 001 and 000001003.
            Func<string, int, DateTime, int, string, string> xml = (caminho, pdv, data, numero, sufixo) =>
            {
                string pasta = Path.Combine(caminho, "XML", "CFe", string.Format("PDV{0:00}", pdv), data.ToString("yyyy-MM"));
                Directory.CreateDirectory(pasta);
                string chave = Chave(pdv, numero, data.ToString("yyMM"));
                File.WriteAllText(Path.Combine(pasta, chave + sufixo), "<CFe/>");
                return chave;
            };
            // a and c are on disk, only a gets a receipt row, and b gets a row but no file;
            // together these give the three report cases.
            string a = xml(caixa1, 1, mes, 1001, "-CFe_Cont.XML");
            string c = xml(caixa1, 1, mes, 1003, "-CFe.XML");
            xml(caixa1, 1, mes.AddMonths(-2), 4, "-CFe.XML");
            xml(caixa2, 2, mes, 5, "-CFe.XML");
            string b = Chave(1, 1002, mes.AddMonths(-1).ToString("yyMM"));
            // Nota stores Numero as 1000 + link, so links 1 and 2 become receipts 1001 and 1002,
            // the numbers inside keys a and b.
            Nota(1, 1, mes.ToString("yyyy-MM-dd' 10:00:00'"), 1, a);
            Nota(2, 1, mes.AddMonths(-1).ToString("yyyy-MM-dd' 10:00:00'"), 1, b);
            Licenca(2);
            new Tabela_CFe_PDV() { Numero = 1, Nome = "CAIXA 1", Caminho = caixa1 }.Gravar(new DbSql());
            new Tabela_CFe_PDV() { Numero = 2, Nome = "CAIXA 2", Caminho = caixa2 }.Gravar(new DbSql());
            Servidor servidor = new Servidor();
            servidor.Carregar();

            using (new Janelas())
            using (FormManutencao form = new FormManutencao(servidor))
            {
                form.Show();
                // Unchecks the second PDV, so the PDV 2 file is never looked at.
                Controle<CheckedListBox>(form, "listPDV").SetItemChecked(1, false);
                Controle<MaskedTextBox>(form, "textInicio").Text = mes.AddMonths(-1).ToString("MM/yyyy");
                Controle<MaskedTextBox>(form, "textFinal").Text = mes.ToString("MM/yyyy");
                Clicar(form, "botaoProcessar");

                // Only a and c are copied: the file from two months back falls before textInicio,
                // and PDV 2 is unchecked.
                string[] copiados = Directory.GetFiles(servidor.GetCaminhoServidorLocalXml(), "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(nome => nome).ToArray();
                Assert.Equal(new[] { a + "-CFe_Cont.XML", c + "-CFe.XML" }, copiados);
                List<XmlRelatorio> relatorio = (List<XmlRelatorio>)Controle<DataGridView>(form, "gridRelatorio").DataSource;
                // Each line reads number, machine, in database, on disk: 1001 is in both, 1002 is
                // only in Tabela_Nota1, and 1003 is only on disk.
                Assert.Equal(new[] { "1001 1 Sim Sim", "1002 1 Sim Não", "1003 1 Não Sim" },
                    relatorio.Select(linha => string.Join(" ", linha.Numero, linha.Maquina, linha.EmBaseTexto, linha.EmDiscoTexto)).ToArray());
                Assert.Equal(new[] { a, b, c }, relatorio.Select(linha => linha.Chave).ToArray());
            }
        }
    }
}
