using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Garlavel
{

	/// <summary>
	/// Classe para escrever em arquivos INI
	/// </summary>
	public class IniUtil
	{

		/// <summary>
		/// Atual is only a holder, and this class never assigns it.
		/// </summary>
		private static IniUtil fAtual;
		[DllImport("kernel32.dll", PreserveSig = true)]
		private static extern int WritePrivateProfileString(string applicationName, string keyName, string StrValue, string FileName);
		[DllImport("kernel32.dll", PreserveSig = true)]
		private static extern int GetPrivateProfileString(string applicationName, string keyName, string DefaultValue, StringBuilder returnString, int nSize, string fileName);

		public static IniUtil Atual {
			get { return fAtual; }
			set { fAtual = value; }
		}

		private string fBaseName;

		/// <summary>
		/// Iniciliza a classe de gravação, apontando para o diretório comum, na raiz da unidade mais compatível do windows
		/// </summary>
		public IniUtil() : this("Garlavel.ini")
		{

		}
		/// <summary>
		/// Iniciliza a classe de gravação no caminho Drive:\Temp\[baseName]
		/// </summary>
		/// <param name="baseName">Nome do arquivo INI</param>
		public IniUtil(string baseName)
		{
			this.fBaseName = baseName;
		}

		/// <summary>
		/// Recebe o caminho do arquivo, que é aberto
		/// </summary>
		private string getArquivo()
		{
			// The file is in "Temp" at the root of the temp path's drive, not in the temp folder
			// itself. For example, "C:\Windows\Temp\" gives "C:\Temp\Garlavel.ini".
			string arquivo = Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "Temp");
			arquivo = Path.Combine(arquivo, fBaseName);
			return arquivo;
		}

		/// <summary>
		/// Escreve o valor de uma área chave no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void WriteProfile(string applicationName, string keyName, string value)
		{
			string arquivo = getArquivo();
			// The result is ignored, so a failed write is silent. Per the Win32 API, a null value
			// deletes the key and a null keyName deletes the section.
			WritePrivateProfileString(applicationName, keyName, value, arquivo);
		}

		/// <summary>
		/// Deve ler o valor de uma área chave no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será lida</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="defaultValue">Valor padrão, caso não seja encontrado a área chave, ou ocorra algum problema</param>
		public string ReadString(string applicationName, string keyName, string defaultValue)
		{
			string arquivo = getArquivo();
			StringBuilder temp = new StringBuilder(255);
			// Values longer than 254 chars are truncated. i is the number of chars copied, without
			// the terminator.
			int i = GetPrivateProfileString(applicationName, keyName, defaultValue, temp, 255, arquivo);

			// A missing key copies defaultValue anyway, while an empty stored value returns 0.
			// Both cases end up as defaultValue.
			if ((i == 0)) {
				return defaultValue;
			} else {
				return temp.ToString().Substring(0, i);
			}
		}

		/// <summary>
		/// Escreve o valor de uma área chave no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void WriteProfile(string applicationName, string keyName, System.DateTime value)
		{
			// In a custom format, "/" is replaced by the current culture's date separator, so the
			// text stored depends on the machine's culture.
			WriteProfile(applicationName, keyName, value.ToString("dd/MM/yyyy"));
		}

		/// <summary>
		/// Escreve o valor decimal no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void Write(string applicationName, string keyName, decimal value)
		{
			// Decimal and bool use current-culture ToString, so 1.5 may be stored as "1,5" and
			// true as "True". ReadSinNao accepts "True" as well as "SIM".
			WriteProfile(applicationName, keyName, value.ToString());
		}

		/// <summary>
		/// Escreve o valor inteiro no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void Write(string applicationName, string keyName, int value)
		{
			WriteProfile(applicationName, keyName, value.ToString());
		}

		/// <summary>
		/// Escreve o valor logico no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void Write(string applicationName, string keyName, bool value)
		{
			WriteProfile(applicationName, keyName, value.ToString());
		}

		/// <summary>
		/// Escreve o valor também String no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void Write(string applicationName, string keyName, string value)
		{
			WriteProfile(applicationName, keyName, value);
		}

		/// <summary>
		/// Lê o valor Logico (impresso SIM ou NAO) do arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será lida</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		public bool ReadSinNao(string applicationName, string keyName)
		{
			string returnString = ReadString(applicationName, keyName, "NAO");

			// The comparison is trimmed and case-insensitive. A missing key or any other text
			// gives false.
			return string.Compare(returnString.Trim(), "sim", true) == 0 || string.Compare( returnString.Trim(), "true", true) == 0;
		}

		/// <summary>
		/// Escreve o valor também Logico (impresso SIM ou NAO) no arquivo INI
		/// </summary>
		/// <param name="applicationName">Área que será escrita</param>
		/// <param name="keyName">Nome da chave que será procurada</param>
		/// <param name="value">Valor que será escrito</param>
		public void WriteSinNao(string applicationName, string keyName, bool value)
		{
			string retornoString = value ? "SIM" : "NAO";
			WriteProfile(applicationName, keyName, retornoString);
		}

		/// <summary>
		/// Retorna o valor String da área e chave informadas
		/// </summary>
		public string ReadString(string applicationName, string keyName)
		{
			return ReadString(applicationName, keyName, string.Empty);
		}

		/// <summary>
		/// Le um valor genérico do INI, com casting para o tipo desejado
		/// </summary>
		public T Read<T>(string applicationName, string keyName, T defaultValue)
		{
			string texto = ReadString(applicationName, keyName, "");
			// Empty text becomes null. Convert.ChangeType of null to a value type throws, so the
			// catch returns defaultValue. Unparseable text also returns defaultValue, and parsing
			// uses the current culture.
			if ((string.IsNullOrEmpty(texto))) {
				texto = null;
			}
			T retorno = defaultValue;
			try {
				Type t = typeof(T);
				Type u = System.Nullable.GetUnderlyingType(t);
				if ((u != null)) {
					retorno = (T)(Convert.ChangeType( texto, u) ?? defaultValue );
				} else {
					retorno = (T)(Convert.ChangeType(texto, t));
				}
			} catch (Exception) {

			}
			return retorno;
		}

		/// <summary>
		/// Le um valor genérico do INI, com casting para o tipo desejado
		/// </summary>
		public T Read<T>(string applicationName, string keyName)
		{
			return Read(applicationName, keyName, default(T));
		}


		/// <summary>
		/// Recebe o último usuário gravado no INI atual
		/// </summary>
		public int BuscarUltimoUsuario()
		{
			StringBuilder temp = new StringBuilder(11);
			string arquivo = getArquivo();
			// The section name must match the writer's "Operação" exactly. The 11-char buffer
			// holds up to 10 chars.
			GetPrivateProfileString("Operação", "Usuario", "-1", temp, 11, arquivo);

			int retorno = -1;
			// A missing key gives -1 from the default text. Text that does not parse gives 0,
			// because TryParse resets retorno on failure.
			int.TryParse( temp.ToString(), out retorno);
			return retorno;
		}
	}
}
