/*
 * Queries and updates for notes, CF-e coupons, accountants, users, PDVs and messages. Every method
 * opens its own DbSql inside a using block and builds its SQL text with string.Format. DbSql
 * helpers supply the date, boolean and current business-unit values. The coupon methods come in
 * pairs: FillCuponsComFalha and PossuiCuponsComFalha cover rows flagged Erro, while
 * FillCuponsTentativasAtingidas and PossuiCuponsTentativasAtingidas cover rows that reached the
 * retry limit without Erro. ReiniciarTransmissaoNotas clears both states for the chosen links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Garlavel
{
    public partial class DbCFeSql
    {
        /// <summary>
        /// Lists notes with Tipo_Impressao 6 and a non-null key, within the period, for the given
        /// machines in the current business unit.
        /// </summary>
        public DataTable ExportaXml_ConsultaNotasParaRelatorio(DateTime periodoInicial, DateTime periodoFinal, int[] maquinas)
        {
            DataTable retorno = null;

            string sql = "SELECT Dia, Numero, Num_maquina AS Maquina, ChaveNFe AS Chave, StatusNFe FROM Tabela_Nota1 WHERE Tipo_Impressao = 6 AND Dia BETWEEN {0} AND {1} AND Num_maquina IN({2}) AND Unidade_Negocio = {3} AND NOT ChaveNFe IS NULL";

            using (DbSql db = new DbSql())
            {
                // The machine numbers are joined into the IN list; for example, {1, 4} becomes "1,
                // 4".
                string maquinasSql = string.Join(", ", Array.ConvertAll(maquinas, maquina => maquina.ToString()));
                sql = string.Format(sql, db.Con_DataHora(periodoInicial, false, false), db.Con_DataHora(periodoFinal, true, true), maquinasSql, db.IdUnidadeAtual);

                retorno = db.Fill(sql);
            }

            return retorno;
        }

        public DataTable ConsultaListaContabilistas()
        {
            DataTable tbContabilistas = null;

            using (DbSql db = new DbSql())
            {
                // Only accountants with an e-mail are listed, ordered by name.
                tbContabilistas = db.Fill("SELECT Nome, EMAIL FROM Tabela_Sped_Contabilista WHERE NOT EMail IS NULL ORDER BY Nome");
            }

            if (tbContabilistas != null)
            {
                tbContabilistas.TableName = "Contabilistas";
                // The expression column is added only when Fill returned columns. It holds Nome
                // followed by the e-mail in parentheses, for display in a single field.
                if (tbContabilistas.Columns.Count > 0)
                {
                    tbContabilistas.Columns.Add("Completo", typeof(string), "Nome + ' (' + EMail + ')'");
                }
            }

            return tbContabilistas;
        }

        public DataTable ConsultaListaUsuarios()
        {
            DataTable tbUsuarios;

            using (DbSql db = new DbSql())
            {
                // Lists administrative employees whose LOJA equals the Minha_UN of the first
                // Tabela_Config row, or whose LOJA is -1.
                string sql = "SELECT Nome, Codigo FROM TABELA_FUN WHERE Administrativo = {0} AND (LOJA IN (SELECT TOP 1 Minha_UN FROM Tabela_Config) OR LOJA = -1)";

                sql = string.Format(sql,
                    db.Con_Boolean(true));

                tbUsuarios = db.Fill(sql);
            }

            return tbUsuarios;
        }

        public List<int> ConsultaListaPDVsNumeros()
        {
            List<int> listaPDVsNumeros = new List<int>();

            using (DbSql db = new DbSql())
            {
                DataTable tbPDVs = db.Fill("SELECT Numero FROM Tabela_CFe_PDV");

                foreach (DataRow row in tbPDVs.Rows)
                {
                    // Convert.ToInt32 throws on a DBNull Numero, so every PDV row must have a
                    // number.
                    listaPDVsNumeros.Add(Convert.ToInt32(row["Numero"]));
                }
            }

            return listaPDVsNumeros;
        }

        /// <summary>
        /// Inserts one row per destination on a single connection, so an empty array inserts
        /// nothing. A null message is stored as empty text, and single quotes are doubled so the
        /// text stays inside its SQL literal.
        /// </summary>
        public void INSERT_Mensagem(int idOrigem, int[] idDestinos, string mensagem)
        {
            using (DbSql db = new DbSql())
            {
                foreach (int idDestino in idDestinos)
                {
                    string sql = "INSERT INTO Tabela_Mensagem (Dia, Aplicativo, Maquina, Funcionario, FuncionarioOrigem, Mensagem) VALUES ({0}, 3, '{1}', {2}, {3}, '{4}')";
                    sql = string.Format(sql,
                        db.Con_DataHora(DateTime.Now, true, true),
                        Environment.MachineName,
                        idDestino,
                        idOrigem,
                        (mensagem ?? string.Empty).Replace("'", "''"));

                    db.ExecuteNonQuery(sql);
                }
            }
        }

        /// <summary>
        /// Lists coupons that reached the configured retry limit but are not flagged Erro. For
        /// example, with a limit of 3, a row with TentativaLimite 3 and Erro false is listed. This
        /// keeps them apart from FillCuponsComFalha. A limit of zero or less lists none.
        /// </summary>
        public DataTable FillCuponsTentativasAtingidas()
        {
            DataTable tbCupons = null;

            using (DbSql db = new DbSql())
            {
                Tabela_CFe_Config cFeConfig = new Tabela_CFe_Config();
                // Loaded here only to read TransmissaoLimiteTentativas for the filter below.
                cFeConfig.CarregaPrimeiro(db);

                // {0}, the limit, appears twice: once as the threshold and once in "{0} > 0",
                // which makes the database return no rows when the limit is not positive.
                tbCupons = db.Fill(string.Format("SELECT Tabela_Nota1.Link, Tabela_Nota1.Dia AS Emissao, Tabela_Cli.Nome AS Cliente, Tabela_Nota1.Num_maquina AS Maquina, Tabela_Nota1.Numero, Tabela_CFe_Nota.Mensagem FROM Tabela_Nota1 \r\n" +
                    "INNER JOIN Tabela_CFe_Nota ON Tabela_CFe_Nota.Link = Tabela_Nota1.Link \r\n" +
                    "LEFT JOIN Tabela_Cli ON Tabela_Nota1.Cliente = Tabela_Cli.Codigo \r\n" +
                    "WHERE Tabela_CFe_Nota.TentativaLimite >= {0} AND {0} > 0 AND Tabela_CFe_Nota.Erro = {1} AND Tabela_Nota1.Unidade_Negocio = {2}",
                    cFeConfig.TransmissaoLimiteTentativas, db.Con_Boolean(false), db.IdUnidadeAtual));
            }

            return tbCupons;
        }

        public bool PossuiCuponsComFalha()
        {
            bool retorno = false;

            using (DbSql db = new DbSql())
            {
                Tabela_CFe_Config cFeConfig = new Tabela_CFe_Config();
                cFeConfig.CarregaPrimeiro(db);

                object oValue = db.ExecuteScalar("SELECT Count(*) AS Total FROM Tabela_CFe_Nota INNER JOIN Tabela_Nota1 ON Tabela_CFe_Nota.Link = Tabela_Nota1.Link WHERE Erro = " + db.Con_Boolean(true) + " AND Tabela_Nota1.Unidade_Negocio = " + db.IdUnidadeAtual);
                // Treats a null or DBNull count as zero, giving false.
                if (oValue != null && oValue != DBNull.Value && Convert.ToInt32(oValue) > 0)
                {
                    retorno = true;
                }
            }

            return retorno;
        }

        public bool PossuiCuponsTentativasAtingidas()
        {
            bool retorno = false;

            using (DbSql db = new DbSql())
            {
                Tabela_CFe_Config cFeConfig = new Tabela_CFe_Config();
                cFeConfig.CarregaPrimeiro(db);

                // With a limit of zero or less, no query runs and the result stays false, matching
                // the empty list from FillCuponsTentativasAtingidas.
                if (cFeConfig.TransmissaoLimiteTentativas > 0)
                {
                    // The placeholders are out of order: {1} is the business unit and {2} is the
                    // false boolean, so keep the argument order in step if the text changes.
                    object oValue = db.ExecuteScalar(string.Format("SELECT Count(*) AS Total FROM Tabela_CFe_Nota INNER JOIN Tabela_Nota1 ON Tabela_CFe_Nota.Link = Tabela_Nota1.Link WHERE TentativaLimite >= {0} AND Tabela_CFe_Nota.Erro = {2} AND Tabela_Nota1.Unidade_Negocio = {1}",
                        cFeConfig.TransmissaoLimiteTentativas, db.IdUnidadeAtual, db.Con_Boolean(false)));

                    if (oValue != null && oValue != DBNull.Value && Convert.ToInt32(oValue) > 0)
                    {
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        public DataTable FillCuponsComFalha()
        {
            DataTable tbCupons = null;

            using (DbSql db = new DbSql())
            {
                // Lists the coupons flagged Erro in the current business unit, with the client
                // name when one is linked.
                tbCupons = db.Fill(string.Format("SELECT Tabela_Nota1.Link, Tabela_Nota1.Dia AS Emissao, Tabela_Cli.Nome AS Cliente, Tabela_Nota1.Num_maquina AS Maquina, Tabela_Nota1.Numero, Tabela_CFe_Nota.Mensagem FROM Tabela_Nota1 \r\n" +
                    "INNER JOIN Tabela_CFe_Nota ON Tabela_CFe_Nota.Link = Tabela_Nota1.Link \r\n" +
                    "LEFT JOIN Tabela_Cli ON Tabela_Nota1.Cliente = Tabela_Cli.Codigo \r\n" +
                    "WHERE Tabela_CFe_Nota.Erro = {0} AND Tabela_Nota1.Unidade_Negocio = {1}",
                    db.Con_Boolean(true), db.IdUnidadeAtual));
            }

            return tbCupons;
        }

        /// <summary>
        /// After this runs, the given links match neither Fill query: with a limit of 3,
        /// TentativaLimite 0 is below the threshold, and Erro is false. Their alerts are then
        /// deleted with a second statement on the same connection.
        /// </summary>
        public void ReiniciarTransmissaoNotas(int[] links)
        {
            using (DbSql db = new DbSql())
            {
                // For example, links {10, 11} become "10, 11" inside both IN lists.
                string linksSQL = string.Join(", ", Array.ConvertAll(links, link => link.ToString()));

                db.ExecuteNonQuery(string.Format("UPDATE Tabela_CFe_Nota SET TentativaLimite = 0, Mensagem = NULL, Erro = {0} WHERE Link IN({1})",
                    db.Con_Boolean(false), linksSQL));
                db.ExecuteNonQuery(string.Format("DELETE FROM Tabela_CFe_Alerta  WHERE Link IN({0})",
                    linksSQL));
            }
        }
    }
}
