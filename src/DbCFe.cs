/*
 * Registers six table definitions for the updater. Before tables are created or updated, it checks
 * each one's first simple-key property. If that key is marked auto-increment but the existing
 * column is not, the column is dropped together with its constraints. The table then lacks that
 * column, so the update step adds it again when the field is persisted.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Garlavel
{
	public class DbCFe : DbAtualizador
    {
		public DbCFe(DbSql dbSql) : base(dbSql)
		{
		}

		protected override void OnAtualizar()
		{
            this.Add(new Tabela_CFe_PDV());
            this.Add(new Tabela_CFe_Config());
            this.Add(new Tabela_CFe_Tentativa());
            this.Add(new Tabela_CFe_Alerta());
            this.Add(new Tabela_CFe_Nota());
			this.Add(new Tabela_Sped_Contabilista());
		}

		/// <summary>
		/// Only the first property carrying a simple-key attribute is considered; if it is not
		/// auto-increment, the table is left alone.
		/// </summary>
		protected override void OnAntesAtualizar()
		{
			foreach (DbTabelaDef tabela in this.Tabelas)
			{
                PropertyInfo chave = null;
                foreach (PropertyInfo info in tabela.Infos)
                {
                    if (DbChaveSimplesAttribute.IsDefined(info))
                    {
                        DbChaveSimplesAttribute chaveAttribute = info.GetCustomAttributes(typeof(DbChaveSimplesAttribute), true).FirstOrDefault() as DbChaveSimplesAttribute;
                        if (chaveAttribute == null || !chaveAttribute.AutoIncrement)
                            break;
                        chave = info;
                        break;
                    }
                }
				if (chave != null)
				{
					using (DataTable schema = this.CurrentSql.GetSchema(tabela.GetNome()))
					{
						// Constraints on the column are dropped first, since a column still bound
						// to a key constraint cannot be dropped.
						if (schema.Columns.Contains(chave.Name) && !schema.Columns[chave.Name].AutoIncrement)
						{
							String[] indices = this.CurrentSql.GetListaIndices(tabela.GetNome(), chave.Name);
							for (int i = 0; i < indices.Length; ++i)
							{
								this.CurrentSql.ExecuteNonQuery(String.Format("ALTER TABLE {0} DROP CONSTRAINT {1}", tabela.GetNome(), indices[i]));
							}
							this.CurrentSql.ExecuteNonQuery(String.Format("ALTER TABLE {0} DROP COLUMN {1}", tabela.GetNome(), chave.Name));
						}
					}

				}
			}
		}
	}
}
