using System.IO;

namespace Garlavel
{
    /// <summary>
    /// Transmissão pelo autorizador residente: o pedido vai em DLLs/NOTA.CFE e a resposta volta em
    /// DLLs/RESPOSTA.CFE.
    /// </summary>
    public class CmdTransmissaoServico : CmdTransmissao
    {
        public CmdTransmissaoServico(Processo processo, int link)
            : base(processo, link)
        {
        }

        protected override string ArquivoResposta
        {
            get { return "RESPOSTA.CFE"; }
        }

        /// <summary>
        /// Escreve em NOTA.TMP e só então renomeia, para o serviço nunca ler um pedido pela metade.
        /// </summary>
        protected override void OnExecutar()
        {
            string pasta = Path.Combine(Processo.Servidor.GetCaminhoServidorLocal(), "DLLs");
            string temp = Path.Combine(pasta, Servidor.ARQUIVO_NOTA_TEMP);
            string nota = Path.Combine(pasta, Servidor.ARQUIVO_NOTA);
            File.WriteAllText(temp, Parametro);
            ArquivoUtil.Deletar(nota);
            File.Move(temp, nota);
        }
    }
}
