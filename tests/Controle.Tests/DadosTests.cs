/*
 * Tests for the data layer: `DbCFe.Atualizar` must bring the six control tables to their current
 * shape while leaving a current schema and existing rows untouched. The table classes must
 * round-trip through `Gravar`, `Carregar`, `CarregaPrimeiro` and `CarregarTodos`, and text must be
 * cut to the column width. `DbSql.CopiarValores` must copy same-named properties between unrelated
 * objects. Each test opens fresh `DbSql` instances, so tests share state only through the
 * database, whose tables already exist when a test starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class DadosTests : Base
    {
        /// <summary>
        /// Joins every `CREATE` statement in `sqlite_master`, ordered by name, into one string, so
        /// two snapshots can be compared to prove the schema did not change.
        /// </summary>
        private static string Esquema()
        {
            return string.Join("\n", new DbSql().Fill("SELECT sql FROM sqlite_master ORDER BY name").AsEnumerable().Select(row => row[0].ToString()));
        }

        [Fact]
        public void Atualizar_CriaAsSeisTabelasEUmaSegundaVezNaoMudaNada()
        {
            DbSql db = new DbSql();
            // Names are checked in upper case, so the test expects `TabelaExiste` to match table
            // names regardless of case.
            foreach (string tabela in new[] { "Tabela_CFe_PDV", "Tabela_CFe_Config", "Tabela_CFe_Tentativa", "Tabela_CFe_Alerta", "Tabela_CFe_Nota", "Tabela_Sped_Contabilista" })
                Assert.True(db.TabelaExiste(tabela.ToUpper()), tabela);
            string antes = Esquema();

            // On an up-to-date schema `Atualizar` must be a no-op: the `sqlite_master` text before
            // and after must be identical.
            new DbCFe(db).Atualizar();

            Assert.Equal(antes, Esquema());
            Assert.True(db.GetSchema("Tabela_Sped_Contabilista").Columns["Codigo"].AutoIncrement);
            Tabela_CFe_Alerta primeiro = new Tabela_CFe_Alerta() { Mensagem = "a" };
            Tabela_CFe_Alerta segundo = new Tabela_CFe_Alerta() { Mensagem = "b" };
            primeiro.Gravar(db);
            segundo.Gravar(db);
            // IDs start at 1 and rise by one per insert, and `Gravar` writes the generated ID back
            // into the object.
            Assert.Equal(new[] { 1, 2 }, new[] { primeiro.ID, segundo.ID });
        }

        [Fact]
        public void Atualizar_AcrescentaColunasQueFaltamEAlargaTexto()
        {
            // Rebuilds the table in an older shape, with `Nome` only 40 wide and no `AvisoDia`
            // column, holding one row that must survive the upgrade.
            Sql("DROP TABLE Tabela_CFe_PDV");
            Sql("CREATE TABLE Tabela_CFe_PDV (ID COUNTER, Numero INT, Nome VARCHAR(40), CONSTRAINT Id_PDV PRIMARY KEY (ID))");
            Sql("INSERT INTO Tabela_CFe_PDV (Numero, Nome) VALUES (3, 'Caixa')");

            new DbCFe(new DbSql()).Atualizar();

            DataTable schema = new DbSql().GetSchema("Tabela_CFe_PDV");
            // `Atualizar` must widen `Nome` from 40 to 100 and add `AvisoDia` without losing the
            // existing row.
            Assert.Equal(100, schema.Columns["Nome"].MaxLength);
            Assert.True(schema.Columns.Contains("AvisoDia"));
            Tabela_CFe_PDV pdv = DbTabelaDef.CarregarTodos<Tabela_CFe_PDV>(new DbSql(), "").Single();
            Assert.Equal("Caixa", pdv.Nome);
        }

        [Fact]
        public void TabelaPDV_GravaAlteraELe()
        {
            DbSql db = new DbSql();
            // Written first, this object gets ID 1 although its `Numero` is 2, and the later
            // `Gravar` on the same object updates that row instead of inserting another.
            Tabela_CFe_PDV pdv = new Tabela_CFe_PDV() { Numero = 2, Nome = "Caixa 2", Caminho = @"\\pdv2", Validade = new DateTime(2027, 5, 1) };
            pdv.Gravar(db);
            new Tabela_CFe_PDV() { Numero = 1, Nome = "Caixa 1" }.Gravar(db);
            pdv.Nome = "Caixa Dois";
            pdv.Sincronizacao = new DateTime(2026, 12, 14, 8, 30, 0);
            pdv.Gravar(db);

            Tabela_CFe_PDV lido = new Tabela_CFe_PDV();
            Assert.True(lido.Carregar(db, "Numero = 2"));
            // `AvisoDia` was never set, so it must read back as null while every other field comes
            // back as written.
            Assert.Equal(new object[] { 1, "Caixa Dois", @"\\pdv2", new DateTime(2027, 5, 1), new DateTime(2026, 12, 14, 8, 30, 0), null },
                new object[] { lido.ID, lido.Nome, lido.Caminho, lido.Validade, lido.Sincronizacao, lido.AvisoDia });
            // `Carregar` returns false when no row matches the filter.
            Assert.False(new Tabela_CFe_PDV().Carregar(db, "Numero = 9"));
            // Passing `Numero` orders the rows, so `Caixa 1` comes first although it was inserted
            // second.
            Assert.Equal(new[] { 1, 2 }, DbTabelaDef.CarregarTodos<Tabela_CFe_PDV>(db, "Numero").Select(item => item.Numero));
            // `Caixa 1` was saved without `Validade`, so that non-nullable field loads as
            // `default(DateTime)`.
            Assert.Equal(new DateTime(), DbTabelaDef.CarregarTodos<Tabela_CFe_PDV>(db, "Numero").First().Validade);
        }

        [Fact]
        public void TabelaConfig_GuardaUmaSoLinha()
        {
            DbSql db = new DbSql();
            Tabela_CFe_Config config = new Tabela_CFe_Config() { TransmissaoLimiteTentativas = 5, BackupCaminho = "/backup" };
            config.Gravar(db);
            config.TransmissaoLimiteTentativas = 7;
            config.Gravar(db);
            // Even a fresh object's `Gravar` overwrites the single row, so only this last write
            // (9, no `BackupCaminho`) remains.
            new Tabela_CFe_Config() { TransmissaoLimiteTentativas = 9 }.Gravar(db);

            Assert.Equal(1, db.ExecuteScalarInt("SELECT COUNT(*) FROM Tabela_CFe_Config", null));
            Tabela_CFe_Config lido = new Tabela_CFe_Config();
            Assert.True(lido.CarregaPrimeiro(db));
            Assert.Equal(9, lido.TransmissaoLimiteTentativas);
            Assert.Null(lido.BackupCaminho);
        }

        [Fact]
        public void Gravar_CortaOTextoNoTamanhoDaColuna()
        {
            DbSql db = new DbSql();
            // 250 characters go in and 200 come back, so `Gravar` truncates to the column width
            // instead of failing.
            new Tabela_CFe_Nota() { Link = 1, Mensagem = new string('x', 250) }.Gravar(db);

            Tabela_CFe_Nota nota = new Tabela_CFe_Nota();
            nota.Carregar(db, "Link = 1");
            Assert.Equal(200, nota.Mensagem.Length);
        }

        /// <summary>
        /// Plain class with no table behind it, used as the source and target of `CopiarValores`:
        /// `Extra` has no match in `Tabela_CFe_PDV`, and `Somente` is read-only.
        /// </summary>
        public class Simples
        {
            public int Numero { get; set; }
            public string Nome { get; set; }
            public string Extra { get; set; }
            public int Somente { get { return 4; } }
        }

        [Fact]
        public void CopiarValores_CopiaAsPropriedadesDeMesmoNome()
        {
            Simples simples = new Simples() { Numero = 3, Nome = "Caixa", Extra = "x" };
            Tabela_CFe_PDV tabela = new Tabela_CFe_PDV() { ID = 8 };

            // Only same-named properties move: `ID`, which `Simples` lacks, keeps 8, and `Extra`
            // is ignored.
            new DbSql().CopiarValores(simples, tabela);
            Assert.Equal(new object[] { 8, 3, "Caixa" }, new object[] { tabela.ID, tabela.Numero, tabela.Nome });

            tabela.Nome = "Caixa 3";
            // Copies in the reverse direction, and the test expects the read-only `Somente` not to
            // cause an error.
            new DbSql().CopiarValores(tabela, simples);
            Assert.Equal("Caixa 3", simples.Nome);
        }
    }
}
