/*
 * Three explicit values, 0 to 2; ComVisible(false) hides the enum from COM.
 */
using System.Runtime.InteropServices;

namespace Garlavel
{
    [ComVisible(false)]
    public enum DbCampoChaves
    {
        Nenhuma = 0,
        Simples = 1,
        Calculada = 2
    }
}
