/*
 * Tests the `DbCFeSql` queries behind the monitor: listing coupons that failed or reached the
 * retry limit, resetting their transmission, removing control rows for notes no longer listed,
 * writing staff messages, and listing users, PDV numbers and notes for XML export. The constructor
 * seeds customer 7, notes 10 and 11 on machine 1 and note 12 on machine 2 in business unit 2, plus
 * a config with a retry limit of 3. Each test then adds `Tabela_CFe_Nota` control rows through
 * `Controle` and checks what the queries return.
 */
using System;
using System.Data;
using System.Linq;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class DbCFeSqlTests : Base
    {
        /// <summary>
        /// Writes one control row for a note: `Erro` marks a rejection, `TentativaLimite` is the
        /// attempt count compared against the configured limit of 3, and `Mensagem` holds the last
        /// reason.
        /// </summary>
        private static void Controle(int link, bool erro, int tentativaLimite, string mensagem)
        {
            new Tabela_CFe_Nota() { Link = link, Erro = erro, TentativaLimite = tentativaLimite, Mensagem = mensagem }.Gravar(new DbSql());
        }

        private static int Contar(string tabela)
        {
            // The table name is concatenated straight into the SQL, so only fixed names from the
            // tests are passed.
            return new DbSql().ExecuteScalarInt("SELECT COUNT(*) FROM " + tabela, null);
        }

        public DbCFeSqlTests()
        {
            Sql("INSERT INTO Tabela_Cli (Codigo, Nome, CPF_CGC) VALUES (7, 'MARIA', '111')");
            Nota(10, 1, "2026-12-10 09:00:00", cliente: 7);
            Nota(11, 1, "2026-12-10 10:00:00");
            Nota(12, 2, "2026-12-11 10:00:00");
            // Moving note 12 into unit 2 gives the failure queries a record from another unit that
            // they must skip.
            Sql("UPDATE Tabela_Nota1 SET Unidade_Negocio = 2 WHERE Link = 12");
            new Tabela_CFe_Config() { TransmissaoLimiteTentativas = 3 }.Gravar(new DbSql());
        }

        [Fact]
        public void CuponsComFalha_ListaOsMarcadosComErroDestaUnidade()
        {
            DbCFeSql sql = new DbCFeSql();
            Controle(12, true, 1, "Outra loja");
            // An error on note 12 alone is not listed, because that note is in unit 2.
            Assert.False(sql.PossuiCuponsComFalha());
            Controle(10, true, 1, "Rejeição 999");
            // Note 11 carries no error, so note 10 is the only row expected.
            Controle(11, false, 1, null);

            Assert.True(sql.PossuiCuponsComFalha());
            DataRow linha = sql.FillCuponsComFalha().AsEnumerable().Single();
            // `Cliente` is the customer name joined from `Tabela_Cli` through the `cliente: 7`
            // given to note 10 in the constructor.
            Assert.Equal(new object[] { 10, "MARIA", 1, 1010, "Rejeição 999" },
                new object[] { Convert.ToInt32(linha["Link"]), linha["Cliente"], Convert.ToInt32(linha["Maquina"]), Convert.ToInt32(linha["Numero"]), linha["Mensagem"] });
        }

        [Fact]
        public void CuponsTentativasAtingidas_ListaOsQueChegaramAoLimiteSemErro()
        {
            DbCFeSql sql = new DbCFeSql();
            Controle(10, false, 2, null);
            Controle(10, true, 5, "Rejeição");
            // Neither control row for note 10 counts: 2 attempts is under the limit of 3, and the
            // 5-attempt row is flagged as an error, which belongs to the failure list.
            Assert.False(sql.PossuiCuponsTentativasAtingidas());
            // Three attempts without an error reach the configured limit of 3, so note 11 is
            // listed.
            Controle(11, false, 3, "Sem resposta");

            Assert.True(sql.PossuiCuponsTentativasAtingidas());
            Assert.Equal(new[] { 11 }, sql.FillCuponsTentativasAtingidas().AsEnumerable().Select(row => Convert.ToInt32(row["Link"])).ToArray());
        }

        [Fact]
        public void ReiniciarTransmissaoNotas_ZeraAsTentativasETiraOsAlertas()
        {
            Controle(10, true, 3, "Rejeição");
            Controle(11, false, 3, "Sem resposta");
            new Tabela_CFe_Alerta() { Link = 10, Aviso = (int)Avisos.TransmissaoErro }.Gravar(new DbSql());
            // The alert with `Link` 0 is tied to no note and must survive the reset.
            new Tabela_CFe_Alerta() { Link = 0, Aviso = (int)Avisos.BackupFalharDisco }.Gravar(new DbSql());

            // One call clears both the error on note 10 and the exhausted attempts on note 11, and
            // drops the alert linked to note 10.
            new DbCFeSql().ReiniciarTransmissaoNotas(new[] { 10, 11 });

            DbCFeSql sql = new DbCFeSql();
            Assert.False(sql.PossuiCuponsComFalha() || sql.PossuiCuponsTentativasAtingidas());
            // The reset also empties every stored `Mensagem`.
            Assert.Equal(0, new DbSql().ExecuteScalarInt("SELECT COUNT(*) FROM Tabela_CFe_Nota WHERE NOT Mensagem IS NULL", null));
            Assert.Equal(new[] { 0 }, DbTabelaDef.CarregarTodos<Tabela_CFe_Alerta>(new DbSql(), "").Select(item => item.Link));
        }

        [Fact]
        public void DeleteRegistrosSemVinculos_ApagaSoOsControlesForaDaLista()
        {
            Controle(10, false, 1, null);
            Controle(11, false, 1, null);
            new Tabela_CFe_Alerta() { Link = 11 }.Gravar(new DbSql());

            // An empty list deletes nothing, rather than treating every control row as unlinked.
            new DbCFeSql().DELETE_RegistrosSemVinculos(new int[0]);
            Assert.Equal(2, Contar("Tabela_CFe_Nota"));

            // Only note 10 is kept; note 12 is listed but has no control row. The alert for note
            // 11 is left in place, so only control rows are removed.
            new DbCFeSql().DELETE_RegistrosSemVinculos(new[] { 10, 12 });
            Assert.Equal(new[] { 10 }, DbTabelaDef.CarregarTodos<Tabela_CFe_Nota>(new DbSql(), "").Select(item => item.Link));
            Assert.Equal(1, Contar("Tabela_CFe_Alerta"));
        }

        [Fact]
        public void InsertMensagem_GravaUmaMensagemPorDestinatario()
        {
            // The apostrophe in the text checks that it is stored exactly as given, with one row
            // per recipient (1 and 2).
            new DbCFeSql().INSERT_Mensagem(5, new[] { 1, 2 }, "Falha no backup d'ontem");

            DataTable mensagens = new DbSql().Fill("SELECT * FROM Tabela_Mensagem ORDER BY Funcionario");
            Assert.Equal(new[] { 1, 2 }, mensagens.AsEnumerable().Select(row => Convert.ToInt32(row["Funcionario"])));
            DataRow linha = mensagens.Rows[0];
            // Each row records sender 5, the fixed `Aplicativo` value 3, this machine's name and
            // the text.
            Assert.Equal(new object[] { 5, 3, Environment.MachineName, "Falha no backup d'ontem" },
                new object[] { Convert.ToInt32(linha["FuncionarioOrigem"]), Convert.ToInt32(linha["Aplicativo"]), linha["Maquina"], linha["Mensagem"] });
            // `Dia` is stamped with the insertion time, so it must lie within a minute of now.
            Assert.True(Math.Abs((DateTime.Now - (DateTime)linha["Dia"]).TotalMinutes) < 1);
        }

        [Fact]
        public void ConsultaListaUsuarios_DaLojaOuDeTodasAsLojas()
        {
            Sql("INSERT INTO TABELA_FUN (Codigo, Nome, Administrativo, LOJA) VALUES (1, 'ANA', 1, 1)");
            Sql("INSERT INTO TABELA_FUN (Codigo, Nome, Administrativo, LOJA) VALUES (2, 'BETO', 1, -1)");
            Sql("INSERT INTO TABELA_FUN (Codigo, Nome, Administrativo, LOJA) VALUES (3, 'CAIO', 0, 1)");
            Sql("INSERT INTO TABELA_FUN (Codigo, Nome, Administrativo, LOJA) VALUES (4, 'DANI', 1, 2)");

            DataTable usuarios = new DbCFeSql().ConsultaListaUsuarios();

            // Only administrative staff of unit 1 or of `LOJA -1` (every unit) are listed: CAIO is
            // not administrative and DANI belongs to unit 2.
            Assert.Equal(new[] { "ANA", "BETO" }, usuarios.AsEnumerable().Select(row => row["Nome"].ToString()).OrderBy(nome => nome));
        }

        [Fact]
        public void ConsultaListaPDVsNumeros_DaTabelaDePDVs()
        {
            new Tabela_CFe_PDV() { Numero = 4 }.Gravar(new DbSql());
            new Tabela_CFe_PDV() { Numero = 2 }.Gravar(new DbSql());

            // The result is sorted before comparing, because the query's order is not asserted.
            Assert.Equal(new[] { 2, 4 }, new DbCFeSql().ConsultaListaPDVsNumeros().OrderBy(numero => numero));
        }

        [Fact]
        public void ExportaXml_ListaAsNotasComChaveDoPeriodoEDasMaquinas()
        {
            Nota(20, 1, "2026-11-01 00:00:00", 1, "A20");
            Nota(21, 1, "2026-11-30 23:59:00", 1, "A21");
            Nota(22, 2, "2026-11-15 12:00:00", 1, "A22");
            Nota(23, 1, "2026-12-01 00:00:00", 1, "A23");
            Nota(24, 1, "2026-11-15 12:00:00", 1);

            // The range runs from the first instant of the month to its last second, for machines
            // 1 and 3.
            DataTable notas = new DbCFeSql().ExportaXml_ConsultaNotasParaRelatorio(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30, 23, 59, 59), new[] { 1, 3 });

            // Both bounds are inclusive, so notes 20 and 21 at the month's edges are in. Note 23
            // falls after the range, note 22 is on machine 2, and note 24 has no key.
            Assert.Equal(new[] { "A20", "A21" }, notas.AsEnumerable().Select(row => row["Chave"].ToString()).OrderBy(chave => chave));
        }
    }
}
