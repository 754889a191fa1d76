using System;
using System.IO;
using System.Linq;
using Garlavel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Controle.Tests
{
    /// <summary>
    /// Each test starts on a new Garlavel.mdb made from the shipped schema, with the CF-e tables
    /// created by the program's own updater.
    /// </summary>
    public abstract class Base
    {
        protected static readonly string Pasta = AppDomain.CurrentDomain.BaseDirectory;

        protected Base()
        {
            File.Delete(Path.Combine(Pasta, "Garlavel.mdb"));
            Script(new DbSql(), "Garlavel.sql");
            new DbCFe(new DbSql()).Atualizar();
        }

        protected static void Script(DbSql db, string arquivo)
        {
            string texto = string.Join("\n", File.ReadAllLines(Path.Combine(Pasta, "Dados", arquivo)).Where(linha => !linha.StartsWith("--")));
            foreach (string sql in texto.Split(';').Where(item => item.Trim().Length > 0))
                db.ExecuteNonQuery(sql);
        }

        protected static void Sql(string sql)
        {
            new DbSql().ExecuteNonQuery(sql);
        }

        /// <summary>
        /// A receipt of the ERP: NFC-e (Tipo_Impressao 6) of unit 1, in contingency (StatusNFe 9)
        /// unless said otherwise.
        /// </summary>
        protected static void Nota(int link, int maquina, string dia, int status = 9, string chave = null, int cliente = 0)
        {
            Sql(string.Format("INSERT INTO Tabela_Nota1 (Link, Numero, Dia, Num_maquina, Cliente, Tipo_Impressao, StatusNFe, Unidade_Negocio, ChaveNFe) VALUES ({0}, {1}, '{2}', {3}, {4}, 6, {5}, 1, {6})",
                link, 1000 + link, dia, maquina, cliente, status, chave == null ? "NULL" : "'" + chave + "'"));
        }
    }
}
