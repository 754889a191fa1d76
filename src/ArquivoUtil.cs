using System;

using System.IO;
using System.Management;
using System.Text;

namespace Garlavel
{

	/// <summary>
	/// classe para tratar arquivos físicos
	/// </summary>
	public class ArquivoUtil
	{

		#region "Propriedades Públicas"

		/// <summary>
		/// Retorna o tamanho do arquivo, em bytes
		/// </summary>
		public static long GetTamanhoArquivo(string arquivo)
		{
			// FileInfo.Length throws FileNotFoundException when the file is missing, unlike the
			// other members, which catch errors.
			FileInfo fi = new FileInfo(arquivo);
			return fi.Length;
		}

		/// <summary>
		/// Retorna o tamanho do arquivo, formatado
		/// </summary>
		public static string GetTamanhoArquivoFormatado(string arquivo)
		{
			long bytes = GetTamanhoArquivo(arquivo);
			string[] sufixos = {
				" Bytes",
				" KB",
				" MB",
				" GB",
				" TB",
				" PB",
				" EB"
			};
			//Longs run out around EB
			if (bytes == 0L) {
				// The logarithm of zero is negative infinity, so zero must be returned before the
				// Log call.
				return "0" + sufixos[0];
			}
			long absbytes = Math.Abs(bytes);
			// ordem is the power of 1024 at or below the size. For example, 1536 bytes gives
			// log1024 ≈ 1.06, floor 1, so the result is "1.5 KB".
			int ordem = Convert.ToInt32(Math.Floor(Math.Log(absbytes, 1024)));
			double num = Math.Round(absbytes / Math.Pow(1024, ordem), 1);
			return (Math.Sign(bytes) * num) + sufixos[ordem];
		}

		/// <summary>
		/// Deleta fisicamente um arquivo
		/// </summary>
		public static bool Deletar(string arquivo)
		{
			bool ret = true;
			// A missing file counts as deleted and returns true. Only a File.Delete that throws
			// gives false.
			if (ExisteArquivo(arquivo)) {
				try {
					File.Delete(arquivo);
				} catch (Exception) {
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// Verifica se um diretório existe ou não
		/// </summary>
		public static bool ExisteDiretorio(string path)
		{
			bool ret = true;
			try {
				ret = Directory.Exists(path);
			} catch (Exception) {
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Escreve um texto em arquivo saida
		/// </summary>
		public static bool WriteAllText(string arquivo, string conteudo)
		{
			bool ret = true;
			try {
				File.WriteAllText(arquivo, conteudo, Encoding.Default);
			} catch (Exception) {
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Verifica se um arquivo existe
		/// </summary>
		public static bool ExisteArquivo(string arquivo)
		{
			bool ret = true;
			try {
				ret = File.Exists(arquivo);
			} catch (Exception) {
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Move um arquivo do origem para o destino
		/// </summary>
		public static bool Mover(string origemArquivo, string destinoArquivo)
		{
			bool ret = true;
			try {
				File.Move(origemArquivo, destinoArquivo);
			} catch (Exception) {
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Le o conteúdo de um arquivo
		/// </summary>
		public static string[] ReadAllLines(string arquivo)
		{
			string[] ret = null;
			try {
				// Any read failure gives null instead of an exception, so callers must check for
				// null.
				ret = File.ReadAllLines(arquivo, Encoding.Default);
			} catch (Exception) {
				ret = null;
			}
			return ret;
		}

		/// <summary>
		/// Cria um diretório
		/// </summary>
		public static bool CriarDiretorio(string caminho)
		{
			bool ret = false;
			try {
				DirectoryInfo df = System.IO.Directory.CreateDirectory(caminho);
				ret = df.Exists;
			} catch (Exception) {

			}
			return ret;
		}

		private static string fDiretorioWindowsSystem;
		public static string DiretorioWindowsSystem {
			get {
				// The path is cached on first read, and later reads never query the environment
				// again.
				if ((fDiretorioWindowsSystem == null)) {
					fDiretorioWindowsSystem = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
				}
				return fDiretorioWindowsSystem;
			}
		}

		public static void SetAtributoNormal(string vCaminho)
		{
			File.SetAttributes(vCaminho, FileAttributes.Normal);
		}

		public static void SetAtributoHiddenSystem(string vCaminho)
		{
			File.SetAttributes(vCaminho, FileAttributes.Hidden | FileAttributes.System);
		}

		#endregion

	}
}
