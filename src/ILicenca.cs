namespace Garlavel
{
    /// <summary>
    /// Os dados da licença que a tela de abertura mostra.
    /// </summary>
    public interface ILicenca
    {
        string Programa { get; set; }
        string Nome { get; set; }
        string NumeroSerie { get; set; }
    }
}
