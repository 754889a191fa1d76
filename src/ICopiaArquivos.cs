using System;

namespace Garlavel
{
    /// <summary>
    /// Um processo que copia arquivos e avisa cada passo da cópia.
    /// </summary>
    public interface ICopiaArquivos
    {
        event EventHandler DiretoriosListaInicio;
        event EventHandler<CopiaInicioEventArgs> ArquivosCopiaInicio;
        event EventHandler<CopiaEventArgs> ArquivoCopiou;
        event EventHandler<CopiaEventArgs> ArquivoCopiaErro;
        event EventHandler<CaminhoEventArgs> CaminhoErro;
        event EventHandler ArquivosCopiaFinal;
    }
}
