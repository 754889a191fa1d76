using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Garlavel
{
    /// <summary>
    /// Acesso à base de dados do ERP pela conexão "Garlavel" do App.config. As classes vêm do
    /// provedor que a conexão nomeia; System.Data.SqlClient é o SQL Server, qualquer outro é um
    /// arquivo Access. Cada comando abre e fecha a sua própria conexão.
    /// </summary>
    public class DbSql : IDisposable
    {
        #region Constantes

        private const string CONEXAO = "Garlavel";
        private const string PROVEDOR_SQLSERVER = "System.Data.SqlClient";
        private const string FONTE = "Data Source";

        #endregion

        #region Variaveis

        private DbProviderFactory fFactory;
        private DbConnectionStringBuilder fConexao;
        private Tipos fTipo;

        #endregion

        #region Construtores

        /// <summary>
        /// Base principal. Um arquivo Access de caminho relativo fica na pasta do programa.
        /// </summary>
        public DbSql()
            : this(null)
        {
            if (fTipo == Tipos.Access)
                fConexao[FONTE] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Convert.ToString(fConexao[FONTE]));
        }

        /// <summary>
        /// Outro arquivo Access (CEPs.mdb), aberto com o mesmo provedor da base principal.
        /// </summary>
        public DbSql(string arquivo)
        {
            ConnectionStringSettings config = ConfigurationManager.ConnectionStrings[CONEXAO];
            fFactory = DbProviderFactories.GetFactory(config.ProviderName);
            fTipo = config.ProviderName == PROVEDOR_SQLSERVER ? Tipos.SQLServer : Tipos.Access;
            fConexao = new DbConnectionStringBuilder() { ConnectionString = config.ConnectionString };
            if (arquivo != null)
                fConexao[FONTE] = arquivo;
        }

        #endregion

        #region Propriedades

        public Tipos Tipo
        {
            get { return fTipo; }
        }

        public string DbArquivo
        {
            get { return fTipo == Tipos.Access ? getValor(FONTE) : string.Empty; }
        }

        public string SqlServerName
        {
            get { return getValor(FONTE); }
        }

        public string SqlDatabase
        {
            get { return getValor("Initial Catalog"); }
        }

        public string SqlUserName
        {
            get { return getValor("User ID"); }
        }

        /// <summary>
        /// Unidade de negócio desta loja (Tabela_Config.Minha_UN).
        /// </summary>
        public int IdUnidadeAtual
        {
            get { return ExecuteScalarInt("SELECT TOP 1 Minha_UN FROM Tabela_Config", null); }
        }

        /// <summary>
        /// Situação de pedido cancelado em Nota_Fiscal_Agrupadora_PDV.
        /// </summary>
        public int IntStatusPedido_Cancelado
        {
            get { return 2; }
        }

        #endregion

        #region Comandos

        public DataTable Fill(string sql)
        {
            return Fill(sql, new DataTable());
        }

        /// <summary>
        /// Preenche a tabela do chamador. Um erro na consulta devolve a tabela como estava.
        /// </summary>
        public DataTable Fill(string sql, DataTable table)
        {
            try
            {
                using (DbConnection conexao = abrir())
                using (DbCommand cmd = comando(conexao, sql, null))
                using (DbDataAdapter adapter = fFactory.CreateDataAdapter())
                {
                    adapter.SelectCommand = cmd;
                    adapter.Fill(table);
                }
            }
            catch (DbException)
            {
            }
            return table;
        }

        public object ExecuteScalar(string sql)
        {
            return executar(sql, null, cmd => cmd.ExecuteScalar());
        }

        /// <summary>
        /// Zero quando a consulta não devolve valor.
        /// </summary>
        public int ExecuteScalarInt(string sql, Dictionary<string, object> parametros)
        {
            object valor = executar(sql, parametros, cmd => cmd.ExecuteScalar());
            return valor == null || valor == DBNull.Value ? 0 : Convert.ToInt32(valor);
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null);
        }

        public int ExecuteNonQuery(string sql, Dictionary<string, object> parametros)
        {
            return executar(sql, parametros, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Insere a linha e devolve o contador que a base lhe deu, lido na mesma conexão.
        /// </summary>
        internal int ExecuteInsert(string sql, Dictionary<string, object> parametros)
        {
            return executar(sql, parametros, cmd =>
            {
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                cmd.CommandText = "SELECT @@IDENTITY";
                return Convert.ToInt32(cmd.ExecuteScalar());
            });
        }

        public int NovoID(string tabela, string campo)
        {
            return ExecuteScalarInt(string.Format("SELECT MAX({0}) FROM {1}", campo, tabela), null) + 1;
        }

        public void Excluir(string tabela, string campo, int valor)
        {
            ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE {1} = @valor", tabela, campo), new Dictionary<string, object>() { { "valor", valor } });
        }

        #endregion

        #region Dialeto

        public string Con_Boolean(bool valor)
        {
            if (fTipo == Tipos.SQLServer)
                return valor ? "1" : "0";
            return valor ? "True" : "False";
        }

        /// <summary>
        /// Data em SQL, com as horas e os segundos quando pedidos.
        /// </summary>
        public string Con_DataHora(DateTime data, bool hora, bool segundos)
        {
            string formato = (fTipo == Tipos.SQLServer ? "yyyyMMdd" : "yyyy-MM-dd") + (hora ? (segundos ? " HH:mm:ss" : " HH:mm") : "");
            string texto = data.ToString(formato, CultureInfo.InvariantCulture);
            return fTipo == Tipos.SQLServer ? "'" + texto + "'" : "#" + texto + "#";
        }

        /// <summary>
        /// Tamanho -1 é o texto padrão, -2 o texto longo.
        /// </summary>
        public string GetTypeName(Type tipo, int tamanho)
        {
            tipo = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (tipo == typeof(int))
                return "INT";
            if (tipo == typeof(bool))
                return "BIT";
            if (tipo == typeof(DateTime))
                return "DATETIME";
            if (tamanho == -2)
                return fTipo == Tipos.SQLServer ? "VARCHAR(MAX)" : "MEMO";
            return string.Format("VARCHAR({0})", tamanho > 0 ? tamanho : 255);
        }

        /// <summary>
        /// Chave de contador. No SQL Server a coluna já é a PRIMARY KEY; no Access a tabela ganha a
        /// constraint à parte.
        /// </summary>
        public string GetPrimaryKey(string campo, DbCampoChaves chave, Type tipo, int tamanho)
        {
            if (fTipo == Tipos.SQLServer)
                return string.Format("{0} INT IDENTITY(1,1) NOT NULL PRIMARY KEY", campo);
            return string.Format("{0} COUNTER", campo);
        }

        public void UpdateDatabaseAdicionaCampo(string tabela, string campo, int tamanho, Type tipo, bool autoIncrement, object padrao = null)
        {
            string definicao = autoIncrement ? GetPrimaryKey(campo, DbCampoChaves.Simples, tipo, tamanho) : campo + " " + GetTypeName(tipo, tamanho);
            if (padrao != null)
                definicao += " DEFAULT " + padrao;
            ExecuteNonQuery(string.Format(fTipo == Tipos.SQLServer ? "ALTER TABLE {0} ADD {1}" : "ALTER TABLE {0} ADD COLUMN {1}", tabela, definicao));
        }

        public void UpdateDatabaseAumentaCampoTexto(string tabela, string campo, int tamanho)
        {
            ExecuteNonQuery(string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2}", tabela, campo, GetTypeName(typeof(string), tamanho)));
        }

        #endregion

        #region Estrutura

        public bool TabelaExiste(string tabela)
        {
            return GetSchema(tabela).Columns.Count > 0;
        }

        /// <summary>
        /// Colunas da tabela, com AutoIncrement e MaxLength; sem colunas quando ela não existe.
        /// </summary>
        public DataTable GetSchema(string tabela)
        {
            DataTable schema = new DataTable(tabela);
            try
            {
                using (DbConnection conexao = abrir())
                using (DbCommand cmd = comando(conexao, string.Format("SELECT * FROM {0} WHERE 1 = 0", tabela), null))
                using (DbDataAdapter adapter = fFactory.CreateDataAdapter())
                {
                    adapter.SelectCommand = cmd;
                    adapter.FillSchema(schema, SchemaType.Source);
                }
            }
            catch (DbException)
            {
            }
            schema.TableName = tabela;
            return schema;
        }

        /// <summary>
        /// Índices e constraints que usam a coluna.
        /// </summary>
        public string[] GetListaIndices(string tabela, string campo)
        {
            string colecao = fTipo == Tipos.SQLServer ? "IndexColumns" : "Indexes";
            string nome = fTipo == Tipos.SQLServer ? "constraint_name" : "INDEX_NAME";
            using (DbConnection conexao = abrir())
            using (DataTable indices = conexao.GetSchema(colecao))
            {
                if (!indices.Columns.Contains(nome) || !indices.Columns.Contains("COLUMN_NAME"))
                    return new string[0];
                return indices.AsEnumerable()
                    .Where(row => string.Equals(Convert.ToString(row["TABLE_NAME"]), tabela, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(Convert.ToString(row["COLUMN_NAME"]), campo, StringComparison.OrdinalIgnoreCase))
                    .Select(row => Convert.ToString(row[nome])).Distinct().ToArray();
            }
        }

        #endregion

        #region Objetos

        /// <summary>
        /// Copia as propriedades públicas de mesmo nome; as que o destino não tem ou não pode
        /// gravar ficam de fora.
        /// </summary>
        public void CopiarValores(object origem, object destino)
        {
            foreach (PropertyInfo info in origem.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo alvo = destino.GetType().GetProperty(info.Name, BindingFlags.Public | BindingFlags.Instance);
                if (alvo != null && alvo.CanWrite && info.CanRead && info.GetIndexParameters().Length == 0
                    && alvo.PropertyType.IsAssignableFrom(info.PropertyType))
                {
                    alvo.SetValue(destino, info.GetValue(origem, null), null);
                }
            }
        }

        #endregion

        #region Internos

        private string getValor(string chave)
        {
            object valor;
            return fConexao.TryGetValue(chave, out valor) ? Convert.ToString(valor) : string.Empty;
        }

        private DbConnection abrir()
        {
            DbConnection conexao = fFactory.CreateConnection();
            conexao.ConnectionString = fConexao.ConnectionString;
            conexao.Open();
            return conexao;
        }

        /// <summary>
        /// Os nomes dos parâmetros vêm com e sem "@".
        /// </summary>
        private DbCommand comando(DbConnection conexao, string sql, Dictionary<string, object> parametros)
        {
            DbCommand cmd = conexao.CreateCommand();
            cmd.CommandText = sql;
            if (parametros != null)
            {
                foreach (KeyValuePair<string, object> item in parametros)
                {
                    DbParameter parametro = cmd.CreateParameter();
                    parametro.ParameterName = item.Key.StartsWith("@") ? item.Key : "@" + item.Key;
                    parametro.Value = item.Value ?? DBNull.Value;
                    cmd.Parameters.Add(parametro);
                }
            }
            return cmd;
        }

        private T executar<T>(string sql, Dictionary<string, object> parametros, Func<DbCommand, T> acao)
        {
            using (DbConnection conexao = abrir())
            using (DbCommand cmd = comando(conexao, sql, parametros))
            {
                return acao(cmd);
            }
        }

        #endregion

        public void Dispose()
        {
        }
    }
}
