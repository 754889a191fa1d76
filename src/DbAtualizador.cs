/*
 * Brings a database schema in line with a list of table definitions. Atualizar first runs
 * OnAtualizar, where subclasses register tables with Add, and then OnAntesAtualizar. Next, each
 * registered table is either created with its columns and primary key, or extended with the
 * persisted columns it lacks and wider string columns. OnDepoisAtualizar runs last. The list is
 * created lazily by whichever of LimparTabelas, Add or Tabelas is used first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Garlavel
{
    public class DbAtualizador
    {
        /// <summary>
        /// Connection wrapper used for existence checks, schema reads and every DDL statement.
        /// </summary>
        protected DbSql CurrentSql;
        private List<DbTabelaDef> fTabelas;

        public DbAtualizador(DbSql dbSql)
        {
            this.CurrentSql = dbSql;
        }

        protected virtual void OnAtualizar()
        {
        }

        protected virtual void OnAntesAtualizar()
        {
        }

        protected virtual void OnDepoisAtualizar()
        {
        }

        protected virtual void OnAtualizou()
        {
        }

        /// <summary>
        /// OnAtualizar must run before the loop, because it is where the tables get registered.
        /// Tables stay registered after the call, and Add does not reject duplicates. A table
        /// listed twice is processed twice; the second pass finds it existing and only updates it.
        /// </summary>
        public void Atualizar()
        {
            this.OnAtualizar();
            this.OnAntesAtualizar();
            foreach (DbTabelaDef tabela in this.Tabelas)
            {
                if (!existeTabela(tabela))
                {
                    criaTabela(tabela);
                }
                else
                {
                    atualizaTabela(tabela);
                }
            }

            this.OnDepoisAtualizar();
        }

        protected void LimparTabelas()
        {
            if (fTabelas == null)
                fTabelas = new List<DbTabelaDef>();
            fTabelas.Clear();
        }

        public void Add(DbTabelaDef tabela)
        {
            if (fTabelas == null)
                fTabelas = new List<DbTabelaDef>();
            fTabelas.Add(tabela);
        }

        public IEnumerable<DbTabelaDef> Tabelas
        {
            get
            {
                if(fTabelas == null)
                    fTabelas = new List<DbTabelaDef>();
                return fTabelas;
            }
        }

        private bool existeTabela(DbTabelaDef tabela)
        {
            return this.CurrentSql.TabelaExiste(tabela.GetNome());
        }

        /// <summary>
        /// Key fields are emitted whether or not they are persisted. Other fields are emitted only
        /// when Persistir is set. If several fields are keys, campoChave ends as the last one, so
        /// the primary key constraint covers a single column.
        /// </summary>
        private void criaTabela(DbTabelaDef tabela)
        {
            List<string> listaCampos = new List<string>();
            DbCampo campoChave = null;
            foreach (DbCampo campo in tabela.Campos)
            {
                if (campo.Chave == DbCampoChaves.Simples && campo.Autocontador)
                {
                    campoChave = campo;
                    listaCampos.Add(this.CurrentSql.GetPrimaryKey(campo.Nome, DbCampoChaves.Simples, campo.Tipo, campo.Tamanho));
                    continue;
                }
                if (campo.Chave == DbCampoChaves.Simples || campo.Chave == DbCampoChaves.Calculada)
                {
                    campoChave = campo;
                    listaCampos.Add(String.Format("{0} {1} NOT NULL", campo.Nome, this.CurrentSql.GetTypeName(campo.Tipo, campo.Tamanho)));
                    continue;
                }
                
                if (campo.Persistir)
                {
                    listaCampos.Add(String.Format("{0} {1}", campo.Nome, this.CurrentSql.GetTypeName(campo.Tipo, campo.Tamanho)));
                }
            }
            // Without an attribute name, the constraint name is derived from the table text. For
            // example, "CFe_Nota" gives "Id_Nota" (segment after the first underscore). "Clientes"
            // with key "Codigo" gives "Id_Codigo".
            if (campoChave != null)
            {
                string constraintName = null;
                if (DbChaveSimplesAttribute.IsDefined(campoChave.Info))
                {
                    constraintName = (campoChave.Info.GetCustomAttributes(typeof(DbChaveSimplesAttribute), false)[0] as DbChaveSimplesAttribute).Name;
                }
                else if (DbChaveCalculadaAttribute.IsDefined(campoChave.Info))
                {
                    constraintName = (campoChave.Info.GetCustomAttributes(typeof(DbChaveCalculadaAttribute), false)[0] as DbChaveCalculadaAttribute).Name;
                }
                if(String.IsNullOrEmpty(constraintName))
                {
                    constraintName = tabela.ToString();
                    if(constraintName.Contains("_"))
                        constraintName = String.Format("Id_{0}", constraintName.Split('_')[1]);
                    else
                        constraintName = String.Format("Id_{0}", campoChave.Nome);
                }
                // On SQL Server, no separate constraint is added when any column definition
                // already contains IDENTITY. Other database types always get the constraint.
                if (this.CurrentSql.Tipo == Tipos.SQLServer)
                {
                    if(!listaCampos.Any(item => item.Contains("IDENTITY")))
                        listaCampos.Add(string.Format("CONSTRAINT {0} PRIMARY KEY ({1})", constraintName, campoChave.Nome));               
                }
                else
                    listaCampos.Add(String.Format("CONSTRAINT {0} PRIMARY KEY ({1})", constraintName, campoChave.Nome));
            }
            // Produces "CREATE TABLE name (col1, col2, ..., CONSTRAINT ...)".
            string criaBanco = String.Format("CREATE TABLE {0} ({1})", tabela.ToString(), string.Join(", ", listaCampos.ToArray()));
            this.CurrentSql.ExecuteNonQuery(criaBanco);
        }

        /// <summary>
        /// Columns are only added or widened, never dropped or narrowed. A missing persisted column
        /// is added. A persisted string column is widened when its defined size exceeds the schema
        /// MaxLength: for example, 100 against 60 widens it, while 40 against 60 leaves it
        /// unchanged.
        /// </summary>
        private void atualizaTabela(DbTabelaDef tabela)
        {
                using (DataTable tableSchema = this.CurrentSql.GetSchema(tabela.GetNome()))
                {
                    foreach (DbCampo campo in tabela.Campos)
                    {
                        if (campo.Persistir)
                        {
                            if (!tableSchema.Columns.Contains(campo.Nome))
                            {
                                this.CurrentSql.UpdateDatabaseAdicionaCampo(tabela.GetNome(), campo.Nome, campo.Tamanho, campo.Tipo, campo.Autocontador, null);
                            }
                            else if (tableSchema.Columns.Contains(campo.Nome) && campo.Tipo == typeof(string)
                             && campo.Tamanho > tableSchema.Columns[campo.Nome].MaxLength)
                            {
                                this.CurrentSql.UpdateDatabaseAumentaCampoTexto(tableSchema.TableName, campo.Nome, campo.Tamanho);
                            }
                        }
                    }
                }
        }
    }
}
