namespace Garlavel
{
    /// <summary>
    /// Inicia o autorizador como serviço residente. Não espera resposta, então não entra na lista
    /// de comandos do servidor.
    /// </summary>
    public class CmdIniciarServico : CmdBase
    {
        public CmdIniciarServico(ProcessoTransmitir processo)
            : base(processo, 1, 1)
        {
        }

        public override string Parametro
        {
            get { return "SERVICO"; }
        }

        public override void Processar()
        {
            OnExecutar();
            fStatus = CmdStatus.Sucesso;
        }
    }
}
