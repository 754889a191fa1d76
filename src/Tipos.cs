/*
 * Two-member enum; Access is value 0 and the default.
 */
namespace Garlavel {
    public enum Tipos {
        Access,
        SQLServer
    }
}
