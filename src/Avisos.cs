/*
 * Avisos members are numbered from 1 upward, so a zero or default Avisos matches no named member.
 */
namespace Garlavel
{
    public enum Avisos
    {
        BackupFalharDisco = 1,
        CertificadoValidade60,
        CertificadoValidade30,
        CertificadoValidade20,
        CertificadoValidade10,
        CertificadoValidade5,
        SincronizarFalhar,
        TransmissaoErro,
        TransmissaoFalhar,
        BackupFalharFtp,
    }
}
