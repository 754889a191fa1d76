using System;
using System.Linq;

namespace Garlavel
{
	/// <summary>
	/// Classe com funções de criptografia, utilizadas pelo projeto
	/// </summary>
	public class CriptografiaUtil
	{
		#region "Funções Privadas"

		private static Func<string, char> kr;

		private static Func<string, char> ks;

		#endregion

		#region "Funções Publicas"
		/// <summary>
		/// Criptografar
		/// </summary>
		public static string Criptografar(string texto, string chave)
		{
			return Criptografar(texto, chave, true);
		}
		/// <summary>
		/// Criptografar
		/// </summary>
		public static string Criptografar(string texto)
		{
			return Criptografar(texto, true);
		}

		/// <summary>
		/// Descriptografar
		/// </summary>
		public static string Descriptografar(string texto, string chave)
		{
			return Criptografar(texto, chave, false);
		}
		/// <summary>
		/// Descriptografar
		/// </summary>
		public static string Descriptografar(string texto)
		{
			return Criptografar(texto, false);
		}

        #endregion

        #region "Funções Privadas"

        /// <summary>
        /// Criptografa ou Descriptografa o texto, sem uso de senha
        /// </summary>
        private static string Criptografar(string texto, bool criptografar)
		{
			if (string.IsNullOrEmpty(texto)) {
				return texto;
			}
			//converto o texto em um array de caracteres
			char[] carr = texto.ToCharArray();

			char nc = '\0';
			// Even indexes (0, 2, …) shift by 3 and odd indexes shift by 17. Decryption subtracts
			// the same amounts. For example, "AB" becomes "DS". Convert.ToChar throws
			// OverflowException when a result falls outside 0–65535.
			for ( int i = 0; i < carr.Length; i++) {
				//Caso a posição seja impar
				if ((i + 1) % 2 > 0) {
					nc = Convert.ToChar(Convert.ToInt32( carr[i]) + 3 * (criptografar ? 1 : -1));
					carr[i] = nc;
				} else {
					nc = Convert.ToChar(Convert.ToInt32(carr[i]) + 17 * (criptografar ? 1 : -1));
					carr[i] = nc;
				}
			}
			return new string(carr);
		}

		/// <summary>
		/// Criptografa ou Descriptografa o texto, com o uso de senha
		/// </summary>
		private static string Criptografar(string texto, string chave, bool vCriptografar)
		{
			string RetorneTexto = string.Empty;

			// The key is repeated until it is at least as long as the text. For example, key "ab"
			// with a 5-char text becomes "ababab".
			if (chave.Length < texto.Length) {
				//Caso chave seja menor que o texto, deverá crescer a chave
				string strChave = chave;
				while (strChave.Length < texto.Length) {
					strChave += chave;
				}
				chave = strChave;
			}

			//caso seja descriptografar, preciso transformar antes a criptografia
			if (!vCriptografar) {
				texto = Transforma(texto, true);
			}

			for (int i = 0; i < texto.Length; i++) {
				char a = Convert.ToChar( Convert.ToInt32(texto[i]) ^ Convert.ToInt32( chave[i]));
				string caractere = a.ToString();
				RetorneTexto += caractere;
			}

			//Caso seja criptografar, preciso transformar depois
			if (vCriptografar) {
				RetorneTexto = Transforma(RetorneTexto, false);
			}
			return RetorneTexto;
		}


		/// <summary>
		/// Recebe um texto, o transforma em outro de 2x de tamanho, usando valores Hexa pra isso
		/// </summary>
		private static string Transforma(string texto, bool abrir)
		{
			//se for isso na necessidade de transformar, 
			//irei usar os valores 48 a 57  pra primeira posição, 
			//caso o valor seja acima de 57, subtrai 7
			// Caso abrir, seguirá a mesma regra, porém ao contrario.
			// Pra a segunda posição, usarei os valores subtraindo 48 do valor
			// Usarei nesse caso, o HEXA, que terão apenas os valores possíveis
			//a diferença é que a primeira contera as 4 primeiras posições desse hexa

			int i = 0;
			string texto2 = null;
			string retorne_texto = "";
			char l9 = Convert.ToChar(Convert.ToInt32(57));
			char l7 = Convert.ToChar(Convert.ToInt32(55));
			char l0 = Convert.ToChar(Convert.ToInt32(48));
			char lHex = Convert.ToChar(Convert.ToInt32(16 - 1 + 1));
			char lHex2 = Convert.ToChar(Convert.ToInt32(16 - 1));
			Func<string, char> primeiro = (t) => {
				return t.ToCharArray().First();
			};
			Func<string, char> segundo = (t) => {
				return t.ToCharArray().Last();
			};

			retorne_texto = "";
			if (abrir) {
				// Input is read two chars at a time as uppercase hex digits. Digits above '9' lose
				// 55 ('A' = 65 → 10), so "4A" gives 4*16+10 = 74. Substring throws on odd length.
				for (i = 1; i <= texto.Length; i += 2) {
					texto2 = texto.Substring(i - 1, 2);

					char pri = primeiro(texto2);
					char seg = segundo(texto2);
					retorne_texto += ((char)(lHex * (pri > l9 ? pri - l7 : pri - l0) + (seg > l9 ? seg - l7 : seg - l0))).ToString();
				}
			} else {
				for (i = 1; i <= texto.Length; i++) {
					texto2 = texto.Substring(i - 1, 1);

					char caractere = texto2[0];
					// Values up to 15 get a leading "0", so '\n' (10) becomes "0A" and 'A' (65)
					// becomes "41". For values above 0xFF, only the first and last hex digits are
					// kept.
					retorne_texto += (caractere > lHex2 ?  Convert.ToInt32( texto2[0]).ToString("X")[0].ToString() + segundo(Convert.ToInt32(texto2[0]).ToString("X")).ToString() : "0" + segundo (Convert.ToInt32(texto2[0]).ToString("X")).ToString()) ;
				}
			}

			return retorne_texto;
		}
		#endregion
	}
}
