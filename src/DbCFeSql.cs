/*
 * Each method opens its own DbSql, runs one update or delete, and returns the affected row count
 * as text. The updates on Nota_Fiscal_Agrupadora_PDV touch only the row matching both Link and
 * business unit. Most of them write a column only while it is still empty, so repeating a call
 * changes nothing and returns "0". DELETE_RegistrosSemVinculos differs: it writes its link list
 * into the SQL text instead of passing parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Garlavel
{
    public partial class DbCFeSql
    {
        /// <summary>
        /// The order number is written only when the stored one is NULL and the new one is not
        /// NULL, so an order already linked keeps its first number.
        /// </summary>
        public string UPDATE_PedidoIntegrado(int link, string numero, int idUnidadeNeg)
        {
            string script = @"UPDATE Nota_Fiscal_Agrupadora_PDV 
SET Web_Pedido_Nro=@Web_Pedido_Nro
WHERE Link = @Link AND @Web_Pedido_Nro IS NOT NULL AND ID_Unidade_Negocio = @ID_Unidade_Negocio AND Web_Pedido_Nro IS NULL";

            using (DbSql db = new DbSql())
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["Web_Pedido_Nro"] = numero;
                parameters["ID_Unidade_Negocio"] = idUnidadeNeg;
                parameters["Link"] = link;

                int resultDados = db.ExecuteNonQuery(script, parameters);
                return resultDados.ToString();
            }
        }

        /// <summary>
        /// The cancelled value comes from DbSql; the &lt;&gt; condition makes a row that is already
        /// cancelled count as 0 updated.
        /// </summary>
        public string UPDATE_StatusCancelado(int link, int idUnidadeNeg)
        {
            string script = @"UPDATE Nota_Fiscal_Agrupadora_PDV 
SET StatusPedido=@StatusPedido
WHERE Link = @Link AND StatusPedido <> @StatusPedido AND ID_Unidade_Negocio = @ID_Unidade_Negocio";

            using (DbSql db = new DbSql())
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["StatusPedido"] = db.IntStatusPedido_Cancelado;
                parameters["ID_Unidade_Negocio"] = idUnidadeNeg;
                parameters["Link"] = link;

                int resultDados = db.ExecuteNonQuery(script, parameters);
                return resultDados.ToString();
            }
        }

        /// <summary>
        /// The client code is looked up by CPF_CGC first, and Cliente is written only while it is 0
        /// or NULL.
        /// </summary>
        public string UPDATE_DadosCPF(int link, string cpf, int idUnidadeNegocio)
        {
            string script = @"UPDATE Nota_Fiscal_Agrupadora_PDV
SET Cliente = @ClienteCodigo
WHERE Link = @Link AND @ClienteCodigo IS NOT NULL AND ID_Unidade_Negocio = @ID_Unidade_Negocio AND (Cliente = 0 OR Cliente IS NULL)";

            using (DbSql db = new DbSql())
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["Link"] = link;
                parameters["ID_Unidade_Negocio"] = idUnidadeNegocio;
                int id = db.ExecuteScalarInt(@"SELECT TOP 1 Codigo FROM Tabela_Cli WHERE CPF_CGC = @CPF_CGC", new Dictionary<string,object>() { { "CPF_CGC", cpf } });
                // A lookup result of 0 returns null instead of "0", so the caller can tell an
                // unknown CPF apart from a row that was left unchanged.
                if (id == 0) return null;
                parameters["ClienteCodigo"] = id;

                int resultDados = db.ExecuteNonQuery(script, parameters);
                return resultDados.ToString();
            }
        }

        /// <summary>
        /// Funcionario is overwritten only while it holds an empty string or NULL.
        /// </summary>
        public string UPDATE_FuncionarioCodigo(int link, int funcionarioCodigo, int idUnidadeNegocio)
        {
            string script =
@"UPDATE Nota_Fiscal_Agrupadora_PDV
SET Funcionario = @FuncionarioCodigo
WHERE Link = @Link AND @FuncionarioCodigo IS NOT NULL AND ID_Unidade_Negocio = @ID_Unidade_Negocio AND (Funcionario = '' OR Funcionario IS NULL)";

            using (DbSql db = new DbSql())
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["Link"] = link;
                parameters["ID_Unidade_Negocio"] = idUnidadeNegocio;
                parameters["FuncionarioCodigo"] = funcionarioCodigo;

                int resultDados = db.ExecuteNonQuery(script, parameters);
                return resultDados.ToString();
            }
        }

        /// <summary>
        /// Works like UPDATE_StatusCancelado, but the target status comes from the caller.
        /// </summary>
        internal string UPDATE_DadosStatus(int link, int idUnidadeNeg, int statusPedido)
        {
            string script = @"UPDATE Nota_Fiscal_Agrupadora_PDV 
SET StatusPedido=@StatusPedido
WHERE Link = @Link AND StatusPedido <> @StatusPedido AND ID_Unidade_Negocio = @ID_Unidade_Negocio";

            using (DbSql db = new DbSql())
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["StatusPedido"] = statusPedido;
                parameters["ID_Unidade_Negocio"] = idUnidadeNeg;
                parameters["Link"] = link;

                int resultDados = db.ExecuteNonQuery(script, parameters);
                return resultDados.ToString();
            }
        }

        /// <summary>
        /// Deletes every Tabela_CFe_Nota row whose Link is not in the array. For example, links {5,
        /// 9} keep only Link 5 and 9.
        /// </summary>
        public string DELETE_RegistrosSemVinculos(int[] links)
        {
            // An empty array returns this text without running SQL, because it would produce NOT
            // IN (), which is not valid SQL.
            if (links.Length == 0)
                return "links.Length == 0";

            // The ints are joined as plain digits, e.g. {5, 9} becomes "5, 9".
            string linksTexto = string.Join(", ", Array.ConvertAll(links, f => f.ToString()));

            string script = string.Format(@"DELETE FROM Tabela_CFe_Nota WHERE Link IN (SELECT Link FROM Tabela_CFe_Nota WHERE Link NOT IN ({0}))", linksTexto);

            using (DbSql db = new DbSql())
            {
                int resultDados = db.ExecuteNonQuery(script);
                return resultDados.ToString();
            }
        }
    }
}
