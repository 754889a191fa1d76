namespace Garlavel
{
    /// <summary>
    /// Serviços do servidor que os processos e os comandos chamam.
    /// </summary>
    public interface IServicos
    {
        void OnCarregarPDVs();
        void OnLimpar(Avisos aviso, int link = 0);
        void OnStatus(Processamento status);
        void OnAtualizarCupoms();
        void OnComandoStatus();
        void OnParada();
        void OnAvisar(Avisos aviso, string mensagem, int link = 0);
        void OnComputadoresAtualizou();
        void OnSetTentativa(Avisos aviso, int link, int tentativa);
    }
}
