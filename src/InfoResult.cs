/*
 * Result carrying a code, a message and a success flag. Success starts true, and SetMensagem makes
 * it follow the message, so any non-empty message marks failure. ToString puts the code in
 * parentheses before the message when a code is set, e.g. (E1) text.
 */
using System.Runtime.InteropServices;

namespace Garlavel
{
    public class InfoResult : IResult
    {
        public InfoResult()
        {
            Sucesso = true;
        }

        public string Codigo { get; set; }
        public string Mensagem { get; set; }
        public bool Sucesso { get; set; }

        public void SetMensagem(string value)
        {
            Mensagem = value;
            Sucesso = string.IsNullOrEmpty(value);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Codigo) ? Mensagem : string.Format("({0}) {1}", Codigo, Mensagem);
        }
    }

    #region SqlUpdateResult
    /// <summary>
    /// Empty subclasses that only name the kind of result, one for updates and one for inserts.
    /// </summary>
    [ComVisible(false)]
    public class SqlUPDATEResult : InfoResult
    {

    }
    #endregion

    #region SqlInsertResult
    [ComVisible(false)]
    public class SqlINSERTResult : InfoResult
    {

    }
    #endregion
}
