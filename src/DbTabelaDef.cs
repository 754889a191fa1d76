/*
 * Maps a subclass to a database table by reflection. Each public instance property declared on the
 * subclass itself becomes a DbCampo, carrying its key kind, size and whether it is persisted.
 * Those fields drive both directions. Loading builds SELECT text from the class name plus a
 * caller-given filter or ordering, then copies matching columns into writable properties,
 * converting types. Saving turns the persisted values into named parameters and picks INSERT or
 * UPDATE from the key value; a table with no key decides by Unico and the current row count. Every
 * statement runs through the DbSql the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Garlavel
{
    /// <summary>
    /// Base das classes Tabela_*: a tabela tem o nome da classe e uma coluna por propriedade
    /// pública, na ordem em que foram declaradas.
    /// </summary>
    public abstract class DbTabelaDef
    {
        /// <summary>
        /// Uma tabela única guarda uma só linha.
        /// </summary>
        public virtual bool Unico()
        {
            return false;
        }

        /// <summary>
        /// DeclaredOnly on the runtime type means properties of DbTabelaDef (Infos and Campos among
        /// them) and of any intermediate base class are never treated as columns. Only the concrete
        /// subclass's own properties count.
        /// </summary>
        public IEnumerable<PropertyInfo> Infos
        {
            get { return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly); }
        }

        /// <summary>
        /// Lazily evaluated: each enumeration re-reads the attributes and builds fresh DbCampo
        /// objects. Gravar enumerates it more than once, so changes to a DbCampo do not carry over
        /// between passes.
        /// </summary>
        public IEnumerable<DbCampo> Campos
        {
            get
            {
                foreach (PropertyInfo info in Infos)
                {
                    // When a property has both key attributes, the simple one wins for both Chave
                    // and Autocontador.
                    DbChaveSimplesAttribute simples = (DbChaveSimplesAttribute)Attribute.GetCustomAttribute(info, typeof(DbChaveSimplesAttribute));
                    DbChaveCalculadaAttribute calculada = (DbChaveCalculadaAttribute)Attribute.GetCustomAttribute(info, typeof(DbChaveCalculadaAttribute));
                    yield return new DbCampo()
                    {
                        Nome = info.Name,
                        Info = info,
                        Tipo = info.PropertyType,
                        Tamanho = DbTamanhoAttribute.GetTamanho(info),
                        Chave = simples != null ? DbCampoChaves.Simples : calculada != null ? DbCampoChaves.Calculada : DbCampoChaves.Nenhuma,
                        Autocontador = simples != null ? simples.AutoIncrement : calculada != null && calculada.AutoIncrement,
                        Persistir = !DbNaoPersistirAttribute.IsDefined(info)
                    };
                }
            }
        }

        public string GetNome()
        {
            return GetType().Name;
        }

        public override string ToString()
        {
            return GetNome();
        }

        #region Carregar

        /// <summary>
        /// Sem linha que atenda o filtro, o objeto fica como estava.
        /// </summary>
        public bool Carregar(DbSql sql, string where)
        {
            // The filter text is placed into the statement exactly as given, so it must be a valid
            // SQL condition for this table.
            return carregar(sql.Fill(string.Format("SELECT * FROM {0} WHERE {1}", GetNome(), where)));
        }

        public bool CarregaPrimeiro(DbSql sql)
        {
            // There is no ORDER BY, so which row counts as first is left to the database.
            return carregar(sql.Fill(string.Format("SELECT TOP 1 * FROM {0}", GetNome())));
        }

        /// <summary>
        /// The new T() exists only to read the class name. An empty or null ordem leaves out the
        /// ORDER BY. The rows are fully copied into a list before returning.
        /// </summary>
        public static IEnumerable<T> CarregarTodos<T>(DbSql sql, string ordem) where T : DbTabelaDef, new()
        {
            string script = string.Format("SELECT * FROM {0}", new T().GetNome());
            if (!string.IsNullOrEmpty(ordem))
                script += " ORDER BY " + ordem;
            List<T> lista = new List<T>();
            foreach (DataRow row in sql.Fill(script).Rows)
            {
                T item = new T();
                item.preencher(row);
                lista.Add(item);
            }
            return lista;
        }

        private bool carregar(DataTable table)
        {
            // Only the first row is used; any further matches are ignored, and with none the
            // properties keep their current values.
            if (table.Rows.Count == 0)
                return false;
            preencher(table.Rows[0]);
            return true;
        }

        /// <summary>
        /// Skips read-only properties and columns missing from the result, but does not look at
        /// Persistir. DBNull becomes default(T) for a plain value type (int gives 0) and null for
        /// Nullable&lt;T&gt; or reference types. Anything else is converted to the underlying type:
        /// a decimal column read into an int? property becomes int first.
        /// </summary>
        private void preencher(DataRow row)
        {
            foreach (DbCampo campo in Campos)
            {
                if (!campo.Info.CanWrite || !row.Table.Columns.Contains(campo.Nome))
                    continue;
                object valor = row[campo.Nome];
                Type tipo = Nullable.GetUnderlyingType(campo.Tipo) ?? campo.Tipo;
                if (valor == DBNull.Value)
                    valor = tipo == campo.Tipo && tipo.IsValueType ? Activator.CreateInstance(tipo) : null;
                else
                    valor = Convert.ChangeType(valor, tipo);
                campo.Info.SetValue(this, valor, null);
            }
        }

        #endregion

        #region Gravar

        /// <summary>
        /// Insere quando a chave é 0 e devolve à chave o contador da base; senão atualiza a linha
        /// da chave. Uma tabela única atualiza a sua linha, ou a insere quando não existe.
        /// </summary>
        public void Gravar(DbSql sql)
        {
            // The first property with either key attribute is the key; any later ones are saved as
            // ordinary fields. The key is kept out of the parameters here and added only where
            // each branch needs it.
            DbCampo chave = Campos.FirstOrDefault(item => item.Chave != DbCampoChaves.Nenhuma);
            Dictionary<string, object> parametros = new Dictionary<string, object>();
            foreach (DbCampo campo in Campos)
            {
                if (campo.Persistir && campo.Nome != (chave == null ? null : chave.Nome))
                    parametros[campo.Nome] = getValor(campo);
            }

            bool inserir;
            if (chave != null)
                inserir = Convert.ToInt32(chave.Info.GetValue(this, null)) == 0;
            else
                inserir = !Unico() || sql.ExecuteScalarInt(string.Format("SELECT COUNT(*) FROM {0}", GetNome()), null) == 0;

            if (inserir)
            {
                // A key the database does not generate goes into the INSERT with its current
                // value.
                if (chave != null && !chave.Autocontador)
                    parametros[chave.Nome] = getValor(chave);
                string script = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", GetNome(),
                    string.Join(", ", parametros.Keys), string.Join(", ", parametros.Keys.Select(item => "@" + item)));
                // The value returned by ExecuteInsert is written into the key property. Once it is
                // nonzero, a later Gravar on the same object updates instead of inserting again.
                if (chave != null && chave.Autocontador)
                    chave.Info.SetValue(this, sql.ExecuteInsert(script, parametros), null);
                else
                    sql.ExecuteNonQuery(script, parametros);
            }
            else
            {
                // The SET list is built before the key parameter is added, so the key appears only
                // in the WHERE clause.
                string script = string.Format("UPDATE {0} SET {1}", GetNome(), string.Join(", ", parametros.Keys.Select(item => item + " = @" + item)));
                if (chave != null)
                {
                    script += string.Format(" WHERE {0} = @{0}", chave.Nome);
                    parametros[chave.Nome] = getValor(chave);
                }
                sql.ExecuteNonQuery(script, parametros);
            }
        }

        /// <summary>
        /// O texto fica dentro do seu DbTamanho; a data não informada vai como nula.
        /// </summary>
        private object getValor(DbCampo campo)
        {
            // Truncation example: with Tamanho 10, "ABCDEFGHIJKL" is stored as "ABCDEFGHIJ". A
            // Tamanho of 0 or less means no limit. Ticks 0 is default(DateTime).
            object valor = campo.Info.GetValue(this, null);
            string texto = valor as string;
            if (texto != null && campo.Tamanho > 0 && texto.Length > campo.Tamanho)
                return texto.Substring(0, campo.Tamanho);
            if (valor is DateTime && ((DateTime)valor).Ticks == 0)
                return null;
            return valor;
        }

        #endregion
    }
}
