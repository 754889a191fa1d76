/*
 * Static text helpers for Brazilian-format data: validating e-mail lists, CPF and CNPJ check
 * digits and HH:MM or HH:MM:SS times, applying CPF, CNPJ and CEP masks, stripping accents, and
 * building character-class patterns for spelling-tolerant name searches. SemAcentos fills a shared
 * replacement table on its first call. Both phonetic builders pass text through SemAcentos before
 * expanding letters, so the order of their Replace calls decides the result. ValidaListaEmail
 * calls ValidaEmail for each item; the other methods stand alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
namespace Garlavel
{
    public static class StringUtil
    {
        /// <summary>
        /// Built lazily by SemAcentos: each key is the replacement and each value the characters it
        /// replaces; the empty key deletes its characters.
        /// </summary>
        static Dictionary<string, string[]> regras;
        /// <summary>
        /// The whole string must match: a local part of letters, digits, _, - or ., then @, then
        /// dotted labels or a bracketed numeric prefix, ending in 2 to 4 letters or 1 to 3 digits
        /// with an optional ]. A null address throws inside IsMatch, which is caught and gives
        /// false.
        /// </summary>
        public static bool ValidaEmail(string email)
        {
            try
            {
                string expr = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
                            @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(expr);

                if (regex.IsMatch(email))
                    return true;
                else
                    return false;
            }
            catch (System.Exception) { }
            return false;
        }

        public static int ValidaListaEmail(string listaEmails)
        {
            if (listaEmails == null)
                listaEmails = string.Empty;
            string[] emailsList = listaEmails.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            int retorno = 0;
            if (emailsList.Length > 0)
            {
                foreach (string email in emailsList)
                {
                    if (ValidaEmail(email.Trim()))
                        retorno++;
                    else
                    {
                        retorno = 0;
                        break;
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// Maps each listed accented letter to its plain letter, ª and º to a and o, and § to P,
        /// and deletes acute marks and apostrophes. Characters not in the table, such as ä, pass
        /// through unchanged. The input must not be null.
        /// </summary>
        public static string SemAcentos(string texto)
        {
            if (regras == null)
            {
                regras = new Dictionary<string, string[]>();
                regras.Add("A", new string[] { "Á", "Ã", "Â", "À" });
                regras.Add("a", new string[] { "á", "ã", "â", "à", "ª" });
                regras.Add("E", new string[] { "É", "Ê", "È" });
                regras.Add("e", new string[] { "é", "ê", "è" });
                regras.Add("I", new string[] { "Í", "Ì", "Î" });
                regras.Add("i", new string[] { "í", "ì", "î" });
                regras.Add("O", new string[] { "Ó", "Ô", "Õ", "Ò" });
                regras.Add("o", new string[] { "ó", "ô", "õ", "ò", "º" });
                regras.Add("U", new string[] { "Ú", "Ù", "Û", "Ü" });
                regras.Add("u", new string[] { "ú", "ù", "û", "ü" });
                regras.Add("N", new string[] { "Ñ" });
                regras.Add("n", new string[] { "ñ" });
                regras.Add("C", new string[] { "Ç" });
                regras.Add("c", new string[] { "ç" });
                regras.Add("P", new string[] { "§" });
                regras.Add("", new string[] { "´", "'" });
            }
            foreach (var regra in regras)
            {
                foreach (var item in regra.Value)
                    texto = texto.Replace(item, regra.Key);
            }
            return texto;
        }

        /// <summary>
        /// Extension method keeping only ASCII digits: "123.456-78" becomes "12345678".
        /// </summary>
        public static string SomenteNumeros(this string texto)
        {
            return System.Text.RegularExpressions.Regex.Replace(texto, "[^0-9]", "");
        }

        /// <summary>
        /// Dots and hyphens are removed; the rest must be 11 digits, not all the same, and not
        /// 12345678909. Each check digit comes from a weighted sum mod 11: a remainder of 0 or 1
        /// requires digit 0, and any other remainder r requires 11 - r.
        /// </summary>
        public static bool ValidaCPF(string cpf)
        {
            string valor = cpf.Replace(".", "");
            valor = valor.Replace("-", "");

            if (valor.Length != 11)
                return false;

            bool igual = true;

            for (int i = 1; i < 11 && igual != false; i++)
                if (valor[i] != valor[0])
                    igual = false;

            if (igual || valor == "12345678909")
                return false;

            int[] numeros = new int[11];

            for (int i = 0; i < 11; i++)
                if (!int.TryParse(valor[i].ToString(), out numeros[i]))
                    return false;

            int soma = 0;
            // First check digit: weights 10 down to 2 over the first nine digits. A sum of 162
            // leaves 162 % 11 = 8, so the tenth digit must be 3.
            for (int i = 0; i < 9; i++)
                soma += (10 - i) * numeros[i];

            int resultado = soma % 11;

            if (resultado == 1 || resultado == 0)
            {
                if (numeros[9] != 0)
                    return false;
            }
            else if (numeros[9] != 11 - resultado)
                return false;

            soma = 0;
            // Second check digit: weights 11 down to 2 over the first ten digits, which now
            // include the first check digit.
            for (int i = 0; i < 10; i++)
                soma += (11 - i) * numeros[i];

            resultado = soma % 11;

            if (resultado == 1 || resultado == 0)
            {
                if (numeros[10] != 0)
                    return false;
            }
            else
              if (numeros[10] != 11 - resultado)
                return false;

            return true;
        }
        /// <summary>
        /// Dots, slash and hyphen are removed, and the first 14 characters must be digits. Fewer
        /// characters or any non-digit throws inside the try and gives false, while characters
        /// beyond 14 are ignored. Both check digits follow ValidaCPF's 0-or-1 rule.
        /// </summary>
        public static bool ValidaCNPJ(string cnpj)
        {
            string valor = cnpj.Replace(".", "");
            valor = valor.Replace("/", "");
            valor = valor.Replace("-", "");
            int[] digitos, soma, resultado;
            int nrDig;
            // Read by offset: the first sum takes the twelve weights from position 1
            // ("543298765432") over digits 0 to 11, and the second takes all thirteen over digits
            // 0 to 12.
            string pesos = "6543298765432";
            digitos = new int[14];
            soma = new int[2];
            soma[0] = 0;
            soma[1] = 0;
            resultado = new int[2];
            resultado[0] = 0;
            resultado[1] = 0;
            bool[] cnpjOk = new bool[2];
            cnpjOk[0] = false;
            cnpjOk[1] = false;

            try
            {
                for (nrDig = 0; nrDig < 14; nrDig++)
                {
                    digitos[nrDig] = int.Parse(valor.Substring(nrDig, 1));
                    if (nrDig <= 11)
                        soma[0] += (digitos[nrDig] * int.Parse(pesos.Substring(nrDig + 1, 1)));
                    if (nrDig <= 12)
                        soma[1] += (digitos[nrDig] * int.Parse(pesos.Substring(nrDig, 1)));
                }

                for (nrDig = 0; nrDig < 2; nrDig++)
                {
                    // Sum 0 checks digit 12 and sum 1 checks digit 13.
                    resultado[nrDig] = (soma[nrDig] % 11);
                    if ((resultado[nrDig] == 0) || (resultado[nrDig] == 1))
                        cnpjOk[nrDig] = (digitos[12 + nrDig] == 0);
                    else
                        cnpjOk[nrDig] = (digitos[12 + nrDig] == (11 - resultado[nrDig]));
                }
                return (cnpjOk[0] && cnpjOk[1]);
            }
            catch
            {
                return false;
            }
        }

        public static string MesPorEstenso(DateTime date)
        {
            return StringUtil.MesPorEstenso(date.Month.ToString());
        }
        /// <summary>
        /// Converte o número de um mês no respectivo nome
        /// </summary>
        /// <param name="Mes"></param>
        /// <returns></returns>
        public static string MesPorEstenso(string mes)
        {
            // Builds the first day of that month in the current year and formats its full name in
            // the current culture, title-cased; in pt-BR, "3" gives "Março". A non-number or a
            // value outside 1 to 12 throws.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(new DateTime(DateTime.Today.Year, int.Parse(mes), 1).ToString("MMMM"));
        }
        /// <summary>
        /// Prepara uma expressão fonetica para busca de nomes com variação na grafia
        /// </summary>
        /// <param name="texto"></param>
        /// <returns></returns>
        public static string ExpressaoFoneticaAcentos(string texto)
        {
            // Only lowercase vowels are expanded; uppercase ones stay literal. None of the
            // inserted classes contains a vowel handled by a later step, so these steps do not
            // disturb one another: "casa" becomes "c[aáàâäã]s[aáàâäã]".
            if (texto == null)
                texto = string.Empty;
            texto = StringUtil.SemAcentos(texto).Trim();  // sem acento
            texto = texto.Replace("a", "[aáàâäã]"); // incluindo variações com e sem acento
            texto = texto.Replace("e", "[eéèêë]");
            texto = texto.Replace("i", "[iíìîïyÿý]");
            texto = texto.Replace("o", "[oóòôöõ]");
            texto = texto.Replace("u", "[uúùûül]");
            return texto;
        }
        /// <summary>
        /// Prepara uma expressão fonetica para busca de nomes com variação na grafia
        /// </summary>
        /// <param name="texto"></param>
        /// <returns></returns>
        public static string ExpressaoFoneticaCompleta(string texto)
        {
            // Each Replace scans the whole string, including classes inserted earlier, so order
            // matters. Variant letters are first folded into one letter (g to j, k and q to c, z
            // to s, w to v, ph to f), and that letter is then expanded, so "z" and "s" both end as
            // "[sz]". "casa" ends as "[cçkqu][aáàâäã][sz][aáàâäã]".
            if (texto == null)
                texto = string.Empty;
            texto = ExpressaoFoneticaAcentos(texto); // primeiro a regra de acentos de vogais, que já tira os acentos
            texto = texto.Trim();
            texto = texto.Replace("g", "j");
            texto = texto.Replace("j", "[gj]");
            texto = texto.Replace("n", "[nñm]");
            texto = texto.Replace("x", "[ch]");  // incluindo variações com x 'pexe' = 'peche'
            texto = texto.Replace("ç", "c"); // inlcuindo variações com c
            texto = texto.Replace("k", "c");
            texto = texto.Replace("qu", "c");
            texto = texto.Replace("q", "c");
            texto = texto.Replace("c", "[cçkqu]"); // incluindo toda a famelia do c
            texto = texto.Replace("z", "s");
            texto = texto.Replace("s", "[sz]");
            texto = texto.Replace("w", "v");
            texto = texto.Replace("v", "[wv]");
            texto = texto.Replace("ph", "f");
            texto = texto.Replace("f", "[fph]*");
            // forçar o uso do c se for divido com h
            texto = texto.Replace("[cçkqu]h", "[xcçkqu]*");
            return texto;
        }

        /// <summary>
        /// Coloca em formato Title Case
        /// </summary>
        /// <param name="texto">Text to process</param>
        /// <returns>The processed text</returns>
        public static string PrimeirasMaiusculas(string texto)
        {
            // ToTitleCase leaves words written entirely in capitals unchanged, so "JOÃO silva"
            // gives "JOÃO Silva".
            if (texto == null)
                texto = string.Empty;
            return System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(texto);
        }
        /// <summary>
        /// Somente a primeira letra do texto em maiusculo
        /// </summary>
        /// <param name="texto"></param>
        /// <returns></returns>
        public static string SomentePrimeiraMaiuscula(string texto)
        {
            // Lowercases everything, then capitalizes the first character: "JOÃO SILVA" gives
            // "João silva"; null or empty gives empty.
            if (texto == null)
                texto = string.Empty;
            texto = texto.ToLower();
            if (texto.Length >= 1)
                texto = texto.Substring(0, 1).ToUpper() + texto.Substring(1, texto.Length - 1);
            return texto;
        }

        /// <summary>
        /// Removes dots, slash and hyphen, left-pads with zeros to 14 characters and applies the
        /// mask: "191" gives "00.000.000/0001-91". Characters beyond 14 are dropped by the fixed
        /// substrings.
        /// </summary>
        public static string FormatarCNPJ(string texto)
        {
            if (texto == null)
                texto = string.Empty;
            if (!string.IsNullOrEmpty(texto))
            {
                texto = texto.Replace(".", "").Replace("/", "").Replace("-", "").PadLeft(14, '0');
                texto = texto.Substring(0, 2) + "." + texto.Substring(2, 3) + "." + texto.Substring(5, 3) + "/" + texto.Substring(8, 4) + "-" + texto.Substring(12, 2);
            }
            return texto;
        }
        /// <summary>
        /// Same steps with 11 characters: "123" gives "000.000.001-23".
        /// </summary>
        public static string FormatarCPF(string texto)
        {
            if (texto == null)
                texto = string.Empty;

            if (!string.IsNullOrEmpty(texto))
            {
                texto = texto.Replace(".", "").Replace("/", "").Replace("-", "").PadLeft(11, '0');
                texto = texto.Substring(0, 3) + "." + texto.Substring(3, 3) + "." + texto.Substring(6, 3) + "-" + texto.Substring(9, 2);
            }
            return texto;
        }

        /// <summary>
        /// Pads to 8 characters and puts a hyphen after the fifth: "1310100" gives "01310-100".
        /// </summary>
        public static string FormatarCEP(string texto)
        {
            if (texto == null)
                texto = string.Empty;
            if (!string.IsNullOrEmpty(texto))
            {
                texto = texto.Replace(".", "").Replace("/", "").Replace("-", "").PadLeft(8, '0');
                texto = texto.Substring(0, 5) + "-" + texto.Substring(5, 3);
            }
            return texto;
        }

        /// <summary>
        /// Verifica se o texro é uma hora valida no formato 23:59
        /// </summary>
        /// <param name="texto"></param>
        /// <returns></returns>
        public static bool ValidaHora_HHMM(string texto)
        {
            // Needs exactly two parts that int.TryParse accepts, with hour 0 to 23 and minute 0 to
            // 59, so "7:5" passes and "24:00" fails. A null text throws at Split.
            bool result = false;
            string[] partes = texto.Split(new char[] { ':' });
            int hora = 0;
            int minuto = 0;
            if (partes.Length == 2 && int.TryParse(partes[0], out hora) && int.TryParse(partes[1], out minuto))
            {
                result = hora >= 0 && hora <= 23 && minuto >= 0 && minuto <= 59;
            }
            return result;
        }
        /// <summary>
        /// Verifica se o texro é uma hora valida no formato 23:59:59
        /// </summary>
        /// <param name="texto"></param>
        /// <returns></returns>
        public static bool ValidaHora_HHMMSS(string texto)
        {
            // Underscores from an input mask become zeros first, so "12:3_:__" is read as
            // 12:30:00. Null or empty input gives false.
            bool result = false;
            if (string.IsNullOrEmpty(texto))
                texto = string.Empty;
            texto = texto.Replace("_", "0"); // mask ajuste
            string[] partes = texto.Split(new char[] { ':' });
            int hora = 0;
            int minuto = 0;
            int segundo = 0;
            if (partes.Length == 3 && int.TryParse(partes[0], out hora) && int.TryParse(partes[1], out minuto) && int.TryParse(partes[2], out segundo))
            {
                result = hora >= 0 && hora <= 23 && minuto >= 0 && minuto <= 59 && segundo >= 0 && segundo <= 59;
            }
            return result;
        }

        /// <summary>
        /// Whole days from a fixed base date to today, as text; Today has no time part, so the
        /// value has no fraction.
        /// </summary>
        public static string SenhaDia
        {
            get { return (DateTime.Today - new DateTime(1899, 12, 30)).TotalDays.ToString(); }
        }

        /// <summary>
        /// Cuts the text into pieces of length characters, the last one shorter: "abcdefg" with 3
        /// gives "abc", "def", "g". Text shorter than length, including null or empty, comes back
        /// as a single piece. length must be positive.
        /// </summary>
        public static string[] SplitLength(string texto, int length)
        {
            if (texto == null)
                texto = "";
            List<string> linhas = new List<string>();
            if (texto.Length < length)
                linhas.Add(texto);
            else
                for (int i = 0; i < texto.Length; i += length)
                    linhas.Add(texto.Substring(i, Math.Min(length, texto.Length - i)));
            return linhas.ToArray();
        }
    }
}
