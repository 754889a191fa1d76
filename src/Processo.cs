using System;
using System.Windows.Forms;

namespace Garlavel
{
    /// <summary>
    /// Base dos processos do servidor: um timer roda OnProcessar a cada intervalo, uma passagem por
    /// vez.
    /// </summary>
    public abstract class Processo
    {
        #region Variaveis

        private Servidor fServidor;
        private Timer fTimer = new Timer();
        private int fIntervalo;
        private bool fProcessando;

        #endregion

        #region Eventos

        public event EventHandler<ProcessoEventArgs> Iniciou;
        public event EventHandler<ProcessoEventArgs> Terminou;

        #endregion

        public Processo(Servidor servidor)
        {
            fServidor = servidor;
            fTimer.Tick += fTimer_Tick;
        }

        #region Propriedades

        public Servidor Servidor
        {
            get { return fServidor; }
        }

        public IServicos Servicos
        {
            get { return fServidor; }
        }

        public string Nome { get; protected set; }

        public bool UsarLogs { get; set; }

        public bool UsarAvisos { get; set; }

        public bool TimerEnabled
        {
            get { return fTimer.Enabled; }
        }

        public bool Processando
        {
            get { return fProcessando; }
        }

        #endregion

        #region Métodos

        protected abstract void OnConfigurar();

        protected abstract void OnProcessar();

        /// <summary>
        /// Intervalo em milissegundos; zero ou menos desliga o processo.
        /// </summary>
        protected void OnConfigurar(int intervaloMs)
        {
            fIntervalo = intervaloMs;
            if (intervaloMs > 0)
                fTimer.Interval = intervaloMs;
        }

        public void Configurar()
        {
            OnConfigurar();
        }

        public void Start()
        {
            fTimer.Enabled = fIntervalo > 0;
        }

        /// <summary>
        /// Só para o timer; uma passagem em andamento vai até o fim.
        /// </summary>
        public void Stop()
        {
            fTimer.Stop();
        }

        /// <summary>
        /// O fim de uma passagem: o erro vai ao log e vira aviso; sem erro, o sucesso vai ao log,
        /// a contagem de falhas recomeça e os avisos daquele tipo saem.
        /// </summary>
        protected void Concluir(Avisos aviso, string erro, string sucesso)
        {
            if (UsarLogs)
                Servidor.GravaLog(erro ?? sucesso);
            if (UsarAvisos && erro != null)
                Servicos.OnAvisar(aviso, erro);
            else if (UsarAvisos)
            {
                Servicos.OnSetTentativa(aviso, 0, 0);
                Servicos.OnLimpar(aviso);
            }
        }

        private void fTimer_Tick(object sender, EventArgs e)
        {
            Processar();
        }

        /// <summary>
        /// Uma passagem do processo, a que o timer faz a cada intervalo; não roda duas ao mesmo
        /// tempo.
        /// </summary>
        public void Processar()
        {
            if (fProcessando)
                return;
            fProcessando = true;
            if (Iniciou != null)
                Iniciou(this, new ProcessoEventArgs(this));
            try
            {
                OnProcessar();
            }
            catch (Exception ex)
            {
                if (UsarLogs)
                    Servidor.GravaLog(string.Format("Erro no processo {0}: {1}", Nome, ex.Message));
            }
            finally
            {
                fProcessando = false;
            }
            if (Terminou != null)
                Terminou(this, new ProcessoEventArgs(this));
            Servicos.OnParada();
        }

        #endregion
    }
}
