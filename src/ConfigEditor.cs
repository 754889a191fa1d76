using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel
{
    /// <summary>
    /// Base das páginas da configuração: cada página carrega do Servidor, valida e grava nele.
    /// </summary>
    public class ConfigEditor : UserControl
    {
        private List<string> fErros = new List<string>();

        public ConfigEditor()
        {
        }

        #region Propriedades

        public Servidor Servidor { get; set; }

        /// <summary>
        /// Problemas que a última validação achou.
        /// </summary>
        public List<string> Erros
        {
            get { return fErros; }
        }

        #endregion

        #region Métodos da página

        protected virtual void OnCarregar()
        {
        }

        protected virtual void OnGravar()
        {
        }

        protected virtual void OnValidar()
        {
        }

        #endregion

        #region Métodos públicos

        public void Carregar()
        {
            OnCarregar();
        }

        public void Gravar()
        {
            OnGravar();
        }

        /// <summary>
        /// Verdadeiro quando a página não tem erros.
        /// </summary>
        public bool Validar()
        {
            OnValidar();
            return Erros.Count == 0;
        }

        #endregion

        #region Listas de e-mails

        /// <summary>
        /// Os endereços de uma lista separada por vírgula, ponto e vírgula, espaço ou linha.
        /// </summary>
        protected string[] separaListaEmails(string lista)
        {
            return (lista ?? string.Empty).Split(new[] { ',', ';', ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(item => item.Trim()).Where(item => item.Length > 0).ToArray();
        }

        protected string[] retornaEmailsInvalidos(string lista)
        {
            return separaListaEmails(lista).Where(item => !StringUtil.ValidaEmail(item)).ToArray();
        }

        /// <summary>
        /// A lista no formato "a@x, b@y".
        /// </summary>
        protected string arrumaListaEmails(string lista)
        {
            return string.Join(", ", separaListaEmails(lista));
        }

        #endregion
    }
}
