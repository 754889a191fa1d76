/*
 * Table definition keyed by ID, holding Aviso and Link values with a Tentativas count.
 */
using System;

namespace Garlavel
{
    public class Tabela_CFe_Tentativa : DbTabelaDef
    {
        [DbChaveSimples]
        public Int32 ID { get; set; }
        public Int32 Aviso { get; set; }
        public Int32 Link { get; set; }
        public Int32 Tentativas { get; set; }
    }
}
