/*
 * Result contract pairing Codigo and Mensagem strings with a settable Sucesso flag.
 */
namespace Garlavel
{
    public interface IResult
    {
        string Codigo { get; set; }
        string Mensagem { get; set; }
        bool Sucesso { get; set; }
    }
}
