/*
 * Checks employee access and login against database tables through DbSql. PermissoesV6 reads,
 * creates or overwrites a permission row keyed by code and employee. Logar looks up an employee by
 * decrypted password, unit and role flags, and fills the passed SenhaFuncionario from the match.
 * Each method opens its own DbSql in a using block, so no connection is shared between calls.
 */
using System;
using System.Data;

namespace Garlavel.Utils
{
    public class DbSeguranca
    {
        /// <summary>
        /// Para compatibilidade com versão 6 para baixo das permissões de acesso
        /// </summary>
        /// <param name="codigo">Código do controle da permissão de acesso</param>
        /// <param name="idFuncionario">Id do funcionário</param>
        /// <param name="escrita">Se é para gravar o código</param>
        /// <param name="defaultValue">Valor padrão para codigo não gravado</param>
        /// <returns></returns>
        public bool PermissoesV6(int codigo, int idFuncionario, bool escrita = false, bool defaultValue = false)
        {
            // An id of -1 is granted every code without reading or writing the table.
            if (idFuncionario == -1)
            {
                //caso do gerenciador
                return true;
            }

            bool ret = false;
            using (DbSql db = new DbSql())
            {
                string sql = string.Format("SELECT HABILITADO FROM TABELA_HABILITA WHERE CODIGO = {0} AND FUNCIONARIO = {1}", codigo, idFuncionario);
                object res = db.ExecuteScalar(sql);
                // A missing or null row is inserted with defaultValue on first lookup, so an
                // unknown code reads as defaultValue and later calls find the row.
                if (res == null || res == DBNull.Value)
                {
                    sql = string.Format("INSERT INTO TABELA_HABILITA (CODIGO, FUNCIONARIO, HABILITADO) VALUES ({0}, {1}, {2})", codigo, idFuncionario, db.Con_Boolean(defaultValue));
                    db.ExecuteNonQuery(sql);
                    res = defaultValue;
                }

                // Write mode sets HABILITADO to defaultValue and returns false whatever was
                // written; only read mode returns the stored flag.
                if (escrita)
                {
                    sql = string.Format("UPDATE TABELA_HABILITA SET HABILITADO = {0} WHERE CODIGO = {1} AND FUNCIONARIO = {2}", db.Con_Boolean(defaultValue), codigo, idFuncionario);
                    db.ExecuteNonQuery(sql);
                }
                else
                {
                    ret = (bool)res;
                }
            }
            return ret;
        }

        public bool Logar(SenhaFuncionario usuario)
        {
            CriptografiaUtil util = new CriptografiaUtil();
            string _senha2 = util.Descriptografar(usuario.Senha);
            bool senOk = false;

            using (DbSql db = new DbSql())
            {
                // At most two passes. The first uses the decrypted password as given. If nothing
                // matches and the password ends with '-', that character is removed and the query
                // runs once more; otherwise the loop stops. For example, an unmatched "abc-" is
                // retried as "abc".
                for (int i = 1; i <= 2; i++)
                {
                    string _sql = string.Format("SELECT Codigo, Nome, Gerente, Vendedor, Senha FROM TABELA_FUN \r\n" +
                        "WHERE (Senha = '{0}' OR (Senha + Senha_Auxiliar) = '{0}') \r\n" +
                        "AND (Gerente = {1} OR Vendedor = {1} OR Operador = {1} OR Administrativo = {1}) AND (Loja = -1 OR Loja = {2})", (_senha2 ?? string.Empty).Replace("'", "''"), db.Con_Boolean(true), db.IdUnidadeAtual);
                    // A Codigo above 0 limits the match to that employee; with 0, the first
                    // matching row decides who logs in, and its Codigo is written back to usuario.
                    if (usuario.Codigo > 0)
                    {
                        _sql += string.Format(" AND Codigo = {0}", usuario.Codigo);
                    }
                    using (DataTable _dt0 = db.Fill(_sql))
                    {
                        if (_dt0.Rows.Count > 0)
                        {
                            // Both branches break on the first iteration, so only row 0 is read
                            // even when several rows match.
                            foreach (DataRow I in _dt0.Rows)
                            {
                                senOk = true;
                                if (usuario.Codigo == 0)
                                {
                                    usuario.Codigo = _dt0.Rows[0].Field<int?>("Codigo").GetValueOrDefault();
                                }
                                usuario.SenhaOk = false;
                                usuario.Nome = _dt0.Rows[0]["Nome"].ToString();
                                usuario.Gerencia = _dt0.Rows[0].Field<bool?>("Gerente").GetValueOrDefault();
                                usuario.Vendedor = _dt0.Rows[0].Field<bool?>("Vendedor").GetValueOrDefault();
                                usuario.Menos = i == 1 ? true : false;
                                if (usuario.Menos == false)
                                {
                                    // On the retry, Flag is true when the trimmed password's
                                    // length differs from the stored Senha, as happens when the
                                    // match came through Senha plus Senha_Auxiliar.
                                    usuario.Flag = _senha2.Length != _dt0.Rows[0]["Senha"].ToString().Length;
                                    break;
                                }
                                else
                                {
                                    usuario.Flag = false;
                                    break;
                                }
                            }
                            break;
                        }
                        else
                        {
                            if (_senha2.EndsWith("-"))
                            {
                                _senha2 = _senha2.Substring(0, _senha2.Length - 1);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // SenhaOk is cleared while the row is copied and set only here, so it is true exactly
            // when a row was found.
            usuario.SenhaOk = senOk;
            return senOk;
        }
    }
}
