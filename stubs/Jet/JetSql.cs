// Part of the Jet (Access) stand-in: rewrites only what SQLite can't read of the Jet SQL the
// program sends (TOP n, #date# literals, a COUNTER key column, ALTER COLUMN widening, MID,
// one-argument ISNULL, @@IDENTITY). Everything else goes to SQLite as it is.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Jet
{
    internal static class JetSql
    {
        private const RegexOptions Opcoes = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex Top = new Regex(@"\bTOP\s+(\d+)\s+", Opcoes);
        private static readonly Regex Data = new Regex(@"#(\d{4}-\d{2}-\d{2}[\d: ]*)#", Opcoes);
        private static readonly Regex Contador = new Regex(@"\b(\w+)\s+COUNTER\b", Opcoes);
        private static readonly Regex Mid = new Regex(@"\bMID\(", Opcoes);
        private static readonly Regex IsNull = new Regex(@"\bISNULL\(\s*([^(),]+?)\s*\)", Opcoes);
        private static readonly Regex Identidade = new Regex(@"@@IDENTITY", Opcoes);
        private static readonly Regex AlterarColuna = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+ALTER\s+COLUMN\s+(\w+)\s+(.+?)\s*$", Opcoes);

        public static string Traduzir(string sql, SqliteConnection conexao)
        {
            Match alterar = AlterarColuna.Match(sql);
            if (alterar.Success)
                return alterarColuna(alterar, conexao);

            // A COUNTER column becomes SQLite's own counter, which is also the primary key, so the
            // table's PRIMARY KEY constraint on it goes.
            Match contador = Contador.Match(sql);
            if (contador.Success)
            {
                sql = Contador.Replace(sql, "$1 INTEGER PRIMARY KEY AUTOINCREMENT");
                sql = Regex.Replace(sql, @",\s*CONSTRAINT\s+\w+\s+PRIMARY\s+KEY\s*\(\s*" + contador.Groups[1].Value + @"\s*\)", "", Opcoes);
            }
            sql = Data.Replace(sql, "'$1'");
            sql = Mid.Replace(sql, "substr(");
            sql = IsNull.Replace(sql, "($1 IS NULL)");
            sql = Identidade.Replace(sql, "last_insert_rowid()");
            for (Match top = Top.Match(sql); top.Success; top = Top.Match(sql))
                sql = limitar(sql, top);
            return sql;
        }

        /// <summary>
        /// "SELECT TOP n ..." becomes "SELECT ... LIMIT n", the LIMIT closing the query or the
        /// sub-query that holds the TOP.
        /// </summary>
        private static string limitar(string sql, Match top)
        {
            int nivel = 0;
            int fim = sql.Length;
            for (int i = top.Index; i < sql.Length; i++)
            {
                if (sql[i] == '(')
                    nivel++;
                else if (sql[i] == ')' && --nivel < 0)
                {
                    fim = i;
                    break;
                }
            }
            int inicio = top.Index + top.Length;
            return sql.Substring(0, top.Index) + sql.Substring(inicio, fim - inicio) + " LIMIT " + top.Groups[1].Value + sql.Substring(fim);
        }

        /// <summary>
        /// SQLite keeps a column's declared type only in the CREATE text of its table, so widening
        /// a column rewrites that text in sqlite_master.
        /// </summary>
        private static string alterarColuna(Match alterar, SqliteConnection conexao)
        {
            string tabela = alterar.Groups[1].Value;
            string criar;
            long versao;
            using (SqliteCommand cmd = conexao.CreateCommand())
            {
                cmd.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @nome COLLATE NOCASE";
                cmd.Parameters.AddWithValue("@nome", tabela);
                criar = (string)cmd.ExecuteScalar();
                cmd.CommandText = "PRAGMA schema_version";
                versao = (long)cmd.ExecuteScalar();
            }
            criar = new Regex(@"(\b" + alterar.Groups[2].Value + @"\s+)\w+(\s*\(\s*\d+\s*\))?", Opcoes).Replace(criar, "${1}" + alterar.Groups[3].Value, 1);
            return string.Format("PRAGMA writable_schema = ON; UPDATE sqlite_master SET sql = '{0}' WHERE type = 'table' AND name = '{1}' COLLATE NOCASE; PRAGMA schema_version = {2}; PRAGMA writable_schema = OFF",
                criar.Replace("'", "''"), tabela.Replace("'", "''"), versao + 1);
        }
    }
}
