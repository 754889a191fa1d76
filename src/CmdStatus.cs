/*
 * Five-state enum; Nenhum is value 0 and therefore the default.
 */
namespace Garlavel {
    public enum CmdStatus {
        Nenhum,
        Sucesso,
        Erro,
        Falha,
        Iniciando
    }
}
