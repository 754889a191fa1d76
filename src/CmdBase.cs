using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel
{
    /// <summary>
    /// Um pedido ao autorizador (GarlavelCFe.dll). Processar faz o pedido e volta; um timer
    /// verifica a resposta a cada intervalo até o comando sair de Iniciando, ser cancelado ou
    /// esgotar as verificações, e então o comando termina.
    /// </summary>
    public abstract class CmdBase
    {
        #region Variaveis

        private Processo fProcesso;
        private Timer fTimer = new Timer();
        private int fLimite;
        private int fVerificacoes;
        protected CmdStatus fStatus;

        #endregion

        #region Eventos

        public event EventHandler Iniciou;
        public event EventHandler Verificou;
        public event EventHandler Terminou;

        #endregion

        /// <param name="intervalo">Segundos entre as verificações.</param>
        /// <param name="limite">Verificações até desistir.</param>
        public CmdBase(Processo processo, int intervalo, int limite)
        {
            fProcesso = processo;
            fLimite = limite;
            fTimer.Interval = intervalo * 1000;
            fTimer.Tick += fTimer_Tick;
        }

        #region Propriedades

        public Processo Processo
        {
            get { return fProcesso; }
        }

        public int Link { get; set; }

        public string Mensagem { get; set; }

        public CmdStatus Status
        {
            get { return fStatus; }
        }

        /// <summary>
        /// Linha de comando do autorizador.
        /// </summary>
        public abstract string Parametro { get; }

        #endregion

        #region Métodos

        public virtual void OnVerificou(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Chama o autorizador com o Parametro.
        /// </summary>
        protected virtual void OnExecutar()
        {
            Process.Start(Path.Combine(Processo.Servidor.GetCaminhoServidorLocal(), Servidor.APLICACAO_AUTORIZADOR), Parametro);
        }

        /// <summary>
        /// Valor de uma linha CHAVE=valor da resposta; vazio quando não há.
        /// </summary>
        protected string GetParametroValor(string[] linhas, string chave)
        {
            string prefixo = chave + "=";
            string linha = linhas.FirstOrDefault(item => item.StartsWith(prefixo, StringComparison.OrdinalIgnoreCase));
            return linha == null ? string.Empty : linha.Substring(prefixo.Length).Trim();
        }

        public virtual void Processar()
        {
            fStatus = CmdStatus.Iniciando;
            fVerificacoes = 0;
            Processo.Servidor.Comandos.Add(this);
            try
            {
                OnExecutar();
            }
            catch (Exception ex)
            {
                Mensagem = ex.Message;
                fStatus = CmdStatus.Falha;
            }
            if (Iniciou != null)
                Iniciou(this, EventArgs.Empty);
            fTimer.Start();
        }

        /// <summary>
        /// O timer fica parado enquanto verifica, e a verificação não se repete por dentro de si.
        /// </summary>
        private void fTimer_Tick(object sender, EventArgs e)
        {
            fTimer.Stop();
            CancelEventArgs cancelar = new CancelEventArgs();
            if (fStatus == CmdStatus.Iniciando)
                OnVerificou(cancelar);
            if (Verificou != null)
                Verificou(this, EventArgs.Empty);
            if (fStatus == CmdStatus.Iniciando && !cancelar.Cancel && ++fVerificacoes < fLimite)
            {
                fTimer.Start();
                return;
            }

            if (fStatus == CmdStatus.Iniciando)
            {
                fStatus = CmdStatus.Falha;
                Mensagem = "O autorizador não respondeu.";
            }
            Processo.Servidor.Comandos.Remove(this);
            if (Terminou != null)
                Terminou(this, EventArgs.Empty);
        }

        #endregion
    }
}
