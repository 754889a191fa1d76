/*
 * Runs SQL on a remote HTTP endpoint. The statement is encrypted with a fixed key and sent in the
 * query string with a checksum of its characters, and the endpoint replies with XML. Execute only
 * confirms that a well-formed XML document came back, while Fill rebuilds a DataTable from the
 * schema and rows in that reply. Both report failure through their result, false or null, instead
 * of throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml;
using System.Windows.Forms;

namespace Garlavel
{
	public class DbSite
	{
		private const string URL = "http://www.servidor-remoto.example/{0}?COMANDO={1}&CS={2}";
		private const string CRIPTOGRAFIA_CHAVE = "CHAVE_PLACEHOLDER";
		private const string ARQUIVO_ASP_PADRAO = "Garlavel9ws.asp";

		/// <summary>
		/// True means a well-formed XML reply arrived; its content is not examined.
		/// </summary>
		public bool Execute(string sql, string arquivo = ARQUIVO_ASP_PADRAO)
		{
			string url = string.Format(URL, arquivo, CriptografiaUtil.Criptografar(sql, CRIPTOGRAFIA_CHAVE), gerarControlador(sql).ToString());

			bool result = false;
			try
			{
				var doc = new XmlDocument();
				using (XmlReader reader = XmlReader.Create(url, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
				{
					doc.Load(reader);
				}
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Columns come from AttributeType elements, typed by the type attribute of their nested
		/// datatype element, with unknown names mapped to object. Rows come from row elements, and
		/// only values whose column was declared are copied. Any download or parse failure returns
		/// null; a reply with no rows gives an empty table that still has its columns.
		/// </summary>
		public DataTable Fill(string sql, string arquivo = ARQUIVO_ASP_PADRAO)
		{
			string url = string.Format(URL, arquivo, CriptografiaUtil.Criptografar(sql, CRIPTOGRAFIA_CHAVE), gerarControlador(sql).ToString());

			XmlDocument doc = null;
			try
			{
				doc = new XmlDocument();
				using (XmlReader reader = XmlReader.Create(url, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
				{
					doc.Load(reader);
				}
			}
			catch (Exception)
			{
				doc = null;
			}

			DataTable retorno = null;

			if (doc != null)
			{
				System.Data.DataSet ds = new DataSet();
				using (System.IO.TextReader tr = new System.IO.StringReader(doc.InnerXml))
				{
					try
					{
						ds.ReadXml(tr, System.Data.XmlReadMode.InferSchema);
						retorno = new DataTable("Resultado");
						foreach (System.Data.DataRow atributo in ds.Tables["AttributeType"].Rows)
						{
							System.Type tipo = null;
							var tipos = atributo.GetChildRows("AttributeType_datatype");
							if (tipos.Length > 0)
							{
								switch (tipos[0]["type"].ToString().ToLower())
								{
									case "long": { tipo = typeof(long); break; }
									case "double": { tipo = typeof(double); break; }
									case "boolean": { tipo = typeof(bool); break; }
									case "datetime": { tipo = typeof(DateTime); break; }
									case "string": { tipo = typeof(string); break; }
									case "int": { tipo = typeof(int); break; }
									default: { tipo = typeof(object); break; }
								}
							}

							retorno.Columns.Add(atributo["name"].ToString(), tipo);
						}

						if (ds.Tables.Contains("row"))
						{
							foreach (System.Data.DataRow itemDs in ds.Tables["row"].Rows)
							{
								System.Data.DataRow itemRt = retorno.NewRow();
								foreach (DataColumn coluna in itemDs.Table.Columns)
								{
									if (retorno.Columns.Contains(coluna.ColumnName))
									{
										itemRt[coluna.ColumnName] = itemDs[coluna.ColumnName];
									}
								}
								retorno.Rows.Add(itemRt);
							}
						}

					}
					catch (Exception)
					{
						retorno = null;
					}
				}
			}

			return retorno;
		}

		/// <summary>
		/// Builds the checksum sent as CS by summing the SQL's character codes. For example, "AB"
		/// gives 65 + 66 = 131, and an empty string gives 0.
		/// </summary>
		private int gerarControlador(string texto)
		{
			int retorno = 0;

			foreach (char c in texto)
			{
				retorno += Convert.ToInt32(c);
			}

			return retorno;
		}
	}
}
