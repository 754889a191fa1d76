/*
 * Checks and records per-employee permission flags and ordering values in TABELA_HABILITA, and
 * authenticates employees against TABELA_FUN, with a master-password path for employee code -1.
 * The query methods each open and dispose their own DbSql built from Config, while the static
 * PermissoesV6 runs on a connection the caller owns. Permission and order lookups may insert or
 * overwrite the row for a code and employee, so a read can also write. Both login methods retry
 * after stripping a trailing "-" from the password and report in FuncionarioInfo which attempt
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Data;

namespace Garlavel
{
    public class DbSeguranca
    {
        /// <summary>
        /// Connection settings passed to every DbSql the instance methods create; null when the
        /// parameterless constructor is used.
        /// </summary>
        public DbConfig Config { get; set; }

        public DbSeguranca() : this(null)
        {

        }

        public DbSeguranca(DbConfig config)
        {
            this.Config = config;
        }

        /// <summary>
        /// Employee -1 skips the lookup and is always allowed. Otherwise HABILITADO is read on the
        /// caller's connection; when nothing or DBNull comes back, a row is inserted with
        /// defaultValue and that value is used. With escrita set, HABILITADO is overwritten with
        /// defaultValue and the method returns false, so the new value travels in defaultValue.
        /// Example: no row, defaultValue true, escrita false inserts an enabled row and returns
        /// true.
        /// </summary>
        public static bool PermissoesV6(DbSql dbSql, int codigo, int idFuncionario, bool escrita = false, bool defaultValue = false)
        {
            if (idFuncionario == -1)
            {
                return true;
            }

            bool resultado = false;

            string sql = string.Format("SELECT HABILITADO FROM TABELA_HABILITA WHERE CODIGO = {0} AND FUNCIONARIO = {1}", codigo, idFuncionario);

            object scalar = dbSql.ExecuteScalar(sql);

            if (scalar == null || scalar == DBNull.Value)
            {
                sql = string.Format("INSERT INTO TABELA_HABILITA (CODIGO, FUNCIONARIO, HABILITADO) VALUES ({0}, {1}, {2})", codigo, idFuncionario, dbSql.Con_Boolean(defaultValue));

                dbSql.ExecuteNonQuery(sql);

                scalar = defaultValue;
            }

            if (escrita)
            {
                sql = string.Format("UPDATE TABELA_HABILITA SET HABILITADO = {0} WHERE CODIGO = {1} AND FUNCIONARIO = {2}", dbSql.Con_Boolean(defaultValue), codigo, idFuncionario);

                dbSql.ExecuteNonQuery(sql);
            }
            else
            {
                // The unboxing cast needs HABILITADO to arrive as a bool; any other boxed type
                // throws InvalidCastException.
                resultado = (bool)scalar;
            }

            return resultado;
        }

        /// <summary>
        /// Same flow as the static overload, but on a DbSql opened from Config and disposed before
        /// returning.
        /// </summary>
        public bool PermissoesV6(int codigo, int idFuncionario, bool escrita = false, bool defaultValue = false)
        {
            if (idFuncionario == -1)
            {
                return true;
            }

            bool resultado = false;

            using (DbSql dbSql = new DbSql(Config))
            {
                string sql = string.Format("SELECT HABILITADO FROM TABELA_HABILITA WHERE CODIGO = {0} AND FUNCIONARIO = {1}", codigo, idFuncionario);

                object scalar = dbSql.ExecuteScalar(sql);

                if (scalar == null || scalar == DBNull.Value)
                {
                    sql = string.Format("INSERT INTO TABELA_HABILITA (CODIGO, FUNCIONARIO, HABILITADO) VALUES ({0}, {1}, {2})", codigo, idFuncionario, dbSql.Con_Boolean(defaultValue));

                    dbSql.ExecuteNonQuery(sql);

                    scalar = defaultValue;
                }

                if (escrita)
                {
                    sql = string.Format("UPDATE TABELA_HABILITA SET HABILITADO = {0} WHERE CODIGO = {1} AND FUNCIONARIO = {2}", dbSql.Con_Boolean(defaultValue), codigo, idFuncionario);

                    dbSql.ExecuteNonQuery(sql);
                }
                else
                {
                    resultado = (bool)scalar;
                }
            }

            return resultado;
        }

        /// <summary>
        /// Reads or writes ORDEM for a code and employee, falling back to DEFAULT. Employee -1 and
        /// an unsuccessful query both return DEFAULT. A read with no row returns DEFAULT without
        /// inserting. A write updates an existing row or inserts a new one, and in both cases
        /// stores and returns DEFAULT.
        /// </summary>
        public int Ordenacao(int Codigo, int Funcionario, bool Escrita = false, int DEFAULT = 0)
        {
            string SQL = "";
            int retorno = 0;
            retorno = DEFAULT;

            if (Funcionario != -1)
            {
                using (var dbSql = new DbSql(Config))
                {
                    SQL = String.Format("SELECT ORDEM FROM TABELA_HABILITA WHERE CODIGO = {0} AND FUNCIONARIO = {1}", Codigo, Funcionario);

                    var rItem = dbSql.FillResult(SQL);

                    if (rItem.Sucesso)
                    {
                        if (rItem.Dados.Rows.Count > 0)
                        {
                            if (Escrita == true)
                            {
                                SQL = String.Format("UPDATE TABELA_HABILITA SET ORDEM = {0} WHERE CODIGO = {1} AND FUNCIONARIO = {2}", DEFAULT, Codigo, Funcionario);

                                dbSql.ExecuteNonQuery(SQL);

                                retorno = DEFAULT;
                            }
                            else
                            {
                                if (rItem.Dados.Rows[0].IsNull("ORDEM"))
                                {
                                    // Only the in-memory row changes, so a null ORDEM reads as
                                    // DEFAULT without being saved.
                                    rItem.Dados.Rows[0]["ORDEM"] = DEFAULT;
                                }

                                retorno = Convert.ToInt32(rItem.Dados.Rows[0]["ORDEM"]);
                            }
                        }
                        else
                        {
                            if (Escrita == true)
                            {
                                SQL = String.Format("INSERT INTO TABELA_HABILITA (CODIGO, FUNCIONARIO, ORDEM) VALUES ({0}, {1}, {2})", Codigo, Funcionario, DEFAULT);

                                dbSql.ExecuteNonQuery(SQL);
                            }
                        }
                    }
                }
            }

            return retorno;
        }

        /// <summary>
        /// Returns, as strings, the code of each business unit the user may access for the given
        /// tipo.
        /// </summary>
        public string[] ConsultaUnidadesComAcesso(int usuario, int tipo)
        {
            var retorno = new List<string>();

            using (var dbSql = new DbSql(Config))
            {
                string SQL = "SELECT Codigo FROM Tabela_Unidade_Negocio";

                using (DataTable dtUnidade = dbSql.Fill(SQL))
                {
                    foreach (DataRow dr in dtUnidade.Rows)
                    {
                        // The permission code is the unit code plus 7000000 plus 10000 per tipo,
                        // so unit 5 with tipo 2 checks 7020005. With defaultValue true, a unit
                        // that has no stored row is inserted as enabled and included. Each check
                        // opens its own connection while this one stays open.
                        if (PermissoesV6(dr.Field<int>("Codigo") + 7000000 + (10000 * tipo), usuario, false, true))
                        {
                            retorno.Add(dr["Codigo"].ToString());
                        }
                    }
                }
            }
            return retorno.ToArray();
        }

        #region LogarFls (Versao 6.7)
        /// <summary>
        /// Authenticates the employee whose encrypted password is in usuario, filling usuario in
        /// place and returning whether a match was found. The decrypted password must equal Senha
        /// or Senha + Senha_Auxiliar. The employee must hold one of the four roles and have Loja -1
        /// or a Loja listed in Tabela_Config.Minha_UN. A positive usuario.Codigo limits the search
        /// to that employee; zero accepts any match and takes the first row's Codigo.
        /// </summary>
        public bool Logar(FuncionarioInfo usuario)
        {
            string SenhaUsuario = CriptografiaUtil.Descriptografar(usuario.Senha);

            bool isSenhaOk = false;

            using (var dbSql = new DbSql(Config))
            {
                object objSenha = dbSql.ExecuteScalar("SELECT Senha FROM Tabela_Config");

                if (objSenha != null)
                {
                    CriptografiaUtil.Descriptografar(objSenha.ToString());
                }

                // There are at most two attempts. The second runs only when the first finds
                // nothing and the password ends with "-", which is stripped once. For example,
                // "abc-" fails and then "abc" is tried with Chave 2.
                for (int Chave = 1; Chave <= 2; ++Chave)
                {
                    string SQL = String.Format("SELECT Codigo, Nome, Gerente, Vendedor, Senha FROM TABELA_FUN \r\n" +
                    "WHERE (Senha = '{0}' OR (Senha + Senha_Auxiliar) = '{0}') \r\n" +
                    "AND (Gerente = {1} OR Vendedor = {1} OR Operador = {1} OR Administrativo = {1}) AND (Loja = -1 OR Loja IN(SELECT Minha_UN FROM Tabela_Config))",
                        (SenhaUsuario ?? string.Empty).Replace("'", "''"), dbSql.Con_Boolean(true));
                    if (usuario.Codigo > 0)
                    {
                        SQL += String.Format(" AND Codigo = {0}", usuario.Codigo);
                    }

                    using (DataTable dtFuncionario = dbSql.Fill(SQL))
                    {

                        if (dtFuncionario.Rows.Count > 0)
                        {
                            // Only the first row counts: each branch breaks after one pass, and
                            // every field is read from Rows[0].
                            foreach (DataRow dr in dtFuncionario.Rows)
                            {
                                isSenhaOk = true;
                                if (usuario.Codigo == 0)
                                {
                                    usuario.Codigo = dtFuncionario.Rows[0].Field<int?>("Codigo") ?? 0;
                                }

                                // Cleared here; the final value comes from isSenhaOk after the
                                // loop.
                                usuario.SenhaOk = false;
                                usuario.Nome = dtFuncionario.Rows[0]["Nome"].ToString();
                                usuario.Gerencia = dtFuncionario.Rows[0].Field<bool?>("Gerente") ?? false;
                                usuario.Vendedor = dtFuncionario.Rows[0].Field<bool?>("Vendedor") ?? false;
                                // Menos is true when the unmodified password matched on the first
                                // attempt, and false when the stripped password matched on the
                                // second.
                                usuario.Menos = Chave == 1 ? true : false;

                                if (usuario.Menos == false)
                                {
                                    // On a second-attempt match, Flag is set when the password
                                    // length differs from the stored Senha length, for example
                                    // when the password only equals Senha + Senha_Auxiliar.
                                    usuario.Flag = !(SenhaUsuario.Length == dtFuncionario.Rows[0]["Senha"].ToString().Length);
                                    break;
                                }
                                else
                                {
                                    usuario.Flag = false;
                                    break;
                                }
                            }
                            // A match ends the attempt loop, so a later Chave is never tried.
                            break;
                        }
                        else if (SenhaUsuario.EndsWith("-"))
                        {
                            SenhaUsuario = SenhaUsuario.Substring(0, SenhaUsuario.Length - 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            usuario.SenhaOk = isSenhaOk;

            return isSenhaOk;
        }

        #endregion

        /// <summary>
        /// Checks a plain password for a manager or administrative employee and returns a new
        /// FuncionarioInfo. When nothing matches, SenhaOk is false and the fields stay empty. Code
        /// -1 is checked only against the master password and yields a synthetic MESTRE user with
        /// both roles. A positive code limits the search to that employee; any other value accepts
        /// every match and reports the first row.
        /// </summary>
        public FuncionarioInfo ValidarSenhaFuncionario(int codigo, string senha)
        {
            string senhaUsuario = senha;

            var retorno = new FuncionarioInfo();
            retorno.SenhaOk = false;
            retorno.Codigo = 0;
            retorno.Nome = "";
            retorno.Gerencia = false;
            retorno.Vendedor = false;
            retorno.Menos = false;

            if (codigo == -1)
            {
                if (ValidarMestre(senhaUsuario))
                {
                    retorno.SenhaOk = true;
                    retorno.Codigo = -1;
                    retorno.Nome = "MESTRE";
                    retorno.Gerencia = true;
                    retorno.Vendedor = true;
                }
            }
            else
            {
                int chave = 0; // 0 - Primeira chave, 1 - Segunda Chave, 2 - Sair do while.
                using (var dbSql = new DbSql(Config))
                {
                    // Unlike Logar, this loop continues while the password still ends with "-".
                    // For "x--" it tries "x--", then "x-", then "x", and stops at the first match
                    // or when no "-" remains.
                    while (chave < 2)
                    {
                        string sql = "";

                        sql += "SELECT * FROM TABELA_FUN WHERE ";
                        // The password is encrypted before comparison, with single quotes doubled
                        // for the SQL literal; the same value is matched against SENHA and against
                        // SENHA + SENHA_AUXILIAR.
                        sql += "(SENHA = '" + (CriptografiaUtil.Criptografar(senhaUsuario) ?? string.Empty).Replace("'", "''") + "' OR ";
                        sql += "SENHA + SENHA_AUXILIAR = '" + (CriptografiaUtil.Criptografar(senhaUsuario) ?? string.Empty).Replace("'", "''") + "') ";
                        sql += " AND (GERENTE = " + dbSql.Con_Boolean(true) + " OR ADMINISTRATIVO = " + dbSql.Con_Boolean(true) + ")";

                        if (codigo > 0)
                        {
                            sql += " AND CODIGO = " + codigo;
                        }

                        DataTable rsFuncionario = dbSql.Fill(sql);

                        if (rsFuncionario != null && rsFuncionario.Rows.Count > 0)
                        {
                            retorno.SenhaOk = true;
                            retorno.Codigo = Convert.ToInt32(rsFuncionario.Rows[0]["Codigo"]);
                            retorno.Nome = rsFuncionario.Rows[0]["Nome"].ToString();
                            retorno.Gerencia = Convert.ToBoolean(rsFuncionario.Rows[0]["Gerente"]);
                            retorno.Vendedor = Convert.ToBoolean(rsFuncionario.Rows[0]["Vendedor"]);
                            // Menos is true only when the match came after at least one "-" was
                            // stripped, whereas in Logar the first attempt sets it.
                            retorno.Menos = chave == 1 ? true : false;

                            if (retorno.Menos == false)
                            {
                                // On a first-attempt match, Flag is set when the plain password
                                // length differs from the stored SENHA length.
                                retorno.Flag = !(senhaUsuario.Length == rsFuncionario.Rows[0]["Senha"].ToString().Length);
                            }
                            else
                            {
                                retorno.Flag = false;
                            }

                            chave = 2;
                        }
                        else
                        {
                            if (senhaUsuario.EndsWith("-"))
                            {
                                senhaUsuario = senhaUsuario.Substring(0, senhaUsuario.Length - 1);
                                chave = 1;
                            }
                            else
                            {
                                chave = 2;
                            }
                        }
                    }
                }
            }

            return retorno;
        }

        /// <summary>
        /// Reads the stored master value from tabela_config on a DbSql built without a config.
        /// Returns an empty string when no value or DBNull comes back.
        /// </summary>
        private static string DevolverMestre()
        {
            using (var dbSql = new DbSql())
            {
                object Senha = dbSql.ExecuteScalar("Select senha from tabela_config");

                if (Senha != null && Senha != DBNull.Value)
                {
                    return Senha.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The day password from StringUtil.SenhaDia is accepted before the null or empty check.
        /// Otherwise the encrypted candidate must equal the stored master value, with both sides
        /// upper-cased so case is ignored.
        /// </summary>
        public static bool ValidarMestre(string senha)
        {
            if (senha == StringUtil.SenhaDia)
            {
                return true;
            }

            if (string.IsNullOrEmpty(senha))
            {
                return false;
            }

            return DevolverMestre().ToUpper() == CriptografiaUtil.Criptografar(senha).ToUpper();
        }
    }
}
