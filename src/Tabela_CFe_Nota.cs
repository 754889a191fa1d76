/*
 * Table definition keyed by ID, holding a Link value, a try counter with its limit, an error flag,
 * first and last DateTimes, and a message.
 */
using System;

namespace Garlavel
{
    public class Tabela_CFe_Nota : DbTabelaDef
    {
        [DbChaveSimples]
        public Int32 ID { get; set; }
        public Int32 Link { get; set; }
        public Int32 Tentativa { get; set; }
        public Int32 TentativaLimite { get; set; }
        public Boolean Erro { get; set; }
        public DateTime Primeira { get; set; }
        public DateTime Ultima { get; set; }
        [DbTamanho (200)]
        public String Mensagem { get; set; }
    }
}
