/*
 * Three-state enum; Parado is value 0 and the default.
 */
namespace Garlavel {
    public enum Processamento {
        Parado,
        Iniciado,
        Parando,
    }
}
