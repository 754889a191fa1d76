/*
 * Table definition keyed by ID through DbChaveSimples, holding a DateTime, two Int32 values and
 * one size-tagged string.
 */
using System;

namespace Garlavel
{
    public class Tabela_CFe_Alerta : DbTabelaDef
    {
        [DbChaveSimples]
        public Int32 ID { get; set; }
        public DateTime Data { get; set; }
        public Int32 Aviso { get; set; }
        public Int32 Link { get; set; }
        [DbTamanho(255)]
        public String Mensagem { get; set; }
    }
}
