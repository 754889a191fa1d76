/*
 * Two-member enum; Copiado is value 0, so it is the default.
 */
namespace Garlavel
{
    public enum ArquivosTipos
    {
        Copiado,
        Existente
    }
}
